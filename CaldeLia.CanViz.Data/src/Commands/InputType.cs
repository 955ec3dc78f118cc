/*
 * Tells mouse-gesture input apart from touch input, stored in one byte.
 */
namespace CaldeLia.CanViz.Data.Packets.Commands;

public enum InputType : byte {
    MouseGestures = 0,
    Touch = 1
}
