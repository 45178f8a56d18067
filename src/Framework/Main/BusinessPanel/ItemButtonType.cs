namespace PELDEBEX.Client.Framework.Main.BusinessPanel
{
    /// <summary>
    /// Buttons that act on the business panel
    /// </summary>
    public enum ItemButtonType
    {
        Change,
        Contact,
        Company,
        Category,
        Project,
        SendMail,
        Msn,
        ChatLog,
        MailTimer,
        LowPriority,
        NormalPriority,
        HighPriority,
        SchedulerMsg
    }
}
