/*
 * Bit flags for mouse actions that combine with bitwise OR; for example, Move | Absolute gives
 * 0x8001, and None is zero.
 */
using System;

namespace CaldeLia.CanViz.Server.Modules.Input.Mouse {

    [Flags]
    public enum MouseEventFlags {
        None = 0x0000,
        Move = 0x0001,
        LeftDown = 0x0002,
        LeftUp = 0x0004,
        RightDown = 0x0008,
        RightUp = 0x0010,
        MiddleDown = 0x0020,
        MiddleUp = 0x0040,
        Wheel = 0x0800,
        Absolute = 0x8000,
    }
}
