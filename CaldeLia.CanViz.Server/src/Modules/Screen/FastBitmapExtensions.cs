using CaldeLia.Drawing.Bitmap;

namespace CaldeLia.CanViz.Server.Modules.Screen {

    /// <summary>
    /// checksums of screen areas
    /// </summary>
    public static class FastBitmapExtensions {

        /// <summary>
        /// computes the crc32 of the pixels in an area
        /// </summary>
        public static uint ComputeCRC32(this FastBitmap bitmap, int x, int y, int width, int height) {
            CRC32 crc = new CRC32();
            for(int row = y; row < y + height; ++row) {
                for(int column = x; column < x + width; ++column) {
                    int pixel = bitmap.GetPixel(column, row);
                    crc.Update((byte)pixel);
                    crc.Update((byte)(pixel >> 8));
                    crc.Update((byte)(pixel >> 16));
                    crc.Update((byte)(pixel >> 24));
                }
            }
            return crc.Value;
        }
    }
}
