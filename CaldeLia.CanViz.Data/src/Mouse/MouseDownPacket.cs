/*
 * Same fields as MouseClickPacket, tagged PacketType.MouseDown; MouseDownPacketSerializer writes
 * button, X, then Y.
 */
namespace CaldeLia.CanViz.Data.Packets.Mouse
{
    public class MouseDownPacket:IInputPacket
    {
        public byte Button { get; set; }
        public ushort X { get; set; }

        public ushort Y { get; set; }

        public PacketType Type => PacketType.MouseDown;
    }
}
