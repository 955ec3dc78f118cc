using System;
using System.IO;
using CaldeLia.CanViz.Server.Modules;
using CaldeLia.CanViz.Server.Modules.Applications;
using CaldeLia.CanViz.Server.Modules.Detection;
using CaldeLia.CanViz.Server.Modules.Input.Keyboard;
using CaldeLia.CanViz.Server.Modules.Input.Mouse;
using CaldeLia.CanViz.Server.Modules.Packets;
using CaldeLia.CanViz.Server.Modules.Screen;
using CaldeLia.CanViz.Server.Modules.TcpHost;
using CaldeLia.CanViz.Server.Profiles;
using CaldeLia.Core.Helpers;
using CaldeLia.Core.Logs;
using CaldeLia.Core.Services;
using CaldeLia.Modules;

namespace CaldeLia.CanViz.Server {

    /// <summary>
    /// service to provide virtual input device over a network
    /// </summary>
    public class CanVizService : WindowsService {

        private readonly CanvizContext context;
        private string logpath;
        private readonly LogFileCleaner cleaner;

        public CanVizService() {
            context = new CanvizContext();
            logpath = Path.Combine(PathExtensions.GetApplicationDirectory(), "Logs");
            cleaner = new LogFileCleaner(logpath);
            Logger.Message += new FileLogger(Path.Combine(logpath, "CanViz.log")).Log;
        }

        /// <summary>
        /// called when the service starts
        /// </summary>
        /// <param name="args">startup arguments</param>
        protected override void OnStart(string[] args) {
            base.OnStart(args);

            // add internal modules
            context.AddModule(new PacketModule(context));
            context.AddModule(new TcpHostModule(context));
            context.AddModule(new ClientModule(context));
            context.AddModule(new ScreenUpdateModule(context));
            context.AddModule(new KeyboardModule());
            context.AddModule(new MouseModule(context));
            context.AddModule(new TouchModule(context));
            context.AddModule(new CommandModule(context));
            context.AddModule(new StatusModule());
            context.AddModule(new ApplicationScannerModule());
            context.AddModule(new ApplicationCommandsModule(context));
            context.AddModule(new HostDetectionModule());
            context.AddModule(new ImageDataModule());
            context.AddModule(new ProfileModule());

            // add modules from directory
            foreach (IModule module in new ModuleScanner(Path.Combine(PathExtensions.GetApplicationDirectory(), "Modules")).ScanForModules(context, null))
                context.AddModule(module);

            // start modules
            context.Start();

            cleaner.Start(TimeSpan.FromHours(1));
        }

        /// <summary>
        /// called when the service stops
        /// </summary>
        protected override void OnStop() {
            base.OnStop();

            context.Stop();
            cleaner.Stop();
        }
    }
}
