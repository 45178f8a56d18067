namespace PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs
{
    /// <summary>
    /// Which lists the business panel loads, and which panel module
    /// </summary>
    public class LoadOptionsArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LoadOptionsArgs"/> class.
        /// </summary>
        public LoadOptionsArgs(bool category, bool company, bool contact, bool project, bool user)
        {
            IfLoadCategory = category;
            IfLoadCompany = company;
            IfLoadContact = contact;
            IfLoadProject = project;
            IfLoadUser = user;
        }

        public bool IfLoadCategory { get; }
        public bool IfLoadCompany { get; }
        public bool IfLoadContact { get; }
        public bool IfLoadProject { get; }
        public bool IfLoadUser { get; }

        /// <summary>
        /// Module name after "Main.BusinessPanel.Modules."
        /// </summary>
        public string Type { get; set; } = "ctrlBusinessPanel";
    }
}
