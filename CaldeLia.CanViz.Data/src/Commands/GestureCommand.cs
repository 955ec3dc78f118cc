/*
 * Binds a gesture type and gesture action to a command string.
 */
namespace CaldeLia.CanViz.Data.Packets.Commands {
    public class GestureCommand {
        public GestureType Gesture { get; set; }

        public GestureAction Action { get; set; }

        public string Command { get; set; }
    }
}
