/*
 * Plain data holder pairing a display name and a command string with optional image bytes.
 */
namespace CaldeLia.CanViz.Data.Packets.Commands {
    public class ApplicationCommand {
        public string Name { get; set; }

        public string Command { get; set; }

        public byte[] Image { get; set; }
    }
}
