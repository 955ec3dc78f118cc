/*
 * Encodes a TouchReleasePacket as five bytes: touch ID byte and UInt16 X and Y, with no pressure
 * field, unlike the press and move serializers.
 */
using System.IO;
using CaldeLia.CanViz.Data.Packets.Touch;

namespace CaldeLia.CanViz.Data.Packets.Serialization.Touch {
    public class TouchReleaseSerializer:PacketSerializer<TouchReleasePacket> {
        protected override TouchReleasePacket Deserialize(BinaryReader reader) {
            return new TouchReleasePacket {
                TouchID = reader.ReadByte(),
                X = reader.ReadUInt16(),
                Y = reader.ReadUInt16(),
            };
        }

        protected override void Serialize(BinaryWriter writer, TouchReleasePacket packet) {
            writer.Write(packet.TouchID);
            writer.Write(packet.X);
            writer.Write(packet.Y);
        }
    }
}
