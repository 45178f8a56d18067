namespace PELDEBEX.Client.Framework.Main.BusinessPanel
{
    /// <summary>
    /// Module that hosts the entity lists
    /// </summary>
    public interface ITabPanel : IModule
    {
    }
}
