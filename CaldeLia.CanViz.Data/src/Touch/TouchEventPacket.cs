namespace CaldeLia.CanViz.Data.Packets.Touch {

    /// <summary>
    /// touch event packet
    /// </summary>
    public class TouchEventPacket : IInputPacket {

        /// <summary>
        /// touches
        /// </summary>
        public TouchEvent[] Events { get; set; }

        /// <summary>
        /// type of the packet
        /// </summary>
        public PacketType Type => PacketType.TouchEvent;
    }
}
