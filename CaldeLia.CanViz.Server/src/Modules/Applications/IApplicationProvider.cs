/*
 * Contract for supplying an application's ApplicationCommandSet on request.
 */
using CaldeLia.CanViz.Data.Packets.Commands;

namespace CaldeLia.CanViz.Server.Modules.Applications {
    public interface IApplicationProvider {
        ApplicationCommandSet ProvideCommandSet();
    }
}
