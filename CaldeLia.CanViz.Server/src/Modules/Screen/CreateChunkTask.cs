using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using CaldeLia.CanViz.Data.Packets;
using CaldeLia.Drawing.Bitmap;

namespace CaldeLia.CanViz.Server.Modules.Screen {

    /// <summary>
    /// encode an area in the chunk list
    /// </summary>
    public class CreateChunkTask : IScreenTask {
        private readonly int x;
        private readonly int y;
        private readonly int width;
        private readonly int height;
        private readonly int chunkx;
        private readonly int chunky;
        private readonly ScreenInformation chunklist;
        public CreateChunkTask(int x, int y, int width, int height, int chunkx, int chunky, ScreenInformation chunklist) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.chunkx = chunkx;
            this.chunky = chunky;
            this.chunklist = chunklist;
        }
        public IScreenTask Process(FastBitmap screenaccess) {
            using Bitmap target = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using(FastBitmap targetaccess = new FastBitmap(target)) {
                screenaccess.Blit(targetaccess, x, y, 0, 0, width, height);
            }

            ScreenChunk chunk = new ScreenChunk {
                X = chunkx,
                Y = chunky,
            };

            using(MemoryStream stream = new MemoryStream())
            {
                target.Save(stream, ImageFormat.Jpeg);
                chunk.Data = stream.ToArray();
            }

            chunklist.ChangeChunk(chunk);
            return null;
        }
    }
}
