using System;
using CaldeLia.CanViz.Data.Packets;
using CaldeLia.CanViz.Server.Modules.Packets;
using CaldeLia.Core.Logs;
using CaldeLia.Modules;

namespace CaldeLia.CanViz.Server.Modules {

    /// <summary>
    /// module responsible for accepting device commands
    /// </summary>
    [ModuleKey("commands"), Dependency("PacketModule")]
    public class CommandModule : IRunnableModule, IPacketProcessor {
        private readonly ModuleManager<ModuleInformation> context;

        public CommandModule(ModuleManager<ModuleInformation> context) {
            this.context = context;
        }

        void IPacketProcessor.ProcessPacket(IInputPacket packet) {
            // Every newline-separated line of the packet is run as its own command. The cast
            // relies on only Command packets being routed here, which is the one type registered
            // in Start.
            foreach(string command in ((CommandPacket)packet).Command.Split('\n')) {
                try {
                    context.ExecuteCommand(command);
                }
                catch(Exception ex) {
                    // A failing line is logged and the remaining lines still run.
                    Logger.Error(this, $"Error executing '{command}'", ex);
                }
            }
        }

        /// <summary>
        /// called when module starts
        /// </summary>
        void IRunnableModule.Start() {
            context.GetModule<PacketModule>().RegisterProcessor(PacketType.Command, this);
        }

        /// <summary>
        /// called when module stops
        /// </summary>
        void IRunnableModule.Stop() {
            context.GetModule<PacketModule>().UnregisterProcessor(PacketType.Command);
        }
    }
}
