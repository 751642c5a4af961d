/*
 * Binds one on/off value to a path that ComponentDB looks up by type. Configure creates the
 * UInt16ComponentState that receives updates, registers the component and marks it ready. After
 * that, StateOn, StateOff and StateToggle queue set commands to that same path and format. Each
 * reported value is passed on as OnStateUpdate, with this component as sender.
 */
using RALRAREX.DCP555.CommLIB.Events;
using RALRAREX.DCP555.CommLIB.Models;
using RALRAREX.DCP555.CommLIB.Registration;
using RALRAREX.DCP555.CommLIB.Support;

namespace RALRAREX.DCP555.CommLIB.Components
{
    /// <summary>
    /// One on/off value of a device type, set with Norm 1 and 0.
    /// </summary>
    public class StateComponent : Component
    {
        public event UInt16EventHandler OnStateUpdate;

        private ComponentStates.UInt16ComponentState myState = null;

        /// <summary>
        /// The component becomes ready only for a known state type.
        /// </summary>
        public void Configure(ushort commandProcessorID, ushort type, ushort index)
        {
            myCommandProcessorId = commandProcessorID;
            CommandMap map = ComponentDB.GetStateMap(type);
            // An unknown type leaves the component unready, so every set method does nothing and
            // no state exists to receive updates.
            if (map != null)
            {
                myState = new ComponentStates.UInt16ComponentState(map.UpdatePath(index), map.format);
                myState.OnProcessUpdate += myState_OnProcessUpdate;
                myStates.Add(myState.Key, myState);

                Registrar.Register(this);
                IsReady = true;
            }
        }

        public void StateOn()
        {
            setState(1);
        }

        public void StateOff()
        {
            setState(0);
        }

        /// <summary>
        /// Turns on unless the device last reported on.
        /// </summary>
        public void StateToggle()
        {
            if (IsReady)
                setState((ushort)(myState.State == 1 ? 0 : 1));
        }

        private void setState(ushort value)
        {
            if (IsReady)
            {
                // The set uses the path and format that updates arrive on, so the device's answer
                // lands in myState and refreshes OnStateUpdate.
                var command = ProtocolUtil.BuildSet(myState.Path, myState.Format, value.ToString());
                myCommandProcessor.Enqueue(this, command, QueuePriority.Cmd);
            }
        }

        private void myState_OnProcessUpdate(object sender, UInt16EventArgs args)
        {
            if (OnStateUpdate != null) OnStateUpdate(this, args);
        }
    }
}
