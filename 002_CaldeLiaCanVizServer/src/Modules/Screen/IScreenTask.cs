using CaldeLia.Drawing.Bitmap;

namespace CaldeLia.CanViz.Server.Modules.Screen {
    /// <summary>
    /// Returns the task to run on the next frame, so a task can replace itself or chain to another.
    /// </summary>
    public interface IScreenTask {
        IScreenTask Process(FastBitmap screenaccess);
    }
}
