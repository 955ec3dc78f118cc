using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using CaldeLia.Drawing.Bitmap;

namespace CaldeLia.CanViz.Server.Modules.Screen {

    /// <summary>
    /// list of tasks run on each screen frame
    /// </summary>
    public class ScreenTaskList {
        private readonly List<IScreenTask> tasks = new List<IScreenTask>();

        /// <summary>
        /// adds a task to run on each frame
        /// </summary>
        /// <param name="task">task to add</param>
        public void AddTask(IScreenTask task) {
            tasks.Add(task);
        }

        /// <summary>
        /// runs all tasks and the tasks they return on a frame
        /// </summary>
        /// <param name="statusmodule">module to report the encode time to</param>
        /// <param name="screenaccess">frame to process</param>
        public void StartTasks(StatusModule statusmodule, FastBitmap screenaccess) {
            Stopwatch stopwatch = Stopwatch.StartNew();
            Parallel.ForEach(tasks, task => {
                for(IScreenTask next = task.Process(screenaccess); next != null; next = next.Process(screenaccess)) {
                }
            });
            statusmodule.UpdateEncode(stopwatch.Elapsed.Ticks);
        }
    }
}
