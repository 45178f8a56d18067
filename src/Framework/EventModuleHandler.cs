namespace PELDEBEX.Client.Framework
{
    /// <summary>
    /// Handler of a module event
    /// </summary>
    public delegate System.EventArgs EventModuleHandler(string eventTopic, object sender, System.EventArgs e);
}
