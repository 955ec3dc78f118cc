using System.IO;

namespace CaldeLia.CanViz.Data.Packets.Serialization {

	/// <summary>
	/// serializer
	/// </summary>
	public class ChangeDisplayPacketSerializer : IPacketSerializer {

		/// <summary>Perform type-specific serialization of a packet.</summary>
		public void Serialize(BinaryWriter writer, IInputPacket packet) {
			// The cast throws for other packet types; the value goes out as a 4-byte little-endian
			// int.
			writer.Write(((ChangeDisplayPacket)packet).Display);
		}

		/// <summary>Perform type-specific deserialization of a packet.</summary>
		public IInputPacket Deserialize(BinaryReader reader) {
			return new ChangeDisplayPacket { Display = reader.ReadInt32() };
		}
	}
}
