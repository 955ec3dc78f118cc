using CaldeLia.CanViz.Data.Packets.Commands;

namespace CaldeLia.CanViz.Server.Profiles {

    /// <summary>
    /// profile for an application
    /// </summary>
    public class ApplicationProfile {

        /// <summary>
        /// gets or sets the name of the profile
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// gets or sets the path of the assigned application file
        /// </summary>
        public string Executable { get; set; }

        /// <summary>
        /// name of the process
        /// </summary>
        public string Process { get; set; }

        /// <summary>
        /// sets the input type to use
        /// </summary>
        public InputType Input { get; set; }

        /// <summary>
        /// added gestures to perform.
        /// </summary>
        public ProfileGestureCommand[] Gestures { get; set; }

        /// <summary>
        /// actions added for the application
        /// </summary>
        public ProfileActionCommand[] Actions { get; set; }

    }
}
