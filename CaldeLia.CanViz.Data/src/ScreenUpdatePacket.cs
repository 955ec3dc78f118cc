namespace CaldeLia.CanViz.Data.Packets {

	/// <summary>
	/// packet with screenupdate information
	/// </summary>
	public class ScreenUpdatePacket : IInputPacket{

		/// <summary>
		/// packet type
		/// </summary>
		public PacketType Type => PacketType.ScreenUpdate;

		/// <summary>
		/// data associated with screen update
		/// </summary>
		public byte[] Data { get; set; }
	}
}
