using CaldeLia.Drawing.Bitmap;

namespace CaldeLia.CanViz.Server.Modules.Screen {
    /// <summary>
    /// Returns a task to run at once on the same frame, so a task can chain to another, or null.
    /// </summary>
    public interface IScreenTask {
        IScreenTask Process(FastBitmap screenaccess);
    }
}
