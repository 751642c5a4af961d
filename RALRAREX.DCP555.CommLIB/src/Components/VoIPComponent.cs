/*
 * Exposes one VoIP channel. Configure looks up each feedback key in VoIPComponentDB and creates a
 * number or text state at that key's path for this channel index. It forwards each state's update
 * as the matching public event, with this component as sender, then registers the component and
 * marks it ready. Every command method funnels into send, which builds a set for the key's path
 * and value and queues it at command priority. Nothing is sent before Configure.
 */
using RALRAREX.DCP555.CommLIB.ComponentStates;
using RALRAREX.DCP555.CommLIB.Events;
using RALRAREX.DCP555.CommLIB.Models;
using RALRAREX.DCP555.CommLIB.Registration;
using RALRAREX.DCP555.CommLIB.Support;

namespace RALRAREX.DCP555.CommLIB.Components
{
    /// <summary>
    /// One VoIP channel: its keys, dial number, auto answer and do not disturb, and the call
    /// feedback, at the paths VoIPComponentDB names.
    /// </summary>
    public class VoIPComponent : Component
    {
        public event UInt16EventHandler OnCallStateUpdate;
        public event StringEventHandler OnCallStateTextUpdate;
        public event StringEventHandler OnCallerIDUpdate;
        public event StringEventHandler OnDialStringUpdate;
        public event UInt16EventHandler OnAutoAnswerUpdate;
        public event UInt16EventHandler OnDoNotDisturbUpdate;
        public event UInt16EventHandler OnRegisteredUpdate;

        private ushort myIndex = 0;
        /// <summary>
        /// Sent only by SetAutoAnswerRings; Configure stores it but does not send it.
        /// </summary>
        private ushort myRings = 0;
        /// <summary>
        /// Kept so that AutoAnswerToggle can read the last value the device reported.
        /// </summary>
        private UInt16ComponentState myAutoAnswer = null;
        private UInt16ComponentState myDoNotDisturb = null;

        public void Configure(ushort commandProcessorID, ushort index, ushort rings)
        {
            myCommandProcessorId = commandProcessorID;
            myIndex = index;
            myRings = rings;

            // Each lambda replaces the state as sender with this component, so subscribers see the
            // channel rather than the individual state.
            addState(VoIPKeys.CallState).OnProcessUpdate += (s, a) => { if (OnCallStateUpdate != null) OnCallStateUpdate(this, a); };
            addText(VoIPKeys.CallStateText).OnProcessUpdate += (s, a) => { if (OnCallStateTextUpdate != null) OnCallStateTextUpdate(this, a); };
            addText(VoIPKeys.CallerID).OnProcessUpdate += (s, a) => { if (OnCallerIDUpdate != null) OnCallerIDUpdate(this, a); };
            addText(VoIPKeys.DialString).OnProcessUpdate += (s, a) => { if (OnDialStringUpdate != null) OnDialStringUpdate(this, a); };
            myAutoAnswer = addState(VoIPKeys.AutoAnswer);
            myAutoAnswer.OnProcessUpdate += (s, a) => { if (OnAutoAnswerUpdate != null) OnAutoAnswerUpdate(this, a); };
            myDoNotDisturb = addState(VoIPKeys.DoNotDisturb);
            myDoNotDisturb.OnProcessUpdate += (s, a) => { if (OnDoNotDisturbUpdate != null) OnDoNotDisturbUpdate(this, a); };
            addState(VoIPKeys.Registered).OnProcessUpdate += (s, a) => { if (OnRegisteredUpdate != null) OnRegisteredUpdate(this, a); };

            // Registration comes after all states are added, so the full set of states exists once
            // this component is listed for its processor.
            Registrar.Register(this);
            IsReady = true;
        }

        /// <summary>
        /// Sets the key's path to the value, such as 1 on push and 0 on release.
        /// </summary>
        public void Control(VoIPKeys key, ushort value)
        {
            send(key, value.ToString());
        }

        public void Clear()
        {
            // Sends an empty dial string to the device. Local states keep their values until the
            // device reports the change.
            send(VoIPKeys.DialString, string.Empty);
        }

        public void SetDialNumber(string number)
        {
            send(VoIPKeys.DialString, number);
        }

        public void AutoAnswerOn()
        {
            send(VoIPKeys.AutoAnswer, "1");
        }

        public void AutoAnswerOff()
        {
            send(VoIPKeys.AutoAnswer, "0");
        }

        /// <summary>
        /// Turns on unless the device last reported on.
        /// </summary>
        public void AutoAnswerToggle()
        {
            // A value never reported (null) counts as off, so the toggle sends "1".
            send(VoIPKeys.AutoAnswer, myAutoAnswer.State == 1 ? "0" : "1");
        }

        public void DoNotDisturbOn()
        {
            send(VoIPKeys.DoNotDisturb, "1");
        }

        public void DoNotDisturbOff()
        {
            send(VoIPKeys.DoNotDisturb, "0");
        }

        public void DoNotDisturbToggle()
        {
            send(VoIPKeys.DoNotDisturb, myDoNotDisturb.State == 1 ? "0" : "1");
        }

        /// <summary>
        /// Sends the rings given to Configure.
        /// </summary>
        public void SetAutoAnswerRings()
        {
            // The count is the one fixed at Configure, so calling this again resends the same
            // value.
            send(VoIPKeys.Rings, myRings.ToString());
        }

        private UInt16ComponentState addState(VoIPKeys key)
        {
            CommandMap map = VoIPComponentDB.GetVoIPMap(key);
            // The same key and index give the same path in send, so a set reaches the path whose
            // updates this state receives.
            UInt16ComponentState state = new UInt16ComponentState(map.UpdatePath(myIndex), map.format);
            myStates.Add(state.Key, state);
            return state;
        }

        private StringComponentState addText(VoIPKeys key)
        {
            CommandMap map = VoIPComponentDB.GetVoIPMap(key);
            StringComponentState state = new StringComponentState(map.UpdatePath(myIndex), map.format);
            myStates.Add(state.Key, state);
            return state;
        }

        private void send(VoIPKeys key, string value)
        {
            // IsReady is false until Configure has run, so earlier calls do nothing.
            if (IsReady)
            {
                // The map is looked up on every send, which also covers keys that have no state,
                // such as Rings and the keys passed to Control.
                CommandMap map = VoIPComponentDB.GetVoIPMap(key);
                var command = ProtocolUtil.BuildSet(map.UpdatePath(myIndex), map.format, value);
                myCommandProcessor.Enqueue(this, command, QueuePriority.Cmd);
            }
        }
    }
}
