using System;

namespace PELDEBEX.Client.Framework.Attributes
{
    /// <summary>
    /// Registers a class as a module under its name
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ModuleAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleAttribute"/> class.
        /// </summary>
        /// <param name="name">The module name.</param>
        public ModuleAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Module name
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// False gives the living instance back instead of creating a second one
        /// </summary>
        public bool AllowMultipleInstances { get; set; }
    }
}
