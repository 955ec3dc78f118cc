namespace CaldeLia.CanViz.Server.Modules.Screen {

    /// <summary>
    /// information on a display device output
    /// </summary>
    public class OutputInformation {

        /// <summary>
        /// gets or sets index of the output
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// gets or sets the width of the scaled or bordered output
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// gets or sets the height of the of the scaled or bordered output
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// gets or sets the x offset in the bordered output
        /// </summary>
        public int OffsetX { get; set; }

        /// <summary>
        /// gets or sets the y offset in the bordered output
        /// </summary>
        public int OffsetY { get; set; }

        /// <summary>
        /// gets the horizontal scaling of the output
        /// </summary>
        public float ScaleX { get; set; }

        /// <summary>
        /// gets the vertical scaling of the output
        /// </summary>
        public float ScaleY { get; set; }

        public int PrimaryWidth { get; set; }

        public int PrimaryHeight { get; set; }
    }
}
