/*
 * Carries the ID of a processed screen update, tagged PacketType.UpdateProcessed.
 */
namespace CaldeLia.CanViz.Data.Packets.Screen
{
    public class ScreenUpdateProcessedPacket:IInputPacket
    {
        public int ID { get; set; }

        public PacketType Type => PacketType.UpdateProcessed;
    }
}
