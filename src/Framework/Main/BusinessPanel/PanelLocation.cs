namespace PELDEBEX.Client.Framework.Main.BusinessPanel
{
    /// <summary>
    /// Where a panel sits
    /// </summary>
    public enum PanelLocation
    {
        Left,
        Checked
    }
}
