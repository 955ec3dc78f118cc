using System;
using System.Collections.Generic;
using CaldeLia.CanViz.Data.Packets;
using CaldeLia.Core.Logs;
using CaldeLia.Modules;

namespace CaldeLia.CanViz.Server.Modules.TcpHost {

    /// <summary>
    /// module managing connection protocol
    /// </summary>
    [Dependency("TcpHostModule")]
    public class ClientModule : IRunnableModule {
        public event Action<PacketClient> ClientConnected;
        private readonly ModuleManager<ModuleInformation> context;
        private readonly object devicelock = new object();
        private readonly List<PacketClient> devicelist = new List<PacketClient>();

        public ClientModule(ModuleManager<ModuleInformation> context) {
            this.context = context;
        }

        /// <summary>
        /// The lock stays held until enumeration finishes or the enumerator is disposed, so a
        /// Broadcast blocks connects and disconnects while it sends. Removing a client inside this
        /// loop throws InvalidOperationException.
        /// </summary>
        public IEnumerable<PacketClient> Clients {
            get {
                lock(devicelock) {
                    foreach(PacketClient client in devicelist)
                        yield return client;
                }
            }
        }

        /// <summary>
        /// This is read without the lock, so the count can change right after it is read.
        /// </summary>
        public int ClientCount => devicelist.Count;

        public void Broadcast(IInputPacket packet) {
            foreach(PacketClient client in Clients)
                client.SendPacket(packet);
        }

        /// <summary>
        /// called when module starts
        /// </summary>
        void IRunnableModule.Start() {
            context.GetModule<TcpHostModule>().ClientConnected += OnDeviceConnected;
        }

        /// <summary>
        /// called when module stops
        /// </summary>
        void IRunnableModule.Stop() {
            context.GetModule<TcpHostModule>().ClientConnected -= OnDeviceConnected;
        }

        private void OnDeviceDisconnected(PacketClient device) {
            Logger.Info(this, $"{device} disconnected.");
            // Detaching here means a disconnected device keeps no reference to this module.
            device.Disconnected -= OnDeviceDisconnected;
            lock(devicelock)
                devicelist.Remove(device);
        }

        private void OnDeviceConnected(PacketClient device) {
            Logger.Info(this, $"{device} connected.");
            device.Disconnected += OnDeviceDisconnected;
            lock(devicelock)
                devicelist.Add(device);
            // This is raised after the lock is released, so handlers never run while other threads
            // wait on the list.
            ClientConnected?.Invoke(device);
        }
    }
}
