/*
 * Encodes a TouchMovePacket as nine bytes: touch ID byte, X and Y as UInt16, then pressure as a
 * four-byte float. Deserialize reads the same fields in the same order.
 */
using System.IO;
using CaldeLia.CanViz.Data.Packets.Touch;

namespace CaldeLia.CanViz.Data.Packets.Serialization.Touch {
    public class TouchMoveSerializer:PacketSerializer<TouchMovePacket> {
        protected override TouchMovePacket Deserialize(BinaryReader reader) {
            return new TouchMovePacket {
                TouchID = reader.ReadByte(),
                X = reader.ReadUInt16(),
                Y = reader.ReadUInt16(),
                Pressure = reader.ReadSingle(),
            };
        }

        protected override void Serialize(BinaryWriter writer, TouchMovePacket packet) {
            writer.Write(packet.TouchID);
            writer.Write(packet.X);
            writer.Write(packet.Y);
            writer.Write(packet.Pressure);
        }
    }
}
