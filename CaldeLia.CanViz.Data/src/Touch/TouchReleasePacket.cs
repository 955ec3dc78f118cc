namespace CaldeLia.CanViz.Data.Packets.Touch {

    /// <summary>
    /// packet for touch event release
    /// </summary>
    public class TouchReleasePacket : TouchPacket {

        /// <summary>
        /// horizontal location
        /// </summary>
        public ushort X { get; set; }

        /// <summary>
        /// vertical location
        /// </summary>
        public ushort Y { get; set; }

        /// <summary>
        /// type of the packet
        /// </summary>
        public override PacketType Type => PacketType.TouchRelease;
    }
}
