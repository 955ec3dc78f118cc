/*
 * Pairs an update ID with an array of screen chunks, tagged PacketType.ChunkedUpdate.
 */
namespace CaldeLia.CanViz.Data.Packets.Screen {
    public class ScreenChunksPacket:IInputPacket {
        public PacketType Type => PacketType.ChunkedUpdate;

        public int UpdateID { get; set; }

        public ScreenChunk[] Chunks { get; set; }
    }
}
