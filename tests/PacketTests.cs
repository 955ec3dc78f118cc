using System.Collections.Generic;
using System.IO;
using System.Linq;
using CaldeLia.CanViz.Data;
using CaldeLia.CanViz.Data.Packets;
using CaldeLia.CanViz.Data.Packets.Commands;
using CaldeLia.CanViz.Data.Packets.Mouse;
using CaldeLia.CanViz.Data.Packets.Screen;
using CaldeLia.CanViz.Data.Packets.Touch;
using Newtonsoft.Json;
using Xunit;

namespace CaldeLia.CanViz.Tests {

    public class PacketTests {

        public static IEnumerable<object[]> Packets() {
            // Values sit at the edges of their ranges: a Y above 32767, a negative wheel amount
            // and coordinate, and a chunk above 65535 bytes. There is also a command with a
            // newline and non-ASCII letters, empty strings, a null image and an all-default touch
            // event.
            IInputPacket[] packets = {
                new MouseDownPacket { Button = 1, X = 300, Y = 65000 },
                new MouseReleasePacket { Button = 2 },
                new MouseClickPacket { Button = 0, X = 7, Y = 8 },
                new MouseMovePacket { X = 1920, Y = 1080 },
                new MouseWheelPacket { Amount = -2.5f },
                new ScreenUpdatePacket { Data = new byte[] { 1, 2, 3 } },
                new ScreenChunksPacket { UpdateID = 4, Chunks = new[] { new ScreenChunk { X = 1, Y = 2, Data = new byte[] { 9, 8 } }, new ScreenChunk { X = 3, Y = 0, Data = new byte[70000] } } },
                new CommandPacket("keyboard.keypress(LControl+VK_Z)\nkeyboard.keypress(F1) äö"),
                new RegionUpdatePacket { X = -5, Y = 6, Data = new byte[] { 4 } },
                new ScreenDimensionsPacket { Name = "Display 1", Width = 1280, Height = 1024, ChunkSize = 128, AvailableDisplays = 2, CapturedDisplay = 1 },
                new ChangeDisplayPacket { Display = 3 },
                new ApplicationCommandSet {
                    Input = InputType.Touch,
                    Commands = new[] { new ApplicationCommand { Name = "Save", Command = "keyboard.keypress(F2)", Image = new byte[] { 5, 6 } }, new ApplicationCommand { Name = "", Command = "" } },
                    Gestures = new[] { new GestureCommand { Gesture = GestureType.MoveEnd, Action = GestureAction.MousePosition, Command = "x" } }
                },
                new ScreenUpdateProcessedPacket { ID = 12 },
                new TouchPressPacket { TouchID = 3, X = 10, Y = 20, Pressure = 0.5f },
                new TouchReleasePacket { TouchID = 4, X = 30, Y = 40 },
                new TouchMovePacket { TouchID = 5, X = 50, Y = 60, Pressure = 0.25f },
                new TouchEventPacket { Events = new[] { new TouchEvent { TouchID = 1, Type = TouchEventType.Move, X = 1, Y = 2, Pressure = 1 }, new TouchEvent() } }
            };
            return packets.Select(p => new object[] { p });
        }

        /// <summary>
        /// Comparing the JSON of both packets checks every public property, so the packets need no
        /// value equality.
        /// </summary>
        [Theory]
        [MemberData(nameof(Packets))]
        public void PacketRoundTrip(IInputPacket packet) {
            MemoryStream stream = new MemoryStream();
            PacketManager.WritePacket(new BinaryWriter(stream), packet);
            // The first byte written is the packet type.
            Assert.Equal((byte)packet.Type, stream.ToArray()[0]);

            stream.Position = 0;
            IInputPacket read = PacketManager.ReadPacket(new BinaryReader(stream));
            // Reading must consume exactly what was written, or the next packet in a stream would
            // start at the wrong byte.
            Assert.Equal(stream.Length, stream.Position);
            Assert.IsType(packet.GetType(), read);
            Assert.Equal(JsonConvert.SerializeObject(packet), JsonConvert.SerializeObject(read));
        }

        [Fact]
        public void CompressorRestoresRunsAndSinglePixels() {
            // 300 equal pixels, then three pixels that each differ from their neighbour. The last
            // has the run's value but does not touch the run, and one has a zero top byte.
            int[] pixels = Enumerable.Repeat(unchecked((int)0xFF102030), 300).Concat(new[] { unchecked((int)0xFFFE0102), 0x00804020, unchecked((int)0xFF102030) }).ToArray();
            RLECompressor compressor = new RLECompressor();
            byte[] compressed = compressor.Compress(pixels).ToArray();

            // runs of 127, 127 and 46, then three single pixels
            Assert.Equal(3 * 4 + 3 * 3, compressed.Length);
            // Output holds three bytes per pixel, taken at shifts 16, 8 and 0. The top byte is
            // dropped, so the pixel with a zero top byte still gives its three bytes.
            byte[] expected = pixels.SelectMany(p => new[] { (byte)(p >> 16), (byte)(p >> 8), (byte)p }).ToArray();
            Assert.Equal(expected, compressor.Decompress(compressed).ToArray());
        }
    }
}
