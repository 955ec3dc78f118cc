/*
 * Contract for input packets: each implementer returns a fixed PacketType constant from Type.
 */
namespace CaldeLia.CanViz.Data.Packets
{
    public interface IInputPacket {
        PacketType Type { get; }
    }
}
