/*
 * Names two gesture actions, command or mouse position, as 16-bit signed values.
 */
namespace CaldeLia.CanViz.Data.Packets.Commands;

public enum GestureAction : short {
	Command = 0,
	MousePosition = 1
}
