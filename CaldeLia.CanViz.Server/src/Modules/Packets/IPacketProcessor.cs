/*
 * Contract for handling one incoming IInputPacket per call.
 */
using CaldeLia.CanViz.Data.Packets;

namespace CaldeLia.CanViz.Server.Modules.Packets {
    public interface IPacketProcessor {
        void ProcessPacket(IInputPacket packet);
    }
}
