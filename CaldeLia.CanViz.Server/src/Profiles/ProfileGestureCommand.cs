using CaldeLia.CanViz.Data.Packets.Commands;

namespace CaldeLia.CanViz.Server.Profiles {

    /// <summary>
    /// command assigned to a gesture
    /// </summary>
    public class ProfileGestureCommand {

        /// <summary>
        /// gets or sets the gesture to perform the command
        /// </summary>
        public GestureType Gesture { get; set; }

        /// <summary>
        /// gets or sets the action of the gesture to perform
        /// </summary>
        public GestureAction Action { get; set; }

        /// <summary>
        /// channel command to perform
        /// </summary>
        public string Command { get; set; }
    }
}
