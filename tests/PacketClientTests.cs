using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CaldeLia.CanViz.Data;
using CaldeLia.CanViz.Data.Packets;
using Xunit;

namespace CaldeLia.CanViz.Tests {

    public class PacketClientTests {

        /// <summary>
        /// Binds to port 0 so the system picks a free port. The listener is stopped after the one
        /// accept because each test needs only this pair.
        /// </summary>
        static (TcpClient, TcpClient) Connect() {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            TcpClient client = new TcpClient();
            client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            TcpClient server = listener.AcceptTcpClient();
            listener.Stop();
            return (client, server);
        }

        [Fact]
        public void PacketTravelsBetweenClientsAndCloseDisconnects() {
            (TcpClient first, TcpClient second) = Connect();
            PacketClient sender = new PacketClient(first);
            PacketClient receiver = new PacketClient(second);
            BlockingCollection<IInputPacket> received = new BlockingCollection<IInputPacket>();
            ManualResetEvent sent = new ManualResetEvent(false);
            ManualResetEvent disconnected = new ManualResetEvent(false);
            int bytessent = 0, bytesreceived = 0;
            // Handlers are attached before Start so nothing from the first send is missed.
            receiver.PacketReceived += received.Add;
            receiver.BytesReceived += b => Interlocked.Add(ref bytesreceived, b);
            receiver.Disconnected += c => disconnected.Set();
            sender.PacketSent += p => sent.Set();
            sender.BytesSent += b => Interlocked.Add(ref bytessent, b);
            sender.Start();
            receiver.Start();

            sender.SendPacket(new CommandPacket("keyboard.keypress(F1)"));
            Assert.True(received.TryTake(out IInputPacket packet, 5000));
            Assert.Equal("keyboard.keypress(F1)", ((CommandPacket)packet).Command);
            Assert.True(sent.WaitOne(5000));
            // type, spare byte, length and 21 characters
            Assert.Equal(2 + 4 + 21, bytessent);
            // Both sides count the same bytes, header included.
            Assert.Equal(bytessent, bytesreceived);

            sender.Stop();
            // Stopping one end is enough for the other end to report Disconnected.
            Assert.True(disconnected.WaitOne(5000));

            // a client closed before it ever ran has no socket left to name
            PacketClient idle = new PacketClient(new TcpClient());
            idle.Stop();
            Assert.Equal("???", idle.ToString());
        }

        [Fact]
        public void MalformedStreamDisconnectsAndLogsError() {
            (TcpClient first, TcpClient second) = Connect();
            PacketClient receiver = new PacketClient(second);
            ManualResetEvent disconnected = new ManualResetEvent(false);
            Exception logged = null;
            // Only the first logged error is kept, so an error raised later while the connection
            // closes cannot replace it.
            LoggerAccess.SetErrorLogger((sender, message, error) => logged = logged ?? error);
            receiver.Disconnected += c => disconnected.Set();
            receiver.Start();

            // screen update packet with a negative block length
            first.GetStream().Write(new byte[] { (byte)PacketType.ScreenUpdate, 0, 0xFF, 0xFF, 0xFF, 0xFF }, 0, 6);
            Assert.True(disconnected.WaitOne(5000));
            Assert.IsType<InvalidDataException>(logged);
            // Resets the error logger so later tests do not write into this test's variable.
            LoggerAccess.SetErrorLogger((sender, message, error) => { });
            first.Close();
        }
    }
}
