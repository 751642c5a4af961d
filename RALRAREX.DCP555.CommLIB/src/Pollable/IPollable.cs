using RALRAREX.DCP555.CommLIB.Models;

namespace RALRAREX.DCP555.CommLIB.Pollable
{
    /// <summary>
    /// A component with values the device does not publish, so the processor polls them.
    /// </summary>
    public interface IPollable
    {
        GetCommands PriorityPoll();

        GetCommands Poll();
    }
}
