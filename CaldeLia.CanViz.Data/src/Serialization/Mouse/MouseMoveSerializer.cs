/*
 * Encodes a MouseMovePacket as four bytes, X then Y as UInt16; swapping the read or write order
 * would swap the coordinates.
 */
using System.IO;
using CaldeLia.CanViz.Data.Packets.Mouse;

namespace CaldeLia.CanViz.Data.Packets.Serialization.Mouse
{
    public class MouseMoveSerializer : PacketSerializer<MouseMovePacket>
    {
        protected override MouseMovePacket Deserialize(BinaryReader reader)
        {
            return new MouseMovePacket {X=reader.ReadUInt16(),Y=reader.ReadUInt16()};
        }

        protected override void Serialize(BinaryWriter writer, MouseMovePacket packet)
        {
            writer.Write(packet.X);
            writer.Write(packet.Y);
        }
    }
}
