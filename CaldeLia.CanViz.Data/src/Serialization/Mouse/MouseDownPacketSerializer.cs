/*
 * Encodes a MouseDownPacket in the same five-byte layout as MouseClickSerializer: button byte,
 * then X and Y as UInt16, read back in that order.
 */
using System.IO;
using CaldeLia.CanViz.Data.Packets.Mouse;

namespace CaldeLia.CanViz.Data.Packets.Serialization.Mouse
{
    public class MouseDownPacketSerializer : PacketSerializer<MouseDownPacket>
    {
        protected override MouseDownPacket Deserialize(BinaryReader reader)
        {
            return new MouseDownPacket {Button=reader.ReadByte(), X=reader.ReadUInt16(), Y=reader.ReadUInt16()};
        }

        protected override void Serialize(BinaryWriter writer, MouseDownPacket packet)
        {
            writer.Write(packet.Button);
            writer.Write(packet.X);
            writer.Write(packet.Y);
        }
    }
}
