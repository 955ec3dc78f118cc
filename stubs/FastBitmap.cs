// replacement for the outside CaldeLia.Drawing library: direct access to the pixels of a bitmap
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace CaldeLia.Drawing.Bitmap {

    /// <summary>
    /// locks the 32 bit argb pixels of a bitmap until disposed
    /// </summary>
    public class FastBitmap : IDisposable {
        private readonly System.Drawing.Bitmap bitmap;
        private readonly BitmapData data;

        public FastBitmap(System.Drawing.Bitmap bitmap) {
            this.bitmap = bitmap;
            data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// gets the argb value of a pixel
        /// </summary>
        public int GetPixel(int x, int y) {
            return Marshal.ReadInt32(data.Scan0, y * data.Stride + x * 4);
        }

        /// <summary>
        /// copies an area of this bitmap to another
        /// </summary>
        public void Blit(FastBitmap target, int sourcex, int sourcey, int targetx, int targety, int width, int height) {
            byte[] row = new byte[width * 4];
            for(int y = 0; y < height; ++y) {
                Marshal.Copy(data.Scan0 + (sourcey + y) * data.Stride + sourcex * 4, row, 0, row.Length);
                Marshal.Copy(row, 0, target.data.Scan0 + (targety + y) * target.data.Stride + targetx * 4, row.Length);
            }
        }

        public void Dispose() {
            bitmap.UnlockBits(data);
        }
    }
}
