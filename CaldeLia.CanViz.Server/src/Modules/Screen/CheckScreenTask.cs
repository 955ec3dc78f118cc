using CaldeLia.Drawing.Bitmap;

namespace CaldeLia.CanViz.Server.Modules.Screen {

    /// <summary>
    /// task to check an area on the screen
    /// </summary>
    public class CheckScreenTask : IScreenTask {
        private int chunkindex;
        private int screenx;
        private int screeny;
        private int width;
        private int height;
        private readonly int chunkx;
        private readonly int chunky;
        private ScreenInformation chunklist;
        private uint[] checksums;

        public CheckScreenTask(int screenx, int screeny, int width, int height, int chunkx, int chunky, uint[] checksums, int chunkindex, ScreenInformation chunklist) {
            this.chunkindex = chunkindex;
            this.screenx = screenx;
            this.screeny = screeny;
            this.width = width;
            this.height = height;
            this.chunkx = chunkx;
            this.chunky = chunky;
            this.chunklist = chunklist;
            this.checksums = checksums;
        }

        /// <summary>
        /// processes the task
        /// </summary>
        /// <param name="screenaccess">screen access to use</param>
        /// <returns>task to use or null</returns>
        public IScreenTask Process(FastBitmap screenaccess) {
            uint checksum = screenaccess.ComputeCRC32(screenx, screeny, width, height);
            // The stored checksum is replaced before the chunk task is created, so the same
            // unchanged area later returns null. The checksums array is written in place, and
            // chunkindex must lie within it.
            if (checksum != checksums[chunkindex]) {
                checksums[chunkindex] = checksum;
                return new CreateChunkTask(screenx, screeny, width, height, chunkx, chunky, chunklist);
            }
            return null;
        }
    }
}
