using Autodesk.Revit.UI;

namespace VelraLia
{
    /// <summary>
    /// An external event that carries an argument from the window to Revit: Raise keeps the
    /// argument and raises the event, and Revit then runs Execute with it in an API context.
    /// </summary>
    public abstract class RevitEventWrapper<TType> : IExternalEventHandler
    {
        private TType savedArgs;
        public ExternalEvent _revitEvent;

        protected RevitEventWrapper()
        {
            _revitEvent = ExternalEvent.Create(this);
        }

        public void Execute(UIApplication app)
        {
            Execute(app, savedArgs);
        }

        public string GetName()
        {
            return GetType().Name;
        }

        public void Raise(TType args)
        {
            savedArgs = args;
            _revitEvent.Raise();
        }

        public abstract void Execute(UIApplication app, TType args);
    }
}
