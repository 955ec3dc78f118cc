using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CaldeLia.CanViz.Data.Packets;
using CaldeLia.CanViz.Data.Packets.Commands;
using CaldeLia.CanViz.Data.Packets.Detection;
using CaldeLia.CanViz.Data.Packets.Mouse;
using CaldeLia.CanViz.Data.Packets.Screen;
using CaldeLia.CanViz.Data.Packets.Touch;
using CaldeLia.CanViz.Server;
using CaldeLia.CanViz.Server.Modules;
using CaldeLia.CanViz.Server.Modules.Screen;
using CaldeLia.CanViz.Server.Profiles;
using Newtonsoft.Json;
using Xunit;

namespace CaldeLia.CanViz.Tests {

    [Collection("server")]
    public class ServerTests {
        private readonly ServerFixture server;
        /// <summary>
        /// The tests expect the server to capture this primary screen as display 0.
        /// </summary>
        private readonly Rectangle bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;

        public ServerTests(ServerFixture server) {
            this.server = server;
        }

        /// <summary>
        /// The 20 by 20 square at (10,10) lies inside chunk (0,0), which SingleChunk expects to be
        /// the only changed chunk.
        /// </summary>
        private static void Draw(Color color) {
            using(Graphics graphics = Graphics.FromHwnd(IntPtr.Zero)) {
                graphics.FillRectangle(new SolidBrush(color), 10, 10, 20, 20);
                graphics.Flush();
            }
        }

        private static ScreenChunksPacket SingleChunk(ScreenChunksPacket packet) {
            Assert.NotNull(packet);
            ScreenChunk chunk = Assert.Single(packet.Chunks);
            Assert.Equal((0, 0), (chunk.X, chunk.Y));
            return packet;
        }

        private void AssertWholeScreen(Device device) {
            HashSet<(int, int)> covered = new HashSet<(int, int)>();
            // Chunks are 128 pixels square, rounded up. A 1366 by 768 screen gives 11 columns and
            // 6 rows, with the last column 86 pixels wide.
            int columns = (bounds.Width + 127) / 128, rows = (bounds.Height + 127) / 128;
            while(covered.Count < columns * rows) {
                ScreenChunksPacket packet = device.Next<ScreenChunksPacket>();
                Assert.NotNull(packet);
                foreach(ScreenChunk chunk in packet.Chunks) {
                    using(Image image = Image.FromStream(new MemoryStream(chunk.Data)))
                        Assert.Equal(Math.Min(128, bounds.Width - chunk.X * 128), image.Width);
                    covered.Add((chunk.X, chunk.Y));
                }
                // Each packet is acknowledged, otherwise flow control stops updates before all
                // chunks arrive.
                device.Send(new ScreenUpdateProcessedPacket { ID = packet.UpdateID });
            }
            Assert.True(covered.All(c => c.Item1 < columns && c.Item2 < rows));
        }

        [Fact]
        public void ScreenStreamsChangedChunksWithFlowControl() {
            using(Device device = new Device()) {
                ScreenDimensionsPacket dimensions = device.Next<ScreenDimensionsPacket>();
                Assert.Equal((bounds.Width, bounds.Height, 128, 1, 0), (dimensions.Width, dimensions.Height, dimensions.ChunkSize, dimensions.AvailableDisplays, dimensions.CapturedDisplay));
                AssertWholeScreen(device);

                Thread.Sleep(300);

                // changes are sent until three frames wait for their acknowledgement
                for(int frame = 1; frame <= 3; ++frame) {
                    Draw(Color.FromArgb(frame * 60, 0, 0));
                    Assert.Equal(frame, SingleChunk(device.Next<ScreenChunksPacket>()).UpdateID);
                }
                Draw(Color.Yellow);
                // The yellow change is held back while three updates are unacknowledged, so
                // nothing arrives within one second.
                Assert.Null(device.Next<ScreenChunksPacket>(1000));
                device.Send(new ScreenUpdateProcessedPacket { ID = 3 });
                // Acknowledging ID 3 releases the held change, and that update carries ID 1 again.
                Assert.Equal(1, SingleChunk(device.Next<ScreenChunksPacket>()).UpdateID);

                ScreenUpdateModule screen = server.Context.GetModule<ScreenUpdateModule>();
                OutputInformation output = screen.Output;
                device.Send(new ChangeDisplayPacket { Display = 1 });
                // With one display, index 1 is rejected and logged, and the output stays the same
                // object.
                Assert.True(server.Logged("Display 1 does not exist"));
                Assert.Same(output, screen.Output);
                device.Send(new ChangeDisplayPacket { Display = 0 });
                // Choosing display 0 resends the dimensions, creates a new output and sends the
                // whole screen again.
                Assert.Equal(0, device.Next<ScreenDimensionsPacket>()?.CapturedDisplay);
                Assert.NotSame(output, screen.Output);
                AssertWholeScreen(device);
            }
        }

        /// <summary>
        /// Coordinates are scaled to 0..65535 across the screen with integer division. On a screen
        /// 1920 pixels wide, x = 100 gives 6553500 / 1920 = 3413.
        /// </summary>
        private string Move(int x, int y) => $"mouse_event flags=0x8001 dx={x * 65535 / bounds.Width} dy={y * 65535 / bounds.Height} data=0";

        [Fact]
        public void MousePacketsBecomeMouseEvents() {
            using(Device device = new Device()) {
                Assert.NotNull(device.Next<ScreenDimensionsPacket>());
                int mark = server.User32Mark();
                device.Send(new MouseMovePacket { X = 100, Y = 50 }, new MouseDownPacket { Button = 1, X = 200, Y = 100 }, new MouseReleasePacket { Button = 2 },
                    new MouseClickPacket { Button = 0, X = 5, Y = 6 }, new MouseDownPacket { Button = 7, X = 1, Y = 1 }, new MouseWheelPacket { Amount = -1.5f });

                // Down and click first move to their position, while the release carries none.
                // Button 7 gives no line, only a log entry. The wheel amount -1.5 becomes -1.5 ×
                // 120 = -180.
                Assert.Equal(new[] {
                    Move(100, 50),
                    Move(200, 100), "mouse_event flags=0x8 dx=0 dy=0 data=0",
                    "mouse_event flags=0x40 dx=0 dy=0 data=0",
                    Move(5, 6), "mouse_event flags=0x2 dx=0 dy=0 data=0", "mouse_event flags=0x4 dx=0 dy=0 data=0",
                    "mouse_event flags=0x800 dx=0 dy=0 data=-180"
                }, server.User32Lines(mark, 8));
                Assert.True(server.Logged("Unknown mouse button 7"));
            }
        }

        [Fact]
        public void CommandPacketPressesKeys() {
            using(Device device = new Device()) {
                int mark = server.User32Mark();
                device.Send(new CommandPacket("keyboard.keypress(LControl+VK_Z)\nkeyboard.keypress(LCONTROL+LSHIFT+NOPE)\nKeyboard.KeyPress(f1)"));

                // Keys go down in order and come up in reverse. The line with the unknown key NOPE
                // presses nothing and is logged. The last line shows that module key, method and
                // key names match regardless of case.
                Assert.Equal(new[] {
                    "keybd_event vk=0xa2 flags=0x0", "keybd_event vk=0x5a flags=0x0", "keybd_event vk=0x5a flags=0x2", "keybd_event vk=0xa2 flags=0x2",
                    "keybd_event vk=0x70 flags=0x0", "keybd_event vk=0x70 flags=0x2"
                }, server.User32Lines(mark, 6));
                Assert.True(server.Logged("Error executing 'keyboard.keypress(LCONTROL+LSHIFT+NOPE)'"));
            }
        }

        [Fact]
        public void TouchPacketsBecomeTouchInput() {
            using(Device device = new Device()) {
                Assert.NotNull(device.Next<ScreenDimensionsPacket>());
                int mark = server.User32Mark();
                device.Send(new TouchPressPacket { TouchID = 1, X = 10, Y = 20, Pressure = 0.5f }, new TouchMovePacket { TouchID = 1, X = 15, Y = 25, Pressure = 0.25f },
                    new TouchReleasePacket { TouchID = 1, X = 15, Y = 25 },
                    new TouchEventPacket {
                        Events = new[] {
                            new TouchEvent { TouchID = 2, Type = TouchEventType.Press, X = 30, Y = 40, Pressure = 1 }, new TouchEvent(),
                            new TouchEvent { TouchID = 3, Type = TouchEventType.Move, X = 50, Y = 60, Pressure = 0.75f },
                            new TouchEvent { TouchID = 4, Type = TouchEventType.Release, X = 70, Y = 80 }
                        }
                    });

                // Pressure is scaled by 1024, so 0.5 gives 512 and 0.75 gives 768, and a release
                // carries pressure 0. The all-default event in the packet is left out, so four
                // events give count=3.
                Assert.Equal(new[] {
                    "InjectTouchInput count=1 [id=1 flags=0x10006 x=10 y=20 pressure=512]",
                    "InjectTouchInput count=1 [id=1 flags=0x20006 x=15 y=25 pressure=256]",
                    "InjectTouchInput count=1 [id=1 flags=0x40000 x=15 y=25 pressure=0]",
                    "InjectTouchInput count=3 [id=2 flags=0x10006 x=30 y=40 pressure=1024] [id=3 flags=0x20006 x=50 y=60 pressure=768] [id=4 flags=0x40000 x=70 y=80 pressure=0]"
                }, server.User32Lines(mark, 4));
                // Searched in the whole file, not only after the mark.
                Assert.Contains("InitializeTouchInjection max=10 mode=1", File.ReadAllLines(server.User32Log));
            }
        }

        private ApplicationCommandSet Foreground(Device device, Process process) {
            // Writing a process id here is followed by a new command set for the device.
            File.WriteAllText(server.Foreground, process.Id.ToString());
            return device.Next<ApplicationCommandSet>();
        }

        [Fact]
        public void ForegroundApplicationGetsItsCommandSet() {
            string aseprite = Path.Combine(server.Directory, "Aseprite");
            // A copy of sleep under this name gives a process that gets 16 commands without any
            // profile file.
            File.Copy("/bin/sleep", aseprite, true);
            Process[] processes = { Process.Start("sleep", "30"), Process.Start(aseprite, "30"), Process.Start("tail", "-f /dev/null") };
            try {
                using(Device device = new Device()) {
                    // The first command set arrives on connect and is taken, so the next one
                    // answers the first write.
                    Assert.NotNull(device.Next<ApplicationCommandSet>());

                    ApplicationCommandSet profile = Foreground(device, processes[0]);
                    Assert.Equal(InputType.Touch, profile.Input);
                    Assert.Equal("{\"Gesture\":1,\"Action\":0,\"Command\":\"keyboard.keypress(LCONTROL+DOWN)\"}", JsonConvert.SerializeObject(Assert.Single(profile.Gestures)));
                    ApplicationCommand save = Assert.Single(profile.Commands);
                    Assert.Equal(("Save", "keyboard.keypress(F2)"), (save.Name, save.Command));
                    Assert.Equal(File.ReadAllBytes(Path.Combine(server.Directory, "Profiles", "save.png")), save.Image);

                    ApplicationCommandSet provider = Foreground(device, processes[1]);
                    Assert.Equal(16, provider.Commands.Length);
                    Assert.Equal(new[] { "Back", "Erase", "Clear" }, provider.Commands.Where(c => c.Image != null).Select(c => c.Name));
                    Assert.All(provider.Commands.Where(c => c.Image != null), c => Image.FromStream(new MemoryStream(c.Image)).Dispose());

                    // A process with no matching profile still gets a set, with no commands.
                    Assert.Empty(Foreground(device, processes[2]).Commands);
                }
            }
            finally {
                // Removing the file and killing the processes keeps later tests from seeing this
                // foreground.
                File.Delete(server.Foreground);
                foreach(Process process in processes)
                    process.Kill();
            }
        }

        [Fact]
        public void DiscoveryRequestIsAnswered() {
            using(UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0))) {
                udp.Client.ReceiveTimeout = 5000;
                IPEndPoint target = new IPEndPoint(IPAddress.Loopback, 34155);
                // The three bytes are no valid request. They are logged, not answered, so the one
                // reply below belongs to the JSON request.
                udp.Send(new byte[] { 1, 2, 3 }, 3, target);
                byte[] request = Encoding.UTF8.GetBytes("{ \"ClientName\": \"tablet\", \"ClientVersion\": \"2.1\" }");
                udp.Send(request, request.Length, target);

                IPEndPoint sender = null;
                // Version needs VersionConverter because it arrives as a string.
                ServerInformationPacket information = JsonConvert.DeserializeObject<ServerInformationPacket>(Encoding.UTF8.GetString(udp.Receive(ref sender)), new Newtonsoft.Json.Converters.VersionConverter());
                Assert.Equal((Dns.GetHostName(), 34155, Environment.MachineName, typeof(CanVizService).Assembly.GetName().Version, 1),
                    (information.HostName, information.Port, information.ServerName, information.Version, information.DisplayCount));
                Assert.True(server.Logged("Invalid discovery request"));
                // A second receive must time out, proving the invalid request got no reply.
                udp.Client.ReceiveTimeout = 500;
                Assert.Throws<SocketException>(() => udp.Receive(ref sender));
            }
        }

        [Fact]
        public void StatusReportsTransferAndFrames() {
            StatusModule status = server.Context.GetModule<StatusModule>();
            ConcurrentQueue<string> reports = new ConcurrentQueue<string>();
            // Every handler is removed in finally, so none outlives this test on the shared
            // module.
            Action<string> download = r => reports.Enqueue("down " + r), upload = r => reports.Enqueue("up " + r), frames = reports.Enqueue;
            status.DownloadRateChanged += download;
            status.UploadRateChanged += upload;
            status.FramesChanged += frames;
            try {
                using(Device device = new Device()) {
                    // Receiving one chunk packet and acknowledging it causes traffic both ways and
                    // at least one frame.
                    ScreenChunksPacket packet = device.Next<ScreenChunksPacket>();
                    device.Send(new ScreenUpdateProcessedPacket { ID = packet.UpdateID });
                    // Waits up to 5 seconds for non-zero reports. On failure the message lists
                    // every report seen.
                    Assert.True(SpinWait.SpinUntil(() => reports.Any(r => r.StartsWith("down ") && r != "down 0 B") && reports.Any(r => r.StartsWith("up ") && r != "up 0 B")
                        && reports.Any(r => r.EndsWith(" FPS") && r != "0 FPS"), 5000), string.Join(", ", reports));
                }
            }
            finally {
                status.DownloadRateChanged -= download;
                status.UploadRateChanged -= upload;
                status.FramesChanged -= frames;
            }
        }

        [Fact]
        public void ServiceStartsWithLogProfilesAndPlugins() {
            // Sorted because the load order of profile files is not fixed. broken.json adds no
            // profile.
            Assert.Equal(new[] { "Other", "Sleeper" }, server.Context.GetModule<ProfileModule>().Profiles.Select(p => p.Name).OrderBy(n => n));
            Assert.True(server.Logged("Unable to load profile"));
            Assert.True(server.Logged("plug-in started"));

            string logs = Path.Combine(server.Directory, "Logs");
            // The file line has FileLogger's form: level, sender type name, message, then details,
            // which here name the broken file.
            Assert.Contains(File.ReadAllLines(Path.Combine(logs, "CanViz.log")), l => l.Contains("Error ProfileModule: Unable to load profile") && l.Contains("broken.json"));
            // Deleted by the log cleaner when the service starts.
            Assert.False(File.Exists(Path.Combine(logs, "old.log")));
        }
    }
}
