namespace PELDEBEX.Client.Framework
{
    /// <summary>
    /// Parameter handed to a module's constructor by the registry
    /// </summary>
    public class ConstructorParam
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConstructorParam"/> class.
        /// </summary>
        public ConstructorParam(object parameter)
        {
            Parameter = parameter;
        }

        /// <summary>
        /// Parameter given to CreateModule
        /// </summary>
        public object Parameter { get; }
    }
}
