/*
 * Numbers eighteen packet kinds from 0 to 17 in a byte; because every value is set explicitly,
 * reordering members keeps each number unchanged.
 */
namespace CaldeLia.CanViz.Data.Packets;

public enum PacketType : byte {
	MouseDown = 0,
	MouseUp = 1,
	ScreenDimensions = 2,
	ScreenUpdate = 3,
	RegionUpdate = 4,
	MouseMove = 5,
	ChunkedUpdate = 6,
	Command = 7,
	Actions = 8,
	MouseWheel = 9,
	ChangeDisplay = 10,
	CommandSet = 11,
	UpdateProcessed = 12,
	MouseClick = 13,
	TouchPress = 14,
	TouchRelease = 15,
	TouchDrag = 16,
	TouchEvent = 17
}
