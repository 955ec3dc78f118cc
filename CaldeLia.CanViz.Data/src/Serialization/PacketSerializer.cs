/*
 * Base for the packet serializers: subclasses supply typed Serialize and Deserialize, and the
 * explicit IPacketSerializer members adapt them for callers holding plain IInputPacket values.
 * Strings use a four-byte Int32 byte-count prefix followed by UTF-8 bytes, not BinaryWriter's own
 * string format, so ReadString only pairs with WriteString.
 */
using System;
using System.IO;
using System.Text;

namespace CaldeLia.CanViz.Data.Packets.Serialization {
    public abstract class PacketSerializer<T>:IPacketSerializer where T : IInputPacket {

        protected abstract T Deserialize(BinaryReader reader);

        protected abstract void Serialize(BinaryWriter writer, T packet);

        void IPacketSerializer.Serialize(BinaryWriter writer, IInputPacket packet) {
            // The cast throws InvalidCastException if the packet is not a T, so callers must pick
            // the serializer matching the packet.
            Serialize(writer, (T) packet);
        }

        IInputPacket IPacketSerializer.Deserialize(BinaryReader reader) {
            return Deserialize(reader);
        }

        protected void WriteString(BinaryWriter writer, string data) {
            // data must not be null, since UTF8.GetBytes rejects null; the prefix counts bytes,
            // not characters, so "é" writes a length of 2.
            byte[] binary = Encoding.UTF8.GetBytes(data);
            writer.Write(binary.Length);
            writer.Write(binary);
        }

        protected string ReadString(BinaryReader reader) {
            int length = reader.ReadInt32();
            return Encoding.UTF8.GetString(ReadBlock(reader, length));
        }

        static byte[] ReadBlock(BinaryReader reader, int length) {
            // Rejects negative lengths, then reads in parts of at most 65536 bytes, e.g. 150000
            // takes 65536, 65536, then 18928, stopping early if the stream ends.
            if(length<0)
                throw new InvalidDataException("Negative block length");
            using(MemoryStream block=new MemoryStream()) {
                while(block.Length<length) {
                    byte[] part = reader.ReadBytes((int)Math.Min(length-block.Length, 65536));
                    if(part.Length==0)
                        break;
                    block.Write(part, 0, part.Length);
                }
                return block.ToArray();
            }
        }

    }
}
