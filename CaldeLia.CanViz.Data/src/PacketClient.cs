using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace CaldeLia.CanViz.Data.Packets {

	/// <summary>
	/// client for packet processing
	/// </summary>
	public class PacketClient {
		readonly TcpClient client;
		readonly object sendlock = new object();
		readonly AutoResetEvent sendwait = new AutoResetEvent(true);
		readonly Queue<IInputPacket> sendqueue = new Queue<IInputPacket>();
		int disconnected;

		/// <summary>
		/// creates a new client
		/// </summary>
		/// <param name="client">base client</param>
		public PacketClient(TcpClient client) {
			this.client = client;
			client.NoDelay = true;
		}

		/// <summary>
		/// is called when bytes are sent
		/// </summary>
		public event Action<int> BytesSent;

		/// <summary>
		/// is called when bytes are received
		/// </summary>
		public event Action<int> BytesReceived;

		/// <summary>
		/// starts the client
		/// </summary>
		public void Start() {
			new Thread(Read) { IsBackground = true }.Start();
			new Thread(Write) { IsBackground = true }.Start();
		}

		/// <summary>
		/// stops the client
		/// </summary>
		public void Stop() {
			Disconnect();
		}

		/// <summary>
		/// is called when a packet is received
		/// </summary>
		public event Action<IInputPacket> PacketReceived;

		/// <summary>
		/// is called when a packet is sent
		/// </summary>
		public event Action<IInputPacket> PacketSent;

		/// <summary>
		/// is called when the client disconnects
		/// </summary>
		public event Action<PacketClient> Disconnected;

		void OnBytesSent(int bytes) {
			BytesSent?.Invoke(bytes);
		}

		void OnBytesReceived(int bytes) {
			BytesReceived?.Invoke(bytes);
		}

		/// <summary>
		/// sends a packet
		/// </summary>
		/// <param name="packet">packet to send</param>
		public void SendPacket(IInputPacket packet) {
			lock(sendlock) {
				sendqueue.Enqueue(packet);
				if(sendqueue.Count == 1)
					sendwait.Set();
			}
		}

		static byte[] Serialize(IInputPacket packet) {
			using(MemoryStream stream = new MemoryStream()) {
				PacketManager.WritePacket(new BinaryWriter(stream), packet);
				return stream.ToArray();
			}
		}

		void Disconnect() {
			if(Interlocked.Exchange(ref disconnected, 1) == 1)
				return;

			try {
				client.Close();
			}
			catch(Exception) { }

			sendwait.Set();
			Disconnected?.Invoke(this);
		}

		void Read() {
            try
            {
                using(BinaryReader reader = new BinaryReader(client.GetStream())) {
                    while(client.Connected) {
                        try {
                            IInputPacket packet = PacketManager.ReadPacket(reader);
                            OnBytesReceived(Serialize(packet).Length);
                            PacketReceived?.Invoke(packet);
                        }
                        catch(Exception e) {
                            Logger.Error(this, "Error processing data", e);
                            Disconnect();
                        }
                    }
                }
            }
            catch(Exception e) {
                Logger.Error(this, "Error opening client for reading", e);
                Disconnect();
            }
        }

		void Write() {
			try {
				using(BinaryWriter writer = new BinaryWriter(client.GetStream())) {
					while(client.Connected) {
						IInputPacket packet = null;
						lock(sendlock) {
							if(sendqueue.Count > 0)
								packet = sendqueue.Dequeue();
						}

						if(packet != null) {
							try {
								byte[] data = Serialize(packet);
								writer.Write(data);
								OnBytesSent(data.Length);
								PacketSent?.Invoke(packet);
							}
							catch(Exception) {
								Disconnect();
							}
						}
						else
							sendwait.WaitOne();
					}
				}
			}
			catch(Exception e) {
				Logger.Error(this, "Error opening client for writing", e);
				Disconnect();
			}
		}

		/// <summary>Returns a string that represents the current object.</summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString() {
			Socket socket = client.Client;
			if(socket != null && socket.Connected)
				return $"{socket.RemoteEndPoint}";

			return "???";
		}
	}
}
