namespace CaldeLia.CanViz.Data.Packets.Touch {

    /// <summary>
    /// packet for touch event
    /// </summary>
    public class TouchMovePacket : TouchPacket {

        /// <summary>
        /// horizontal location
        /// </summary>
        public ushort X { get; set; }

        /// <summary>
        /// vertical location
        /// </summary>
        public ushort Y { get; set; }

        /// <summary>
        /// pressure
        /// </summary>
        public float Pressure { get; set; }

        /// <summary>
        /// type of the packet
        /// </summary>
        public override PacketType Type => PacketType.TouchDrag;
    }
}
