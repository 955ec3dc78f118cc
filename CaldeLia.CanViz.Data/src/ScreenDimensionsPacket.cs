namespace CaldeLia.CanViz.Data.Packets {

	/// <summary>
	/// packet to inform clients about the dimension of the screen
	/// </summary>
	public class ScreenDimensionsPacket : IInputPacket {

		/// <summary>
		/// name of screen
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// width of the screen
		/// </summary>
		public int Width { get; set; }

		/// <summary>
		/// height of the screen
		/// </summary>
		public int Height { get; set; }

		/// <summary>
		/// size of the screen chunks (horizontal and vertical)
		/// </summary>
		public int ChunkSize { get; set; }

		/// <summary>
		/// amount of available displays
		/// </summary>
		public int AvailableDisplays { get; set; }

		/// <summary>
		/// currently captured display
		/// </summary>
		public int CapturedDisplay { get; set; }

		/// <summary>
		/// packet type
		/// </summary>
		public PacketType Type => PacketType.ScreenDimensions;
	}
}
