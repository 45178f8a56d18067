using System.Windows.Forms;

namespace PELDEBEX.Client.Framework
{
    /// <summary>
    /// Module: created by name, raises and hears events
    /// </summary>
    public interface IModule
    {
        /// <summary>
        /// Puts the module's control into the container
        /// </summary>
        /// <param name="modal">Kept as the callers write it.</param>
        /// <param name="container">The container.</param>
        /// <param name="fill">True fills the container.</param>
        void ShowUI(bool modal, Control container, bool fill);

        /// <summary>
        /// Adds a handler for an event topic of this module
        /// </summary>
        /// <param name="reserved">Kept as the callers write it; every caller passes false.</param>
        void AddSupportedEvent(string eventTopic, EventModuleHandler handler, bool reserved);

        /// <summary>
        /// Removes a handler for an event topic of this module
        /// </summary>
        void RemoveSupportedEvent(string eventTopic, EventModuleHandler handler);

        /// <summary>
        /// Calls each handler added on this module for the topic
        /// </summary>
        void RaiseSupportedEvent(string eventTopic, object sender, System.EventArgs e);
    }
}
