/*
 * Encodes a MouseWheelPacket as one four-byte single-precision float, so fractional amounts such
 * as 0.5 survive the round trip.
 */
using System.IO;
using CaldeLia.CanViz.Data.Packets.Mouse;

namespace CaldeLia.CanViz.Data.Packets.Serialization.Mouse {
    public class MouseWheelEventSerializer : PacketSerializer<MouseWheelPacket> {
        protected override MouseWheelPacket Deserialize(BinaryReader reader) {
            return new MouseWheelPacket {Amount = reader.ReadSingle()};
        }

        protected override void Serialize(BinaryWriter writer, MouseWheelPacket packet) {
            writer.Write(packet.Amount);
        }
    }
}
