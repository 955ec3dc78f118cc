/*
 * Gamepad buttons, including the four d-pad directions and the two stick buttons, with None as
 * zero.
 */
namespace CaldeLia.CanViz.Server.Modules.Input.Gamepad {
    public enum ButtonType {
        None,
        A,
        B,
        X,
        Y,
        Start,
        Select,
        LeftShoulder,
        RightShoulder,
        DPadUp,
        DPadLeft,
        DPadRight,
        DPadDown,
        LeftStick,
        RightStick
    }
}
