/*
 * ICommand implementations backed by delegates: one takes no parameter and one takes a typed
 * parameter. CanExecuteChanged fires only when RaiseCanExecuteChanged is called (directly or
 * through CommandExtensions), never automatically.
 */
using System;
using System.Windows.Input;

namespace Mivatra.Windows.Input
{
    public abstract class RelayCommandBase : ICommand
    {
        public abstract bool CanExecute(object parameter);
        public abstract void Execute(object parameter);

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Virtual so derived commands can run extra work when availability changes.
        /// </summary>
        protected virtual void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseCanExecuteChanged()
        {
            OnCanExecuteChanged();
        }
    }

    public class RelayCommand : RelayCommandBase
    {
        private readonly Action executeAction;
        private readonly Func<bool> canExecuteFunc;

        public RelayCommand(Action executeAction)
            : this(executeAction, null)
        {
        }

        public RelayCommand(Action executeAction, Func<bool> canExecuteFunc)
        {
            this.executeAction = executeAction ?? throw new ArgumentNullException(nameof(executeAction));
            this.canExecuteFunc = canExecuteFunc;
        }

        public override bool CanExecute(object parameter)
        {
            // With no predicate, the command can always execute.
            return canExecuteFunc == null || canExecuteFunc();
        }

        public override void Execute(object parameter)
        {
            // The check is repeated, so calling Execute directly still skips the action when
            // CanExecute is false.
            if (CanExecute(parameter))
                executeAction();
        }
    }

    public class RelayCommand<T> : RelayCommandBase
    {
        private readonly Action<T> executeAction;
        private readonly Func<T, bool> canExecuteFunc;

        public RelayCommand(Action<T> executeAction)
            : this(executeAction, null)
        {
        }

        public RelayCommand(Action<T> executeAction, Func<T, bool> canExecuteFunc)
        {
            this.executeAction = executeAction ?? throw new ArgumentNullException(nameof(executeAction));
            this.canExecuteFunc = canExecuteFunc;
        }

        public override bool CanExecute(object parameter)
        {
            // The parameter is cast to T. A wrong type throws InvalidCastException. A null
            // parameter becomes null for a reference T, but throws NullReferenceException for a
            // value-type T.
            return canExecuteFunc == null || canExecuteFunc((T)parameter);
        }

        public override void Execute(object parameter)
        {
            if (CanExecute(parameter))
                executeAction((T)parameter);
        }
    }
}
