/*
 * Holds one family type's status, whether it is loaded and how many instances are placed, for a
 * WPF view. Values may be set from any thread. Reads and writes take a private lock, and change
 * notifications are raised after the lock is released and then run on the dispatcher's thread
 * through a blocking Invoke. Null stands for an unknown or invalidated value.
 */
namespace Mivatra.Revit.UI.Windows
{
    using System;
    using System.Diagnostics;
    using System.Windows.Threading;
    using Mivatra.Windows.ViewModels;

    [DebuggerDisplay("{" + nameof(TypeName) + "}: {" + nameof(IsLoaded) + "} | {" + nameof(PlacedInstanceCount) + "}")]
    public class TypeStatusViewModel : ViewModel, ITypeStatusViewModel, Services.ITypeStatusUpdater
    {
        private readonly Dispatcher dispatcher;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool? isLoaded;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? placedInstanceCount;

        /// <summary>
        /// Takes the current thread's dispatcher, so it has to be called on the thread that owns
        /// the view.
        /// </summary>
        public TypeStatusViewModel(string typeName, string familyName) : this(typeName, familyName, Dispatcher.CurrentDispatcher)
        {
        }

        private readonly object syncObj = new object();
        public TypeStatusViewModel(string typeName, string familyName, Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));

            // Null, and any value the helper turns into null, throws an ArgumentException. A
            // family name like that becomes null.
            TypeName = typeName?.AsNullIfEmptyOrWhiteSpace() ?? throw new ArgumentException($"{nameof(typeName)} cannot be null or whitespace", nameof(typeName));
            FamilyName = familyName?.AsNullIfEmptyOrWhiteSpace();
        }

        /// <summary>
        /// Does the same as InvalidatePlacedInstanceCount.
        /// </summary>
        public void ClearPlacedInstanceCount()
        {
            PlacedInstanceCount = null;
        }

        public string FamilyName { get; }

        public void InvalidateIsLoaded()
        {
            IsLoaded = null;
        }

        public void InvalidatePlacedInstanceCount()
        {
            PlacedInstanceCount = null;
        }

        public bool? IsLoaded
        {
            get
            {
                lock (syncObj)
                {
                    return isLoaded;
                }
            }
            // A notice is raised only on a real change, so SetIsLoaded(true) called twice notifies
            // once. It is raised outside the lock, so UI handlers reading the getter cannot wait
            // on a lock this thread still holds.
            private set
            {
                bool changed = false;
                lock (syncObj)
                {
                    if (value != isLoaded)
                    {
                        isLoaded = value;
                        changed = true;
                    }
                }

                if (changed)
                {
                    OnIsLoadedChanged();
                }
            }
        }

        private void OnIsLoadedChanged()
        {
            // From another thread, the call re-runs on the dispatcher and waits for it. The notice
            // is then raised there.
            if (!dispatcher.CheckAccess())
            {
                dispatcher.Invoke(OnIsLoadedChanged);

                return;
            }

            OnPropertyChanged(nameof(IsLoaded));
        }

        private void OnPlacedInstanceCountChanged()
        {
            if (!dispatcher.CheckAccess())
            {
                dispatcher.Invoke(OnPlacedInstanceCountChanged);

                return;
            }

            OnPropertyChanged(nameof(PlacedInstanceCount));
        }

        public int? PlacedInstanceCount
        {
            get
            {
                lock (syncObj)
                {
                    return placedInstanceCount;
                }
            }
            private set
            {
                bool changed = false;
                lock (syncObj)
                {
                    if (value != placedInstanceCount)
                    {
                        placedInstanceCount = value;
                        changed = true;
                    }
                }

                if (changed)
                {
                    OnPlacedInstanceCountChanged();
                }
            }
        }

        public string TypeName { get; }

        public void SetIsLoaded(bool value)
        {
            IsLoaded = value;
        }

        public void SetPlacedInstanceCount(int value)
        {
            PlacedInstanceCount = value;
        }
    }
}
