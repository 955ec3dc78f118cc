using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using CaldeLia.CanViz.Data.Packets.Detection;
using CaldeLia.Core.Logs;
using CaldeLia.Japi.Json;
using CaldeLia.Modules;

namespace CaldeLia.CanViz.Server.Modules.Detection {

    /// <summary>
    /// module answering discovery requests of devices over udp
    /// </summary>
    public class HostDetectionModule : IRunnableModule {
        private const int port = 34155;
        private UdpClient udpclient;

        private void OnReceived(IAsyncResult result) {
            IPEndPoint sender = null;
            byte[] data;
            try {
                data = udpclient.EndReceive(result, ref sender);
            }
            catch(ObjectDisposedException) {
                return;
            }
            udpclient.BeginReceive(OnReceived, null);

            try {
                if(JSON.Read<ServerRequestPacket>(new MemoryStream(data), true) == null)
                    throw new InvalidDataException("Empty request");
            }
            catch(Exception ex) {
                Logger.Warning(this, $"Invalid discovery request from {sender}", ex.Message);
                return;
            }

            using(MemoryStream response = new MemoryStream()) {
                JSON.Write(response, new ServerInformationPacket {
                    HostName = Dns.GetHostName(),
                    Port = port,
                    ServerName = Environment.MachineName,
                    Version = typeof(HostDetectionModule).Assembly.GetName().Version,
                    DisplayCount = System.Windows.Forms.Screen.AllScreens.Length
                }, false);
                udpclient.Send(response.ToArray(), (int)response.Length, sender);
            }
        }

        /// <summary>
        /// called when module starts
        /// </summary>
        void IRunnableModule.Start() {
            udpclient = new UdpClient(port);
            udpclient.BeginReceive(OnReceived, null);
        }

        /// <summary>
        /// called when module stops
        /// </summary>
        void IRunnableModule.Stop() {
            udpclient.Close();
        }
    }
}
