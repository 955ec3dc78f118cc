/*
 * Encodes a TouchEventPacket as a one-byte event count followed by ten bytes per event: touch ID
 * byte, event type byte, X and Y as UInt16, and pressure as a float. Three events take 1 + 3*10 =
 * 31 bytes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CaldeLia.CanViz.Data.Packets.Touch;

namespace CaldeLia.CanViz.Data.Packets.Serialization.Touch {
    public class TouchEventSerializer:PacketSerializer<TouchEventPacket> {
        /// <summary>
        /// Lazy iterator; Deserialize calls ToArray at once, so all events are read before it
        /// returns.
        /// </summary>
        IEnumerable<TouchEvent> ReadTouchEvents(BinaryReader reader, int count) {
            for(int i=0;i<count;++i) {
                yield return new TouchEvent {
                    TouchID = reader.ReadByte(),
                    Type = (TouchEventType) reader.ReadByte(),
                    X = reader.ReadUInt16(),
                    Y = reader.ReadUInt16(),
                    Pressure = reader.ReadSingle()
                };
            }
        }

        protected override TouchEventPacket Deserialize(BinaryReader reader) {
            // The count comes from one byte, so it lies between 0 and 255.
            int count = reader.ReadByte();
            return new TouchEventPacket {
                Events = ReadTouchEvents(reader, count).ToArray()
            };
        }

        protected override void Serialize(BinaryWriter writer, TouchEventPacket packet) {
            writer.Write((byte)packet.Events.Length);
            foreach(TouchEvent touchEvent in packet.Events) {
                writer.Write(touchEvent.TouchID);
                writer.Write((byte)touchEvent.Type);
                writer.Write(touchEvent.X);
                writer.Write(touchEvent.Y);
                writer.Write(touchEvent.Pressure);
            }
        }
    }
}
