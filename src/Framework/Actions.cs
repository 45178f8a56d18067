using System.Collections.Generic;

namespace PELDEBEX.Client.Framework
{
    /// <summary>
    /// Performs the actions that modules add
    /// </summary>
    public static class Actions
    {
        private static readonly Dictionary<string, ModuleCore> modules = [];

        /// <summary>
        /// Makes the module the one that answers under its PrimaryName
        /// </summary>
        internal static void Register(ModuleCore module)
        {
            modules[module.PrimaryName] = module;
        }

        /// <summary>
        /// Forgets the disposed module, unless another now answers under its PrimaryName
        /// </summary>
        internal static void Unregister(ModuleCore module)
        {
            if (modules.TryGetValue(module.PrimaryName, out ModuleCore registered) && registered == module)
                modules.Remove(module.PrimaryName);
        }

        /// <summary>
        /// Calls the handler that the module named primaryName added for the action
        /// </summary>
        /// <returns>The handler's result, or null where none was added.</returns>
        public static System.EventArgs PerformAction(string action, string primaryName, object sender, System.EventArgs e)
        {
            return modules.TryGetValue(primaryName, out ModuleCore module) ? module.PerformAction(action, sender, e) : null;
        }
    }
}
