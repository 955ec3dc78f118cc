using System;
using System.IO;
using System.Text;

namespace CaldeLia.CanViz.Data.Packets.Serialization {

	/// <summary>
	/// serializer for command packets
	/// </summary>
	public class CommandSerializer : PacketSerializer<CommandPacket> {

		/// <summary>Perform type-specific deserialization of a packet.</summary>
		protected override CommandPacket Deserialize(BinaryReader reader) {
			int length = reader.ReadInt32();
			return new CommandPacket(Encoding.UTF8.GetString(ReadData(reader, length)));
		}

		static byte[] ReadData(BinaryReader reader, int length) {
			if(length < 0)
				throw new InvalidDataException("Invalid command length");

			using(MemoryStream data = new MemoryStream()) {
				int remaining = length;
				while(remaining > 0) {
					// At most 81920 bytes per read, so a large declared length is never allocated
					// up front.
					byte[] chunk = reader.ReadBytes(Math.Min(remaining, 81920));
					// Empty chunk means end of stream; the command is decoded from the shorter
					// data.
					if(chunk.Length == 0)
						break;
					data.Write(chunk, 0, chunk.Length);
					remaining -= chunk.Length;
				}
				return data.ToArray();
			}
		}

		/// <summary>Perform type-specific serialization of a packet.</summary>
		/// <param name="writer">writer for data to serialize</param>
		/// <param name="packet">packet to serialize</param>
		protected override void Serialize(BinaryWriter writer, CommandPacket packet) {
			byte[] data = Encoding.UTF8.GetBytes(packet.Command);
			// The prefix counts bytes, not characters: "é" encodes to 2 bytes.
			writer.Write(data.Length);
			writer.Write(data);
		}
	}
}
