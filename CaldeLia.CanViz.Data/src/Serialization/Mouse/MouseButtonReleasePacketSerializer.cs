/*
 * Writes and reads a MouseReleasePacket as a single button byte; Deserialize must read exactly
 * what Serialize writes.
 */
using System.IO;
using CaldeLia.CanViz.Data.Packets.Mouse;

namespace CaldeLia.CanViz.Data.Packets.Serialization.Mouse
{
    public class MouseButtonReleasePacketSerializer : PacketSerializer<MouseReleasePacket>
    {
        protected override MouseReleasePacket Deserialize(BinaryReader reader)
        {
            return new MouseReleasePacket {Button=reader.ReadByte()};
        }

        protected override void Serialize(BinaryWriter writer, MouseReleasePacket packet)
        {
            writer.Write(packet.Button);
        }
    }
}
