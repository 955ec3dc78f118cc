using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CaldeLia.CanViz.Data.Packets.Screen;

namespace CaldeLia.CanViz.Data.Packets.Serialization.Screen {
    public class ChunkUpdateSerializer : PacketSerializer<ScreenChunksPacket> {
        IEnumerable<ScreenChunk> ReadChunks(BinaryReader reader, int chunkcount) {
            for(int i=0;i<chunkcount;++i) {
                ScreenChunk chunk=new ScreenChunk {X=reader.ReadInt32(),Y=reader.ReadInt32()};
                int datalength = reader.ReadInt32();
                chunk.Data = ReadBlock(reader, datalength);
                yield return chunk;
            }
        }

        static byte[] ReadBlock(BinaryReader reader, int length) {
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

        protected override ScreenChunksPacket Deserialize(BinaryReader reader) {
            int updateid = reader.ReadInt32();
            int length = reader.ReadInt32();
            return new ScreenChunksPacket {
                UpdateID = updateid,
                Chunks = ReadChunks(reader, length).ToArray(),
            };
        }

        protected override void Serialize(BinaryWriter writer, ScreenChunksPacket packet) {
            writer.Write(packet.UpdateID);
            writer.Write(packet.Chunks.Length);
            foreach(ScreenChunk chunk in packet.Chunks) {
                writer.Write(chunk.X);
                writer.Write(chunk.Y);
                writer.Write(chunk.Data.Length);
                writer.Write(chunk.Data);
            }
        }
    }
}
