namespace CaldeLia.CanViz.Data.Packets {

	/// <summary>
	/// packet for commands
	/// </summary>
	public class CommandPacket : IInputPacket {

		/// <summary>
		/// creates a new packet
		/// </summary>
		public CommandPacket() { }

		/// <summary>
		/// creates a new packet
		/// </summary>
		public CommandPacket(string command) {
			// Null is stored as given; CommandSerializer.Serialize passes it to UTF8.GetBytes,
			// which throws on null.
			Command = command;
		}

		/// <summary>
		/// packet type
		/// </summary>
		public PacketType Type => PacketType.Command;

		/// <summary>
		/// command data
		/// </summary>
		public string Command { get; set; }
	}
}
