namespace CaldeLia.CanViz.Data.Packets {

	/// <summary>
	/// packet to change the captured display
	/// </summary>
	public class ChangeDisplayPacket : IInputPacket {

		/// <summary>
		/// display to capture
		/// </summary>
		public int Display { get; set; }

		/// <summary>
		/// packet type
		/// </summary>
		public PacketType Type => PacketType.ChangeDisplay;
	}
}
