/*
 * Encodes a ScreenDimensionsPacket as a length-prefixed UTF-8 name followed by five Int32 fields:
 * width, height, chunk size, available displays and captured display. For the name "A" that is 4 +
 * 1 + 20 = 25 bytes.
 */
using System.IO;

namespace CaldeLia.CanViz.Data.Packets.Serialization {
    public class ScreenDimensionsPacketSerializer:PacketSerializer<ScreenDimensionsPacket> {
        protected override ScreenDimensionsPacket Deserialize(BinaryReader reader) {
            // Object initializer members run top to bottom, so this listing is the wire order and
            // must match Serialize.
            return new ScreenDimensionsPacket {
                Name=ReadString(reader),
                Width=reader.ReadInt32(),
                Height=reader.ReadInt32(),
                ChunkSize = reader.ReadInt32(),
                AvailableDisplays = reader.ReadInt32(),
                CapturedDisplay = reader.ReadInt32()
            };
        }

        protected override void Serialize(BinaryWriter writer, ScreenDimensionsPacket packet) {
            WriteString(writer, packet.Name);
            writer.Write(packet.Width);
            writer.Write(packet.Height);
            writer.Write(packet.ChunkSize);
            writer.Write(packet.AvailableDisplays);
            writer.Write(packet.CapturedDisplay);
        }
    }
}
