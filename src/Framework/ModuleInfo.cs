using System;
using System.Windows.Forms;

using PELDEBEX.Client.Framework.Attributes;

namespace PELDEBEX.Client.Framework
{
    /// <summary>
    /// A registered module class
    /// </summary>
    public sealed class ModuleInfo
    {
        [ThreadStatic]
        private static bool creatingSecondary;
        private readonly Type type;
        private readonly ModuleAttribute attribute;
        /// <summary>
        /// Instance of a class that allows one only
        /// </summary>
        private IModule living;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleInfo"/> class.
        /// </summary>
        internal ModuleInfo(Type type, ModuleAttribute attribute)
        {
            this.type = type;
            this.attribute = attribute;
        }

        /// <summary>
        /// Creates the module through its ConstructorParam constructor
        /// </summary>
        /// <param name="parameter">Handed to the module as ConstructorParam.Parameter.</param>
        /// <param name="isPrimary">False gives the module a PrimaryName of its own.</param>
        /// <returns>The new module, or the living one where the class allows one instance only.</returns>
        public IModule CreateModule(object parameter, bool isPrimary = true)
        {
            if (!attribute.AllowMultipleInstances && living is Control { IsDisposed: false })
                return living;

            IModule module;
            creatingSecondary = !isPrimary;
            try
            {
                module = (IModule)Activator.CreateInstance(type, new ConstructorParam(parameter));
            }
            finally
            {
                creatingSecondary = false;
            }
            if (!attribute.AllowMultipleInstances)
                living = module;
            return module;
        }

        /// <summary>
        /// Whether the module being created is secondary; the first module base to ask takes it
        /// </summary>
        internal static bool TakeSecondary()
        {
            bool secondary = creatingSecondary;
            creatingSecondary = false;
            return secondary;
        }
    }
}
