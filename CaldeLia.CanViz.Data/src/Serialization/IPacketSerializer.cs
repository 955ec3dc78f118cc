using System.IO;

namespace CaldeLia.CanViz.Data.Packets.Serialization;

public interface IPacketSerializer {
    /// <summary>
    /// Writes one input message to the writer; Deserialize must read back exactly these bytes in
    /// order.
    /// </summary>
    void Serialize(BinaryWriter writer, IInputPacket packet);
    IInputPacket Deserialize(BinaryReader reader);
}
