/*
 * Carries only 16-bit X and Y coordinates, tagged PacketType.MouseMove.
 */
namespace CaldeLia.CanViz.Data.Packets.Mouse
{
    public class MouseMovePacket:IInputPacket
    {
        public ushort X { get; set; }

        public ushort Y { get; set; }

        public PacketType Type => PacketType.MouseMove;
    }
}
