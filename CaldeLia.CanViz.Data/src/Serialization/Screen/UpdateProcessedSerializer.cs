/*
 * Encodes a ScreenUpdateProcessedPacket as its ID alone, one four-byte Int32 written and read in
 * the same position.
 */
using System.IO;
using CaldeLia.CanViz.Data.Packets.Screen;

namespace CaldeLia.CanViz.Data.Packets.Serialization.Screen {
    public class UpdateProcessedSerializer : PacketSerializer<ScreenUpdateProcessedPacket> {
        protected override ScreenUpdateProcessedPacket Deserialize(BinaryReader reader) {
            return new ScreenUpdateProcessedPacket {
                ID = reader.ReadInt32(),
            };
        }

        protected override void Serialize(BinaryWriter writer, ScreenUpdateProcessedPacket packet) {
            writer.Write(packet.ID);
        }
    }
}
