using System.Windows.Forms;

namespace PELDEBEX.Client.Framework
{
    /// <summary>
    /// User control that is a module
    /// </summary>
    public class BaseUserControl : UserControl, IModule
    {
        private readonly ModuleCore module;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseUserControl"/> class.
        /// </summary>
        public BaseUserControl()
        {
            module = ModuleCore.For(this);
        }

        /// <summary>
        /// Flag given to CreateModule
        /// </summary>
        public bool IsPrimary => module.IsPrimary;

        /// <summary>
        /// Name under which the module's actions are performed
        /// </summary>
        public string PrimaryName => module.PrimaryName;

        /// <inheritdoc/>
        public void ShowUI(bool modal, Control container, bool fill) => module.ShowUI(modal, container, fill);

        /// <inheritdoc/>
        public void AddSupportedEvent(string eventTopic, EventModuleHandler handler, bool reserved) => module.AddSupportedEvent(eventTopic, handler, reserved);

        /// <inheritdoc/>
        public void RemoveSupportedEvent(string eventTopic, EventModuleHandler handler) => module.RemoveSupportedEvent(eventTopic, handler);

        /// <inheritdoc/>
        public void RaiseSupportedEvent(string eventTopic, object sender, System.EventArgs e) => module.RaiseSupportedEvent(eventTopic, sender, e);

        /// <summary>
        /// Adds the handler that Actions.PerformAction calls for the action under PrimaryName
        /// </summary>
        public void AddSupportedAction(string action, ActionModuleHandler handler, bool reserved) => module.AddSupportedAction(action, handler, reserved);

        /// <summary>
        /// Removes the handler of the action
        /// </summary>
        public void RemoveSupportedAction(string action) => module.RemoveSupportedAction(action);

        /// <summary>
        /// Adds the module's actions and handlers
        /// </summary>
        public virtual void RegisterHandlers()
        {
        }

        /// <summary>
        /// Saves state and removes actions and handlers; called once, when the module is disposed
        /// </summary>
        protected virtual void DisposeModule()
        {
        }

        /// <summary>
        /// Disposes the module, calling DisposeModule first
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                module.Dispose(DisposeModule);
            base.Dispose(disposing);
        }
    }
}
