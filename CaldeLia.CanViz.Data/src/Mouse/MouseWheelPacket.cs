/*
 * Carries a floating-point wheel amount, tagged PacketType.MouseWheel.
 */
namespace CaldeLia.CanViz.Data.Packets.Mouse {
    public class MouseWheelPacket:IInputPacket {
        public PacketType Type => PacketType.MouseWheel;

        public float Amount { get; set; }
    }
}
