using RALRAREX.DCP555.CommLIB.Models;

namespace RALRAREX.DCP555.CommLIB.Registration
{
    /// <summary>
    /// A processor link that components send their requests through.
    /// </summary>
    public interface IProcess
    {
        ushort Id { get; }

        void RegistrationFinished();

        void Enqueue(object sender, ICommand request);

        void Enqueue(object sender, ICommand request, QueuePriority priority);

        void DebugMessage(string msg);
    }
}
