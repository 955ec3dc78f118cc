/*
 * Converts an ApplicationCommandSet to and from bytes: one input-type byte, an Int32 command count
 * and the commands, then an Int32 gesture count and the gestures. A command is two length-prefixed
 * UTF-8 strings plus an Int32 image length and that many bytes; a gesture is two Int16 enum values
 * and a string. Deserialize reads in exactly the order Serialize writes, so both must change
 * together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CaldeLia.CanViz.Data.Packets.Commands;

namespace CaldeLia.CanViz.Data.Packets.Serialization {
    public class CommandSetSerializer : PacketSerializer<ApplicationCommandSet> {
        /// <summary>
        /// Lazy iterator: nothing is read until it is enumerated, and a count of zero or less
        /// yields no commands.
        /// </summary>
        IEnumerable<ApplicationCommand> ReadCommands(BinaryReader reader, int count) {
            while(count-->0) {
                ApplicationCommand cmd=new ApplicationCommand {Name = ReadString(reader), Command = ReadString(reader)};
                int imagelength = reader.ReadInt32();
                // A length of zero or less leaves Image null, so an empty image array written by
                // Serialize reads back as null.
                if(imagelength>0)
                    cmd.Image = ReadBlock(reader, imagelength);
                yield return cmd;
            }
        }

        /// <summary>
        /// Reads in parts of at most 65536 bytes and stops when the stream ends, so the result can
        /// be shorter than length.
        /// </summary>
        static byte[] ReadBlock(BinaryReader reader, int length) {
            using(MemoryStream block=new MemoryStream()) {
                while(block.Length<length) {
                    byte[] part = reader.ReadBytes((int)Math.Min(length-block.Length, 65536));
                    if(part.Length==0)
                        break;
                    block.Write(part, 0, part.Length);
                }
                return block.ToArray();
            }
        }

        IEnumerable<GestureCommand> ReadGestures(BinaryReader reader, int count) {
            while(count-->0) {
                yield return new GestureCommand {Gesture = (GestureType)reader.ReadInt16(),Action = (GestureAction)reader.ReadInt16(), Command = ReadString(reader)};
            }
        }

        protected override ApplicationCommandSet Deserialize(BinaryReader reader) {
            ApplicationCommandSet commands = new ApplicationCommandSet {Input=(InputType)reader.ReadByte()};

            int numcommands = reader.ReadInt32();
            // ToArray forces every command to be read here, before the gesture count, keeping the
            // stream position in step with the layout.
            commands.Commands = ReadCommands(reader, numcommands).ToArray();

            int numgestures = reader.ReadInt32();
            commands.Gestures = ReadGestures(reader, numgestures).ToArray();

            return commands;
        }

        protected override void Serialize(BinaryWriter writer, ApplicationCommandSet packet) {
            writer.Write((byte)packet.Input);

            // A null array is written as a zero count, which reads back as an empty array rather
            // than null; Gestures below follow the same rule.
            if(packet.Commands!=null) {
                writer.Write(packet.Commands.Length);
                foreach(ApplicationCommand command in packet.Commands) {
                    WriteString(writer, command.Name);
                    WriteString(writer, command.Command);

                    if(command.Image!=null) {
                        writer.Write(command.Image.Length);
                        writer.Write(command.Image);
                    }
                    else
                        writer.Write(0);
                }
            }
            else
                writer.Write(0);
            if(packet.Gestures!=null) {
                writer.Write(packet.Gestures.Length);
                foreach(GestureCommand command in packet.Gestures) {
                    writer.Write((short)command.Gesture);
                    writer.Write((short)command.Action);
                    WriteString(writer, command.Command);
                }
            }
            else
                writer.Write(0);
        }
    }
}
