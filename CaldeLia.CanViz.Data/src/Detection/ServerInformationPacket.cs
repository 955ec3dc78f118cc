/*
 * Plain data describing a server's host, port, name, version and display count; it does not
 * implement IInputPacket, so PacketSerializer<T> cannot take it.
 */
using System;

namespace CaldeLia.CanViz.Data.Packets.Detection
{
    public class ServerInformationPacket
    {
        public string HostName { get; set;}

        public int Port { get; set; }

        public string ServerName { get; set; }

        public Version Version { get; set; }

        public int DisplayCount { get; set; }
    }
}
