/*
 * The two states of a gamepad button, with Pressed as the zero default.
 */
namespace CaldeLia.CanViz.Server.Modules.Input.Gamepad {
    public enum ButtonState {
        Pressed,
        Released
    }
}
