using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CaldeLia.CanViz.Data.Packets;
using CaldeLia.CanViz.Data.Packets.Commands;
using CaldeLia.CanViz.Server.Modules.TcpHost;
using CaldeLia.CanViz.Server.Profiles;
using CaldeLia.Modules;

namespace CaldeLia.CanViz.Server.Modules.Applications {

    /// <summary>
    /// module sending the command set of the application in the foreground to the clients
    /// </summary>
    [Dependency("ApplicationScannerModule"), Dependency("ProfileModule")]
    public class ApplicationCommandsModule : IRunnableModule {
        private readonly ModuleManager<ModuleInformation> context;
        private readonly Dictionary<string, IApplicationProvider> providers = new Dictionary<string, IApplicationProvider>(StringComparer.OrdinalIgnoreCase) {
            { "Aseprite", new DesktopWhiteboardProvider() }
        };
        private ApplicationCommandSet commandset = new ApplicationCommandSet();

        public ApplicationCommandsModule(ModuleManager<ModuleInformation> context) {
            this.context = context;
        }

        private static string GetExecutable(Process process) {
            try {
                return process.MainModule.FileName;
            }
            catch(Exception) {
                return null;
            }
        }

        private ApplicationCommandSet CreateCommandSet(Process process) {
            if(process == null)
                return new ApplicationCommandSet();

            ProfileModule profiles = context.GetModule<ProfileModule>();
            string executable = GetExecutable(process);
            ApplicationProfile profile = (executable != null ? profiles.GetProfileByExecutable(executable) : null) ?? profiles.GetProfileByProcess(process.ProcessName);
            if(profile != null) {
                ImageDataModule images = context.GetModule<ImageDataModule>();
                return new ApplicationCommandSet {
                    Input = profile.Input,
                    Gestures = profile.Gestures?.Select(g => new GestureCommand { Gesture = g.Gesture, Action = g.Action, Command = g.Command }).ToArray(),
                    Commands = profile.Actions?.Select(a => new ApplicationCommand { Name = a.Name, Command = a.Command, Image = images.GetImageData(a.Image) }).ToArray()
                };
            }

            if(providers.TryGetValue(process.ProcessName, out IApplicationProvider provider))
                return provider.ProvideCommandSet();
            return new ApplicationCommandSet();
        }

        private void OnApplicationChanged(Process process) {
            commandset = CreateCommandSet(process);
            context.GetModule<ClientModule>().Broadcast(commandset);
        }

        private void OnClientConnected(PacketClient client) {
            client.SendPacket(commandset);
        }

        /// <summary>
        /// called when module starts
        /// </summary>
        void IRunnableModule.Start() {
            context.GetModule<ApplicationScannerModule>().ApplicationChanged += OnApplicationChanged;
            context.GetModule<ClientModule>().ClientConnected += OnClientConnected;
        }

        /// <summary>
        /// called when module stops
        /// </summary>
        void IRunnableModule.Stop() {
            context.GetModule<ApplicationScannerModule>().ApplicationChanged -= OnApplicationChanged;
            context.GetModule<ClientModule>().ClientConnected -= OnClientConnected;
        }
    }
}
