using System;
using System.Runtime.InteropServices;
using CaldeLia.CanViz.Data.Packets;
using CaldeLia.CanViz.Data.Packets.Mouse;
using CaldeLia.CanViz.Server.Modules.Packets;
using CaldeLia.CanViz.Server.Modules.Screen;
using CaldeLia.Core.Logs;
using CaldeLia.Modules;

namespace CaldeLia.CanViz.Server.Modules.Input.Mouse {

    /// <summary>
    /// module turning mouse packets into mouse input
    /// </summary>
    [Dependency("ScreenUpdateModule")]
    public class MouseModule : IRunnableModule, IPacketProcessor {
        private static readonly PacketType[] packettypes = { PacketType.MouseMove, PacketType.MouseDown, PacketType.MouseUp, PacketType.MouseClick, PacketType.MouseWheel };
        private readonly ModuleManager<ModuleInformation> context;

        public MouseModule(ModuleManager<ModuleInformation> context) {
            this.context = context;
        }

        [DllImport("user32.dll")]
        private static extern void mouse_event(MouseEventFlags flags, int dx, int dy, int data, UIntPtr extrainfo);

        private void Move(ushort x, ushort y) {
            OutputInformation output = context.GetModule<ScreenUpdateModule>().Output;
            int absolutex = (int)((output.OffsetX + x * output.ScaleX) * 65535 / output.PrimaryWidth);
            int absolutey = (int)((output.OffsetY + y * output.ScaleY) * 65535 / output.PrimaryHeight);
            mouse_event(MouseEventFlags.Move | MouseEventFlags.Absolute, absolutex, absolutey, 0, UIntPtr.Zero);
        }

        private MouseEventFlags? GetDownFlag(byte button) {
            switch(button) {
                case 0:
                    return MouseEventFlags.LeftDown;
                case 1:
                    return MouseEventFlags.RightDown;
                case 2:
                    return MouseEventFlags.MiddleDown;
                default:
                    Logger.Warning(this, $"Unknown mouse button {button}");
                    return null;
            }
        }

        void IPacketProcessor.ProcessPacket(IInputPacket packet) {
            switch(packet) {
                case MouseMovePacket move:
                    Move(move.X, move.Y);
                    break;
                case MouseDownPacket down when GetDownFlag(down.Button) is MouseEventFlags flag:
                    Move(down.X, down.Y);
                    mouse_event(flag, 0, 0, 0, UIntPtr.Zero);
                    break;
                case MouseReleasePacket release when GetDownFlag(release.Button) is MouseEventFlags flag:
                    // each up flag is the bit after its down flag
                    mouse_event((MouseEventFlags)((int)flag << 1), 0, 0, 0, UIntPtr.Zero);
                    break;
                case MouseClickPacket click when GetDownFlag(click.Button) is MouseEventFlags flag:
                    Move(click.X, click.Y);
                    mouse_event(flag, 0, 0, 0, UIntPtr.Zero);
                    mouse_event((MouseEventFlags)((int)flag << 1), 0, 0, 0, UIntPtr.Zero);
                    break;
                case MouseWheelPacket wheel:
                    mouse_event(MouseEventFlags.Wheel, 0, 0, (int)(wheel.Amount * 120), UIntPtr.Zero);
                    break;
            }
        }

        /// <summary>
        /// called when module starts
        /// </summary>
        void IRunnableModule.Start() {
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
