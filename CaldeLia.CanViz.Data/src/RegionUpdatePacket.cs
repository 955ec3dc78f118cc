namespace CaldeLia.CanViz.Data.Packets {

	/// <summary>
	/// region update packet
	/// </summary>
	public class RegionUpdatePacket : IInputPacket {

		/// <summary>
		/// packet type
		/// </summary>
		public PacketType Type => PacketType.RegionUpdate;

		/// <summary>
		/// horizontal location
		/// </summary>
		public int X { get; set; }

		/// <summary>
		/// vertical location
		/// </summary>
		public int Y { get; set; }

		/// <summary>
		/// update data
		/// </summary>
		public byte[] Data { get; set; }
	}

	/// <summary>
	/// single region screen chunk
	/// </summary>
	public class ScreenChunk{
		/// <summary>
		/// horizontal location
		/// </summary>
		public int X { get; set; }

		/// <summary>
		/// vertical location
		/// </summary>
		public int Y { get; set; }

		/// <summary>
		/// update data
		/// </summary>
		public byte[] Data { get; set; }
	}
}
