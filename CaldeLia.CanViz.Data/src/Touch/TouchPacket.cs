namespace CaldeLia.CanViz.Data.Packets.Touch {

    /// <summary>
    /// packet for touch event
    /// </summary>
    public abstract class TouchPacket : IInputPacket {

        /// <summary>
        /// type of the packet
        /// </summary>
        public abstract PacketType Type { get; }

        /// <summary>
        /// touch id
        /// </summary>
        public byte TouchID { get; set; }
    }
}
