using System.Collections.Generic;
using System.IO;
using CaldeLia.CanViz.Data.Packets.Serialization;
using CaldeLia.CanViz.Data.Packets.Serialization.Mouse;
using CaldeLia.CanViz.Data.Packets.Serialization.Screen;
using CaldeLia.CanViz.Data.Packets.Serialization.Touch;

namespace CaldeLia.CanViz.Data.Packets {

	/// <summary>
	/// manages packets
	/// </summary>
	public static class PacketManager {
		static readonly Dictionary<PacketType, IPacketSerializer> serializers = new Dictionary<PacketType, IPacketSerializer> {
			{PacketType.MouseDown, new MouseDownPacketSerializer()},
			{PacketType.MouseUp, new MouseButtonReleasePacketSerializer()},
			{PacketType.MouseClick, new MouseClickSerializer()},
			{PacketType.MouseMove, new MouseMoveSerializer()},
			{PacketType.MouseWheel, new MouseWheelEventSerializer()},
			{PacketType.ScreenUpdate, new ScreenUpdateSerializer()},
			{PacketType.ChunkedUpdate, new ChunkUpdateSerializer()},
			{PacketType.Command, new CommandSerializer()},
			{PacketType.RegionUpdate, new RegionUpdateSerializer()},
			{PacketType.ScreenDimensions, new ScreenDimensionsPacketSerializer()},
			{PacketType.ChangeDisplay, new ChangeDisplayPacketSerializer()},
			{PacketType.CommandSet, new CommandSetSerializer()},
			{PacketType.UpdateProcessed, new UpdateProcessedSerializer()},
			{PacketType.TouchPress, new TouchPressSerializer()},
			{PacketType.TouchRelease, new TouchReleaseSerializer()},
			{PacketType.TouchDrag, new TouchMoveSerializer()},
			{PacketType.TouchEvent, new TouchEventSerializer()},
		};

		/// <summary>
		/// reads a packet
		/// </summary>
		public static IInputPacket ReadPacket(BinaryReader reader) {
			PacketType packettype = (PacketType)reader.ReadByte();
			reader.ReadByte(); // extra byte for future expansion
			return serializers[packettype].Deserialize(reader);
		}

		/// <summary>
		/// writes a packet
		/// </summary>
		public static void WritePacket(BinaryWriter writer, IInputPacket packet) {
			writer.Write((byte)packet.Type);
			writer.Write((byte)0); // extra byte for future expansion
			serializers[packet.Type].Serialize(writer, packet);
		}

	}
}
