using System;
using System.Collections.Generic;
using CaldeLia.CanViz.Data.Packets;
using CaldeLia.CanViz.Server.Modules.TcpHost;
using CaldeLia.Core.Logs;
using CaldeLia.Modules;

namespace CaldeLia.CanViz.Server.Modules.Packets {

    /// <summary>
    /// module handing received packets to the processors registered for their type
    /// </summary>
    [Dependency("ClientModule")]
    public class PacketModule : IRunnableModule {
        private readonly ModuleManager<ModuleInformation> context;
        private readonly object processorlock = new object();
        private readonly Dictionary<PacketType, IPacketProcessor> processors = new Dictionary<PacketType, IPacketProcessor>();

        public PacketModule(ModuleManager<ModuleInformation> context) {
            this.context = context;
        }

        /// <summary>
        /// registers the processor for a packet type
        /// </summary>
        public void RegisterProcessor(PacketType type, IPacketProcessor processor) {
            lock(processorlock)
                processors[type] = processor;
        }

        /// <summary>
        /// removes the processor of a packet type
        /// </summary>
        public void UnregisterProcessor(PacketType type) {
            lock(processorlock)
                processors.Remove(type);
        }

        private void OnClientConnected(PacketClient client) {
            StatusModule status = context.GetModule<StatusModule>();
            client.PacketReceived += OnPacketReceived;
            client.BytesReceived += status.SetDownloadRate;
            client.BytesSent += status.SetUploadBytes;
            client.Start();
        }

        private void OnPacketReceived(IInputPacket packet) {
            IPacketProcessor processor;
            lock(processorlock)
                processors.TryGetValue(packet.Type, out processor);

            if(processor == null) {
                Logger.Warning(this, $"No processor for packet '{packet.Type}'");
                return;
            }

            try {
                processor.ProcessPacket(packet);
            }
            catch(Exception ex) {
                Logger.Error(this, $"Error processing packet '{packet.Type}'", ex);
            }
        }

        /// <summary>
        /// called when module starts
        /// </summary>
        void IRunnableModule.Start() {
            context.GetModule<ClientModule>().ClientConnected += OnClientConnected;
        }

        /// <summary>
        /// called when module stops
        /// </summary>
        void IRunnableModule.Stop() {
            context.GetModule<ClientModule>().ClientConnected -= OnClientConnected;
        }
    }
}
