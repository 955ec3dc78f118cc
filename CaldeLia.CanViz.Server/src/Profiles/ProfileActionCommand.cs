namespace CaldeLia.CanViz.Server.Profiles {

    /// <summary>
    /// command run by an application action
    /// </summary>
    public class ProfileActionCommand {

        /// <summary>
        /// gets or sets the name of the action
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// gets or sets the command to be run
        /// </summary>
        public string Command { get; set; }

        /// <summary>
        /// gets or sets the relative or absolute path to the image of the command
        /// </summary>
        public string Image { get; set; }
    }
}
