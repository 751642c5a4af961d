using RALRAREX.DCP555.CommLIB.Models;
using RALRAREX.DCP555.CommLIB.Registration;
using RALRAREX.DCP555.CommLIB.Support;

namespace RALRAREX.DCP555.CommLIB.Components
{
    /// <summary>
    /// Restores named configurations on the device. It holds no device values, so it is ready
    /// while its processor's link is up: from the link's first fetch until it reinitializes.
    /// </summary>
    public class ConfigurationComponent : Component
    {
        private bool linked = false;

        public void Configure(ushort commandProcessorID)
        {
            myCommandProcessorId = commandProcessorID;
            Registrar.Register(this);
            IsReady = true;
        }

        public void LoadConfig(string name)
        {
            if (IsReady)
                myCommandProcessor.Enqueue(this, ProtocolUtil.BuildConfigRestore(name), QueuePriority.Cmd);
        }

        public override bool IsInitialized()
        {
            return linked && base.IsInitialized();
        }

        public override void GetInitialized()
        {
            linked = true;
            base.GetInitialized();
        }

        public override void Reinitialize()
        {
            linked = false;
            base.Reinitialize();
        }
    }
}
