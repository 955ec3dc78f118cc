/*
 * Carries only a button number, with no position, tagged PacketType.MouseUp.
 */
namespace CaldeLia.CanViz.Data.Packets.Mouse
{
    public class MouseReleasePacket:IInputPacket
    {
        public byte Button { get; set; }

        public PacketType Type => PacketType.MouseUp;
    }
}
