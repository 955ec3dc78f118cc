/*
 * Encodes a RegionUpdatePacket as X and Y Int32 values, an Int32 byte count and that many data
 * bytes, with Deserialize reading them back in the same order.
 */
using System;
using System.IO;

namespace CaldeLia.CanViz.Data.Packets.Serialization
{
    public class RegionUpdateSerializer : PacketSerializer<RegionUpdatePacket>
    {
        /// <summary>
        /// Rejects a negative count, then copies in parts of at most 65536 bytes, returning fewer
        /// bytes if the stream ends first.
        /// </summary>
        static byte[] ReadBlock(BinaryReader reader, int length)
        {
            if(length<0)
                throw new InvalidDataException("Negative block length");
            using(MemoryStream block=new MemoryStream())
            {
                while(block.Length<length)
                {
                    byte[] part = reader.ReadBytes((int)Math.Min(length-block.Length, 65536));
                    if(part.Length==0)
                        break;
                    block.Write(part, 0, part.Length);
                }
                return block.ToArray();
            }
        }
        protected override RegionUpdatePacket Deserialize(BinaryReader reader)
        {
            RegionUpdatePacket update = new RegionUpdatePacket {X = reader.ReadInt32(), Y = reader.ReadInt32()};
            int bytecount = reader.ReadInt32();
            update.Data = ReadBlock(reader, bytecount);
            return update;
        }

        protected override void Serialize(BinaryWriter writer, RegionUpdatePacket packet)
        {
            writer.Write(packet.X);
            writer.Write(packet.Y);
            // Data must not be null; its length is written first so Deserialize knows how many
            // bytes follow.
            writer.Write(packet.Data.Length);
            writer.Write(packet.Data);
        }
    }
}
