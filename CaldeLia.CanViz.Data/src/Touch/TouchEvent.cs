namespace CaldeLia.CanViz.Data.Packets.Touch {

    /// <summary>
    /// info about a touch event
    /// </summary>
    public class TouchEvent {

        /// <summary>
        /// type of the event
        /// </summary>
        public TouchEventType Type { get; set; }

        /// <summary>
        /// id of the touch
        /// </summary>
        public byte TouchID { get; set; }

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
    }
}
