using System;
using System.Linq;
using System.Runtime.InteropServices;
using CaldeLia.CanViz.Data.Packets;
using CaldeLia.CanViz.Data.Packets.Touch;
using CaldeLia.CanViz.Server.Modules.Packets;
using CaldeLia.CanViz.Server.Modules.Screen;
using CaldeLia.Modules;

namespace CaldeLia.CanViz.Server.Modules {

    /// <summary>
    /// module turning touch packets into touch input
    /// </summary>
    [Dependency("ScreenUpdateModule")]
    public class TouchModule : IRunnableModule, IPacketProcessor {
        private const uint pointertouch = 2;
        private const uint touchmaskpressure = 0x4;
        private const uint pressflags = 0x10006;
        private const uint dragflags = 0x20006;
        private const uint releaseflags = 0x40000;
        private static readonly PacketType[] packettypes = { PacketType.TouchPress, PacketType.TouchDrag, PacketType.TouchRelease, PacketType.TouchEvent };
        private readonly ModuleManager<ModuleInformation> context;

        public TouchModule(ModuleManager<ModuleInformation> context) {
            this.context = context;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct PointerInfo {
            public uint PointerType;
            public uint PointerId;
            public uint FrameId;
            public uint PointerFlags;
            public IntPtr SourceDevice;
            public IntPtr WindowTarget;
            public int PixelX;
            public int PixelY;
            public long HimetricLocation;
            public long PixelLocationRaw;
            public long HimetricLocationRaw;
            public uint Time;
            public uint HistoryCount;
            public int InputData;
            public uint KeyStates;
            public ulong PerformanceCount;
            public int ButtonChangeType;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct PointerTouchInfo {
            public PointerInfo Pointer;
            public uint TouchFlags;
            public uint TouchMask;
            public long ContactLeftTop;
            public long ContactRightBottom;
            public long ContactRawLeftTop;
            public long ContactRawRightBottom;
            public uint Orientation;
            public uint Pressure;
        }

        [DllImport("user32.dll")]
        private static extern bool InitializeTouchInjection(uint maxcount, uint mode);

        [DllImport("user32.dll")]
        private static extern bool InjectTouchInput(uint count, PointerTouchInfo[] contacts);

        private PointerTouchInfo CreateContact(byte id, uint flags, ushort x, ushort y, float pressure) {
            OutputInformation output = context.GetModule<ScreenUpdateModule>().Output;
            return new PointerTouchInfo {
                Pointer = new PointerInfo {
                    PointerType = pointertouch,
                    PointerId = id,
                    PointerFlags = flags,
                    PixelX = (int)(output.OffsetX + x * output.ScaleX),
                    PixelY = (int)(output.OffsetY + y * output.ScaleY)
                },
                TouchMask = touchmaskpressure,
                Pressure = (uint)(pressure * 1024)
            };
        }

        private PointerTouchInfo CreateContact(TouchEvent touch) {
            uint flags = touch.Type == TouchEventType.Press ? pressflags : touch.Type == TouchEventType.Move ? dragflags : releaseflags;
            return CreateContact(touch.TouchID, flags, touch.X, touch.Y, touch.Pressure);
        }

        void IPacketProcessor.ProcessPacket(IInputPacket packet) {
            PointerTouchInfo[] contacts;
            switch(packet) {
                case TouchPressPacket press:
                    contacts = new[] { CreateContact(press.TouchID, pressflags, press.X, press.Y, press.Pressure) };
                    break;
                case TouchMovePacket drag:
                    contacts = new[] { CreateContact(drag.TouchID, dragflags, drag.X, drag.Y, drag.Pressure) };
                    break;
                case TouchReleasePacket release:
                    contacts = new[] { CreateContact(release.TouchID, releaseflags, release.X, release.Y, 0) };
                    break;
                case TouchEventPacket touches:
                    contacts = touches.Events.Where(e => e.Type != TouchEventType.None).Select(CreateContact).ToArray();
                    break;
                default:
                    return;
            }
            if(contacts.Length > 0)
                InjectTouchInput((uint)contacts.Length, contacts);
        }

        /// <summary>
        /// called when module starts
        /// </summary>
        void IRunnableModule.Start() {
            InitializeTouchInjection(10, 1);
            PacketModule packets = context.GetModule<PacketModule>();
            foreach(PacketType type in packettypes)
                packets.RegisterProcessor(type, this);
        }

        /// <summary>
        /// called when module stops
        /// </summary>
        void IRunnableModule.Stop() {
            PacketModule packets = context.GetModule<PacketModule>();
            foreach(PacketType type in packettypes)
                packets.UnregisterProcessor(type);
        }
    }
}
