/*
 * Types a touch event as press, release or move; None, at zero, is the default value.
 */
namespace CaldeLia.CanViz.Data.Packets.Touch;

public enum TouchEventType : byte {
    None = 0,
    Press = 1,
    Release = 2,
    Move = 3
}
