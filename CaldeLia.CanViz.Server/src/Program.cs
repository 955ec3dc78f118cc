using CaldeLia.Core.Services;

namespace CaldeLia.CanViz.Server {

    /// <summary>
    /// program entry point
    /// </summary>
    public static class Program {
        public static void Main() {
            new CanVizService().StartService();
        }
    }
}
