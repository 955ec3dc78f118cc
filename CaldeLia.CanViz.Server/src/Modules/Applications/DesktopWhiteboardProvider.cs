/*
 * Supplies a fixed command list for a drawing application, where each command text is a
 * keyboard.keypress(...) expression, such as Ctrl+Shift+S for Save, F1 to F7 for the digit entries
 * and F8 for Erase. Three entries also carry a PNG image that is read as a byte array through
 * ResourceAccessor.
 */
using CaldeLia.CanViz.Data.Packets.Commands;
using CaldeLia.Core.ComponentModel;

namespace CaldeLia.CanViz.Server.Modules.Applications {
    public class DesktopWhiteboardProvider : IApplicationProvider {

        /// <summary>
        /// Builds a new array on every call, so the three images are fetched through
        /// ResourceAccessor again each time. Callers receive the commands in the order written
        /// here.
        /// </summary>
        public ApplicationCommandSet ProvideCommandSet() {
            // Entries with an empty Name and Command sit between the groups: Save; then Back, +
            // and -; then the seven F-key entries and Erase; then Clear.
            return new ApplicationCommandSet {
                Commands = new[] {
                    new ApplicationCommand { Name = "Save", Command = "keyboard.keypress(LControl+LSHIFT+VK_S)"},
                    new ApplicationCommand { Name = "", Command = ""},
                    new ApplicationCommand { Name = "Back", Command = "keyboard.keypress(LControl+VK_Z)", Image = ResourceAccessor.GetResource<byte[]>("CaldeLia.CanViz.Server.Modules.Applications.Aseprite.commands2.png") },
                    new ApplicationCommand { Name = "+", Command = "keyboard.keypress(LCONTROL+UP)"},
                    new ApplicationCommand { Name = "-", Command = "keyboard.keypress(LCONTROL+DOWN)"},
                    new ApplicationCommand { Name = "", Command = ""},
                    new ApplicationCommand { Name = "1", Command = "keyboard.keypress(F1)"},
                    new ApplicationCommand { Name = "2", Command = "keyboard.keypress(F2)"},
                    new ApplicationCommand { Name = "3", Command = "keyboard.keypress(F3)"},
                    new ApplicationCommand { Name = "4", Command = "keyboard.keypress(F4)"},
                    new ApplicationCommand { Name = "5", Command = "keyboard.keypress(F5)"},
                    new ApplicationCommand { Name = "6", Command = "keyboard.keypress(F6)"},
                    new ApplicationCommand { Name = "7", Command = "keyboard.keypress(F7)"},
                    new ApplicationCommand { Name = "Erase", Command = "keyboard.keypress(F8)", Image = ResourceAccessor.GetResource<byte[]>("CaldeLia.CanViz.Server.Modules.Applications.Aseprite.commands7.png") },
                    new ApplicationCommand { Name = "", Command = ""},
                    new ApplicationCommand { Name = "Clear", Command = "keyboard.keypress(LCONTROL+VK_L)", Image = ResourceAccessor.GetResource<byte[]>("CaldeLia.CanViz.Server.Modules.Applications.Aseprite.commands5.png") }
                }
            };
        }

    }
}
