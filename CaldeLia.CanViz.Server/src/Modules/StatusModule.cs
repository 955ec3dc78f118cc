using System;
using CaldeLia.Core.Threading;
using CaldeLia.Modules;

namespace CaldeLia.CanViz.Server.Modules {

    /// <summary>
    /// module managing status display
    /// </summary>
    public class StatusModule : IRunnableModule {
        public event Action<string> DownloadRateChanged;
        public event Action<string> UploadRateChanged;
        public event Action<string> GrabChanged;
        public event Action<string> EncodeChanged;
        public event Action<string> FramesChanged;

        private readonly PeriodicTimer timer = new PeriodicTimer();
        private int downbytes;
        private int upbytes;
        private long grab;
        private long encode;
        private int frames;

        public StatusModule() {
            timer.Elapsed += OnTimer;
        }

        private void OnTimer() {
            int sizeunit = 0;

            int downdatarate = downbytes;
            int updatarate = upbytes;
            downbytes = 0;
            upbytes = 0;
            while(downdatarate >= 1024) {
                downdatarate /= 1024;
                ++sizeunit;
            }
            DownloadRateChanged?.Invoke($"{downdatarate} {(SizeUnit)sizeunit}");

            sizeunit = 0;
            while(updatarate >= 1024) {
                updatarate /= 1024;
                ++sizeunit;
            }
            UploadRateChanged?.Invoke($"{updatarate} {(SizeUnit)sizeunit}");

            GrabChanged?.Invoke($"{(double)grab / TimeSpan.TicksPerSecond}s");
            EncodeChanged?.Invoke($"{(double)encode / TimeSpan.TicksPerSecond}s");
            FramesChanged?.Invoke($"{frames} FPS");

            frames = 0;
            grab = 0;
            encode = 0;
        }

        public void SetDownloadRate(int receivedbytes) {
            downbytes += receivedbytes;
        }

        public void SetUploadBytes(int sentbytes) {
            upbytes += sentbytes;
        }

        public void UpdateGrab(long ticks) {
            grab += ticks;
        }

        public void UpdateEncode(long ticks) {
            encode += ticks;
        }

        public void IncreaseFrames() {
            ++frames;
        }

        public void Start() {
            downbytes = 0;
            upbytes = 0;
            grab = 0;
            encode = 0;
            timer.Start(TimeSpan.FromSeconds(1));
        }

        public void Stop() {
            timer.Stop();
        }
    }
}
