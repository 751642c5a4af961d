using RALRAREX.DCP555.CommLIB.Models;

namespace RALRAREX.DCP555.CommLIB.Registration
{
    /// <summary>
    /// What a processor asks of each of its components.
    /// </summary>
    public interface IComponent
    {
        ushort ProcessorId { get; }

        void ProcessResponse(ResponseBase response);

        bool IsInitialized();

        void GetInitialized();

        void Reinitialize();

        void UpdateMainProcess(IProcess process);
    }
}
