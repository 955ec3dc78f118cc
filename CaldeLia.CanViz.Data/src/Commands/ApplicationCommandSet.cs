/*
 * Groups application commands and gesture bindings under one input type; CommandSetSerializer
 * turns it to and from bytes.
 */
namespace CaldeLia.CanViz.Data.Packets.Commands {
    public class ApplicationCommandSet:IInputPacket {
        public InputType Input { get; set; }

        public GestureCommand[] Gestures { get; set; }

        public ApplicationCommand[] Commands { get; set; }

        public PacketType Type => PacketType.CommandSet;
    }
}
