namespace PELDEBEX.Client.Framework.Default.EventArgs
{
    /// <summary>
    /// Arguments carrying one parameter
    /// </summary>
    public class ParameterEventArgs<T> : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterEventArgs{T}"/> class.
        /// </summary>
        public ParameterEventArgs(T parameter)
        {
            Parameter = parameter;
        }

        /// <summary>
        /// Parameter
        /// </summary>
        public T Parameter { get; }
    }
}
