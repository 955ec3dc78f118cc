/*
 * Gamepad stick and trigger axes, with None as the zero default.
 */
namespace CaldeLia.CanViz.Server.Modules.Input.Gamepad {
    public enum Axis {
        None,
        LeftX,
        LeftY,
        RightX,
        RightY,
        LeftTrigger,
        RightTrigger
    }
}
