namespace PELDEBEX.Client.Framework
{
    /// <summary>
    /// Handler of a module action
    /// </summary>
    public delegate System.EventArgs ActionModuleHandler(string actionName, object actionObject, System.EventArgs e);
}
