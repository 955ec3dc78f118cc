/*
 * Lists zoom in, zoom out and three move stages (start, move, end) as shorts.
 */
namespace CaldeLia.CanViz.Data.Packets.Commands;

public enum GestureType : short {
	ZoomIn = 0,
	ZoomOut = 1,
	MoveStart = 2,
	Move = 3,
	MoveEnd = 4
}
