using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using CaldeLia.Core.Threading;
using CaldeLia.Modules;

namespace CaldeLia.CanViz.Server.Modules.Applications {

    /// <summary>
    /// module watching the application in the foreground
    /// </summary>
    public class ApplicationScannerModule : IRunnableModule {
        private readonly PeriodicTimer timer = new PeriodicTimer();

        public ApplicationScannerModule() {
            timer.Elapsed += OnTimer;
        }

        /// <summary>
        /// is raised when the application in the foreground changes (null when there is none)
        /// </summary>
        public event Action<Process> ApplicationChanged;

        /// <summary>
        /// gets the application in the foreground
        /// </summary>
        public Process CurrentApplication { get; private set; }

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr window, out uint processid);

        private void OnTimer() {
            IntPtr window = GetForegroundWindow();
            uint processid = 0;
            if(window != IntPtr.Zero)
                GetWindowThreadProcessId(window, out processid);
            if(processid == (CurrentApplication?.Id ?? 0))
                return;

            try {
                CurrentApplication = processid == 0 ? null : Process.GetProcessById((int)processid);
            }
            catch(ArgumentException) {
                CurrentApplication = null;
            }
            ApplicationChanged?.Invoke(CurrentApplication);
        }

        /// <summary>
        /// called when module starts
        /// </summary>
        void IRunnableModule.Start() {
            timer.Start(TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// called when module stops
        /// </summary>
        void IRunnableModule.Stop() {
            timer.Stop();
        }
    }
}
