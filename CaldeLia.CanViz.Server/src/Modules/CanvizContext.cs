using CaldeLia.Modules;

namespace CaldeLia.CanViz.Server.Modules {
    /// <summary>
    /// module context for the service
    /// </summary>
    public class CanvizContext : ModuleManager<ModuleInformation> {
    }
}
