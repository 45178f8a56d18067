using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using PELDEBEX.Client.Framework.Attributes;

namespace PELDEBEX.Client.Framework
{
    /// <summary>
    /// Registry of the program's [Module] classes
    /// </summary>
    public sealed class ModuleInfoCollection
    {
        private static readonly ModuleInfoCollection instance = new();
        private readonly Dictionary<string, ModuleInfo> modules;

        private ModuleInfoCollection()
        {
            modules = typeof(ModuleInfoCollection).Assembly.GetTypes()
                .Select(type => (type, attribute: type.GetCustomAttribute<ModuleAttribute>()))
                .Where(module => module.attribute != null)
                .ToDictionary(module => module.attribute.Name, module => new ModuleInfo(module.type, module.attribute));
        }

        /// <summary>
        /// Program-wide module on which events such as DatabaseConnectStatusChanged are raised
        /// </summary>
        public static IModule DefaultModule { get; } = new ModuleCore(null, "Default", true);

        /// <summary>
        /// The registry
        /// </summary>
        public static ModuleInfoCollection InstanceOf()
        {
            return instance;
        }

        /// <summary>
        /// Registered module by name; an unknown name throws KeyNotFoundException
        /// </summary>
        public ModuleInfo this[string name] => modules[name];
    }
}
