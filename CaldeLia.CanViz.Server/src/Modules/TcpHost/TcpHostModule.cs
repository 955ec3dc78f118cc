using System;
using System.Net;
using System.Net.Sockets;
using CaldeLia.CanViz.Data.Packets;
using CaldeLia.Modules;

namespace CaldeLia.CanViz.Server.Modules.TcpHost {

    /// <summary>
    /// Module providing incoming tcp connections
    /// </summary>
    [Dependency("StatusModule")]
    public class TcpHostModule : IRunnableModule {
        public event Action<PacketClient> ClientConnected;

        private readonly ModuleManager<ModuleInformation> context;
        private readonly TcpListener listener = new TcpListener(IPAddress.Any, 34155);

        public TcpHostModule(ModuleManager<ModuleInformation> context) {
            this.context = context;
        }

        public void Start() {
            listener.Start();
            listener.BeginAcceptTcpClient(OnTCPClient, null);
        }

        public void Stop() {
            listener.Stop();
        }

        void OnTCPClient(IAsyncResult ar) {
            TcpClient client;
            try {
                client = listener.EndAcceptTcpClient(ar);
            }
            catch(ObjectDisposedException) {
                // listener was stopped
                return;
            }
            listener.BeginAcceptTcpClient(OnTCPClient, null);
            ClientConnected?.Invoke(new PacketClient(client));
        }
    }
}
