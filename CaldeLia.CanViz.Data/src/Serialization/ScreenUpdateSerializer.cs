/*
 * Encodes a ScreenUpdatePacket as an Int32 byte count followed by that many data bytes.
 */
using System;
using System.IO;

namespace CaldeLia.CanViz.Data.Packets.Serialization
{
    public class ScreenUpdateSerializer : PacketSerializer<ScreenUpdatePacket>
    {
        /// <summary>
        /// Same chunked copy as in PacketSerializer: a negative count throws, reads go in parts of
        /// at most 65536 bytes, and a short stream yields a shorter array.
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
        protected override ScreenUpdatePacket Deserialize(BinaryReader reader)
        {
            int bytecount = reader.ReadInt32();
            return new ScreenUpdatePacket {Data=ReadBlock(reader, bytecount)};
        }

        protected override void Serialize(BinaryWriter writer, ScreenUpdatePacket packet)
        {
            // Data must not be null; an empty array writes just a zero count and reads back as an
            // empty array.
            writer.Write(packet.Data.Length);
            writer.Write(packet.Data);
        }
    }
}
