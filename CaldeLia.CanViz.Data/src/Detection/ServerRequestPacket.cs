/*
 * Plain data holding a client name and a client version.
 */
using System;

namespace CaldeLia.CanViz.Data.Packets.Detection
{
    public class ServerRequestPacket
    {
        public string ClientName { get; set; }

        public Version ClientVersion { get; set; }
    }
}
