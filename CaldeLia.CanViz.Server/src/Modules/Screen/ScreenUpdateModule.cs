using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using CaldeLia.CanViz.Data.Packets;
using CaldeLia.CanViz.Data.Packets.Screen;
using CaldeLia.CanViz.Server.Modules.Packets;
using CaldeLia.CanViz.Server.Modules.TcpHost;
using CaldeLia.Core.Logs;
using CaldeLia.Modules;

namespace CaldeLia.CanViz.Server.Modules.Screen {

    /// <summary>
    /// module streaming the captured display to the clients
    /// </summary>
    [Dependency("PacketModule")]
    public class ScreenUpdateModule : IRunnableModule, IPacketProcessor {
        private const int chunksize = 128;
        private readonly ModuleManager<ModuleInformation> context;
        private readonly object screenlock = new object();
        private readonly ManualResetEvent stopped = new ManualResetEvent(true);
        private ScreenInformation screeninformation;
        private Thread thread;

        public ScreenUpdateModule(ModuleManager<ModuleInformation> context) {
            this.context = context;
        }

        /// <summary>
        /// gets the output information of the captured display
        /// </summary>
        public OutputInformation Output { get; private set; }

        private void CaptureDisplay(int index) {
            Rectangle bounds = System.Windows.Forms.Screen.AllScreens[index].Bounds;
            Rectangle primary = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            lock(screenlock) {
                screeninformation = new ScreenInformation(bounds.Width, bounds.Height, chunksize, context.GetModule<StatusModule>());
                Output = new OutputInformation {
                    Index = index,
                    Width = bounds.Width,
                    Height = bounds.Height,
                    OffsetX = bounds.X,
                    OffsetY = bounds.Y,
                    ScaleX = 1,
                    ScaleY = 1,
                    PrimaryWidth = primary.Width,
                    PrimaryHeight = primary.Height
                };
            }
        }

        private ScreenDimensionsPacket CreateDimensions() {
            System.Windows.Forms.Screen[] screens = System.Windows.Forms.Screen.AllScreens;
            OutputInformation output = Output;
            return new ScreenDimensionsPacket {
                Name = screens[output.Index].DeviceName,
                Width = output.Width,
                Height = output.Height,
                ChunkSize = chunksize,
                AvailableDisplays = screens.Length,
                CapturedDisplay = output.Index
            };
        }

        private void OnClientConnected(PacketClient client) {
            client.SendPacket(CreateDimensions());
            screeninformation.Invalidate();
        }

        void IPacketProcessor.ProcessPacket(IInputPacket packet) {
            if(packet is ScreenUpdateProcessedPacket processed)
                screeninformation.SetProcessed(processed.ID);
            else if(packet is ChangeDisplayPacket change) {
                if(change.Display < 0 || change.Display >= System.Windows.Forms.Screen.AllScreens.Length) {
                    Logger.Warning(this, $"Display {change.Display} does not exist");
                    return;
                }
                CaptureDisplay(change.Display);
                context.GetModule<ClientModule>().Broadcast(CreateDimensions());
            }
        }

        private void UpdateScreen() {
            ClientModule clients = context.GetModule<ClientModule>();
            StatusModule status = context.GetModule<StatusModule>();
            OutputInformation output;
            ScreenInformation information;
            lock(screenlock) {
                output = Output;
                information = screeninformation;
            }

            Stopwatch stopwatch = Stopwatch.StartNew();
            using(Bitmap screen = new Bitmap(output.Width, output.Height, PixelFormat.Format32bppArgb)) {
                using(Graphics graphics = Graphics.FromImage(screen))
                    graphics.CopyFromScreen(output.OffsetX, output.OffsetY, 0, 0, screen.Size);
                status.UpdateGrab(stopwatch.Elapsed.Ticks);
                information.Update(screen);
            }

            ScreenChunk[] chunks = information.ChangedChunks.ToArray();
            if(chunks.Length == 0)
                return;
            clients.Broadcast(new ScreenChunksPacket { UpdateID = information.SentID, Chunks = chunks });
            status.IncreaseFrames();
        }

        private void Run() {
            ClientModule clients = context.GetModule<ClientModule>();
            while(!stopped.WaitOne(clients.ClientCount > 0 ? 20 : 100)) {
                if(clients.ClientCount == 0)
                    continue;
                try {
                    UpdateScreen();
                }
                catch(Exception ex) {
                    Logger.Error(this, "Error updating screen", ex);
                }
            }
        }

        /// <summary>
        /// called when module starts
        /// </summary>
        void IRunnableModule.Start() {
            CaptureDisplay(0);
            PacketModule packets = context.GetModule<PacketModule>();
            packets.RegisterProcessor(PacketType.UpdateProcessed, this);
            packets.RegisterProcessor(PacketType.ChangeDisplay, this);
            context.GetModule<ClientModule>().ClientConnected += OnClientConnected;
            stopped.Reset();
            thread = new Thread(Run) { IsBackground = true, Name = "ScreenUpdate" };
            thread.Start();
        }

        /// <summary>
        /// called when module stops
        /// </summary>
        void IRunnableModule.Stop() {
            stopped.Set();
            thread.Join();
            context.GetModule<ClientModule>().ClientConnected -= OnClientConnected;
            PacketModule packets = context.GetModule<PacketModule>();
            packets.UnregisterProcessor(PacketType.UpdateProcessed);
            packets.UnregisterProcessor(PacketType.ChangeDisplay);
        }
    }
}
