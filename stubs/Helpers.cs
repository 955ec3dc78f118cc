// replacement for the outside CaldeLia.Core helpers, services, threading and resource access
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace CaldeLia.Core.Helpers {

    public static class PathExtensions {

        /// <summary>
        /// gets the folder of the entry assembly
        /// </summary>
        public static string GetApplicationDirectory() {
            return Path.GetDirectoryName((Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()).Location);
        }
    }
}

namespace CaldeLia.Core.Services {

    /// <summary>
    /// base of a service, hosted in the console until Ctrl+C
    /// </summary>
    public class WindowsService {
        protected virtual void OnStart(string[] args) {
        }

        protected virtual void OnStop() {
        }

        public void StartService() {
            ManualResetEvent stopped = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => {
                e.Cancel = true;
                stopped.Set();
            };
            OnStart(Environment.GetCommandLineArgs().Skip(1).ToArray());
            stopped.WaitOne();
            OnStop();
        }
    }
}

namespace CaldeLia.Core.Threading {

    /// <summary>
    /// raises Elapsed once each interval
    /// </summary>
    public class PeriodicTimer {
        private Timer timer;

        public event Action Elapsed;

        public void Start(TimeSpan interval) {
            timer = new Timer(state => Elapsed?.Invoke(), null, interval, interval);
        }

        public void Stop() {
            timer?.Dispose();
            timer = null;
        }
    }
}

namespace CaldeLia.Core.ComponentModel {

    public static class ResourceAccessor {

        /// <summary>
        /// gets the embedded resource of the given manifest name from the loaded assemblies
        /// </summary>
        public static T GetResource<T>(string name) {
            foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)) {
                using(Stream stream = assembly.GetManifestResourceStream(name)) {
                    if(stream == null)
                        continue;
                    MemoryStream data = new MemoryStream();
                    stream.CopyTo(data);
                    return (T)(object)data.ToArray();
                }
            }
            return default;
        }
    }
}
