using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

using PELDEBEX.Client.Framework.Attributes;

namespace PELDEBEX.Client.Framework
{
    /// <summary>
    /// Events, actions and disposal of one module; serves BaseUserControl, BaseForm and the
    /// default module
    /// </summary>
    public sealed class ModuleCore : IModule
    {
        private static int secondaryCount;
        private readonly Dictionary<string, List<EventModuleHandler>> events = [];
        private readonly Dictionary<string, ActionModuleHandler> actions = [];
        private readonly Control ui;
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleCore"/> class.
        /// </summary>
        /// <param name="ui">The module's control, or null.</param>
        /// <param name="name">The module name.</param>
        /// <param name="isPrimary">False gives the module a name of its own.</param>
        internal ModuleCore(Control ui, string name, bool isPrimary)
        {
            this.ui = ui;
            IsPrimary = isPrimary;
            PrimaryName = isPrimary ? name : $"{name}#{++secondaryCount}";
        }

        /// <summary>
        /// Core of a module control, named after its [Module] attribute
        /// </summary>
        internal static ModuleCore For(Control ui)
        {
            Type type = ui.GetType();
            string name = type.GetCustomAttribute<ModuleAttribute>()?.Name ?? type.FullName;
            return new ModuleCore(ui, name, !ModuleInfo.TakeSecondary());
        }

        /// <summary>
        /// Flag given to CreateModule
        /// </summary>
        public bool IsPrimary { get; }

        /// <summary>
        /// Name under which the module's actions are performed
        /// </summary>
        public string PrimaryName { get; }

        /// <inheritdoc/>
        public void ShowUI(bool modal, Control container, bool fill)
        {
            if (fill)
                ui.Dock = DockStyle.Fill;
            container.Controls.Add(ui);
        }

        /// <inheritdoc/>
        public void AddSupportedEvent(string eventTopic, EventModuleHandler handler, bool reserved)
        {
            if (!events.TryGetValue(eventTopic, out List<EventModuleHandler> handlers))
                events[eventTopic] = handlers = [];
            handlers.Add(handler);
        }

        /// <inheritdoc/>
        public void RemoveSupportedEvent(string eventTopic, EventModuleHandler handler)
        {
            if (events.TryGetValue(eventTopic, out List<EventModuleHandler> handlers))
                handlers.Remove(handler);
        }

        /// <inheritdoc/>
        public void RaiseSupportedEvent(string eventTopic, object sender, System.EventArgs e)
        {
            if (!events.TryGetValue(eventTopic, out List<EventModuleHandler> handlers))
                return;
            foreach (EventModuleHandler handler in handlers.ToArray())
                handler(eventTopic, sender, e);
        }

        /// <summary>
        /// Adds the handler that Actions.PerformAction calls for the action under PrimaryName
        /// </summary>
        public void AddSupportedAction(string action, ActionModuleHandler handler, bool reserved)
        {
            actions[action] = handler;
            Actions.Register(this);
        }

        /// <summary>
        /// Removes the handler of the action
        /// </summary>
        public void RemoveSupportedAction(string action)
        {
            actions.Remove(action);
        }

        /// <summary>
        /// Calls the handler of the action, or answers null where none was added
        /// </summary>
        internal System.EventArgs PerformAction(string action, object sender, System.EventArgs e)
        {
            return actions.TryGetValue(action, out ActionModuleHandler handler) ? handler(action, sender, e) : null;
        }

        /// <summary>
        /// Calls disposeModule the first time only, then forgets the module's actions
        /// </summary>
        internal void Dispose(Action disposeModule)
        {
            if (disposed)
                return;
            disposed = true;
            disposeModule();
            Actions.Unregister(this);
        }
    }
}
