/*
 * Encodes a MouseClickPacket as five bytes: the button byte, then X and Y as little-endian UInt16
 * values, read back in the same order.
 */
using System.IO;
using CaldeLia.CanViz.Data.Packets.Mouse;

namespace CaldeLia.CanViz.Data.Packets.Serialization.Mouse
{
    public class MouseClickSerializer : PacketSerializer<MouseClickPacket>
    {
        protected override MouseClickPacket Deserialize(BinaryReader reader)
        {
            return new MouseClickPacket {Button=reader.ReadByte(),X=reader.ReadUInt16(),Y=reader.ReadUInt16()};
        }

        protected override void Serialize(BinaryWriter writer, MouseClickPacket packet)
        {
            writer.Write(packet.Button);
            writer.Write(packet.X);
            writer.Write(packet.Y);
        }
    }
}
