/*
 * Drives one level control on the device in decibels and percent. Configure looks up the command
 * maps for the level type, builds states for the value, its percent and its min and max limits,
 * and registers the component, and nothing else acts until that succeeds and sets IsReady. Set
 * calls turn a value into a set command queued on the owning command processor, and updates to the
 * value states are passed on through the two events. LevelUp and LevelDown send one step at once,
 * then keep stepping from the last reported dB value every 300 ms until LevelStop or Reinitialize.
 * Polling supplies queries for the values whose maps are not subscribable.
 */
using RALRAREX.DCP555.CommLIB.Events;
using RALRAREX.DCP555.CommLIB.Models;
using RALRAREX.DCP555.CommLIB.Pollable;
using RALRAREX.DCP555.CommLIB.Registration;
using RALRAREX.DCP555.CommLIB.Support;
using Crestron.SimplSharp;
namespace RALRAREX.DCP555.CommLIB.Components
{
    public class LevelComponent : Component, IPollable
    {
        public event Int16EventHandler OnLevelDbUpdate;
        public event UInt16EventHandler OnLevelPercentUpdate;

        private enum LevelRamp { Stop, Up, Down };

        /// <summary>
        /// Added to the last reported dB value on each upward ramp step and subtracted on each
        /// downward one. Configure sets it.
        /// </summary>
        private short myDbStep = short.MinValue;
        private ComponentStates.Int16ComponentState myDbMax = null;
        private ComponentStates.Int16ComponentState myDbMin = null;
        private ComponentStates.Int16ComponentState myValueDb = null;
        private ComponentStates.UInt16ComponentState myValuePercent = null;
        private ushort myType = 0;

        /// <summary>
        /// One-shot timer that is disposed and re-created for every ramp step, not a periodic
        /// timer.
        /// </summary>
        private CTimer myRampTimer = null;
        private LevelRamp myRampState = LevelRamp.Stop;

        public LevelComponent()
        {
        }

        public void Configure(ushort commandProcessorID, ushort type, ushort channel, short step)
        {
            myCommandProcessorId = commandProcessorID;
            myType = type;
            CommandMap dbMap = ComponentDB.GetLevelDBMap(type);
            CommandMap percentMap = ComponentDB.GetLevelPercentMap(type);
            // If either map is not a LevelCommandMap, no states are built and IsReady is not set
            // here, so every public call below does nothing.
            if (dbMap is LevelCommandMap && percentMap is LevelCommandMap)
            {
                myValueDb = new ComponentStates.Int16ComponentState(dbMap.UpdatePath(channel), dbMap.format);
                myValueDb.OnProcessUpdate += myValueDb_OnProcessUpdate;

                myValuePercent = new ComponentStates.PercentComponentState(percentMap.UpdatePath(channel), percentMap.format);
                myValuePercent.OnProcessUpdate += myValuePercent_OnProcessUpdate;

                // The limits are taken from the map's Min and Max and kept as states under the
                // value path with /min or /max appended, so value path P gives P/min and P/max.
                myDbMin = new ComponentStates.Int16ComponentState(string.Format("{0}/min", myValueDb.Path), dbMap.format, false, ((LevelCommandMap)dbMap).Min);
                myDbMax = new ComponentStates.Int16ComponentState(string.Format("{0}/max", myValueDb.Path), dbMap.format, false, ((LevelCommandMap)dbMap).Max);

                myStates.Add(myDbMin.Key, myDbMin);
                myStates.Add(myDbMax.Key, myDbMax);
                myStates.Add(myValueDb.Key, myValueDb);
                myStates.Add(myValuePercent.Key, myValuePercent);

                myDbStep = step;
                // Registration comes before IsReady is set, so the component is known to the
                // registrar before it accepts calls.
                Registrar.Register(this);
                IsReady = true;
            }
        }

        public void LevelUp()
        {
            if (IsReady)
            {
                // The first step is sent at once, and processRamp then arms the timer for the
                // steps that follow.
                myRampState = LevelRamp.Up;
                processRamp(this);
            }
        }

        public void LevelDown()
        {
            if (IsReady)
            {
                myRampState = LevelRamp.Down;
                processRamp(this);
            }
        }

        public void LevelStop()
        {
            if (IsReady)
            {
                // The timer is stopped here, and processRamp also stops it if a tick still arrives
                // and finds the state is Stop.
                stopRampTimer();
                myRampState = LevelRamp.Stop;
            }
        }

        public void SetValueDb(short value)
        {
            if (IsReady)
            {
                // Values outside the stored limits are dropped without a command. If either limit
                // has no value, the lifted nullable comparison is false and nothing is sent.
                if (value >= myDbMin.State && value <= myDbMax.State)
                {
                    var command = ProtocolUtil.BuildSet(myValueDb.Path, myValueDb.Format, value.ToString());
                    myCommandProcessor.Enqueue(this, command, QueuePriority.Cmd);
                }
            }
        }

        public void SetValuePercent(ushort value)
        {
            if (IsReady)
            {
                // The 0 to 65535 input becomes a 0 to 1 fraction before it is sent as text.
                float level = scalePercent(value);
                var command = ProtocolUtil.BuildSet(myValuePercent.Path, myValuePercent.Format, level.ToString());
                myCommandProcessor.Enqueue(this, command, QueuePriority.Cmd);
            }
        }

        private void myValuePercent_OnProcessUpdate(object sender, UInt16EventArgs args)
        {
            if (OnLevelPercentUpdate != null) OnLevelPercentUpdate(this, args);
        }

        private void myValueDb_OnProcessUpdate(object sender, Int16EventArgs args)
        {
            if (OnLevelDbUpdate != null) OnLevelDbUpdate(this, args);
        }

        private float scalePercent(ushort value)
        {
            // Integer division happens before the float conversion, so the result moves in whole
            // percent. For example, 32768 gives 3276800 / 65535 = 50 and is returned as 0.5, while
            // 65535 gives 1.0.
            float scaledValue = (value * 100) / ushort.MaxValue;
            return scaledValue / 100;
        }

        private short getNextRampValue()
        {
            // With no reported dB value there is nothing to step from, so short.MinValue is
            // returned. SetValueDb rejects it unless the minimum is itself short.MinValue.
            if (myValueDb.State.HasValue)
            {
                // Example: current -200 and step 10 give -190, and with max -195 that is clamped
                // to -195. A limit with no value skips its clamp.
                short next = (short)(myValueDb.State + myDbStep);

                if (next < myDbMin.State)
                    next = myDbMin.State.Value;

                if (next > myDbMax.State)
                    next = myDbMax.State.Value;

                return next;
            }
            return short.MinValue;
        }

        private short getPreviousRampValue()
        {
            if (myValueDb.State.HasValue)
            {
                // Mirrors the upward step. For example, -200 minus 10 gives -210, which a min of
                // -205 raises to -205.
                short next = (short)(myValueDb.State - myDbStep);

                if (next < myDbMin.State)
                    next = myDbMin.State.Value;

                if (next > myDbMax.State)
                    next = myDbMax.State.Value;

                return next;
            }
            return short.MinValue;
        }

        private void startRampTimer()
        {
            if (myRampTimer == null)
            {
                // A single 300 ms due time with no period, so it fires once, and processRamp
                // re-arms it for the next step.
                myRampTimer = new CTimer(processRamp, 300);
            }
        }

        private void stopRampTimer()
        {
            if (myRampTimer != null)
            {
                myRampTimer.Stop();
                myRampTimer.Dispose();
                myRampTimer = null;
            }
        }

        private void resetRampTimer()
        {
            stopRampTimer();
            startRampTimer();
        }

        private void processRamp(object sender)
        {
            switch (myRampState)
            {
                // Reached when a tick fires after LevelStop. The timer is torn down and no further
                // step is sent.
                case LevelRamp.Stop:
                    stopRampTimer();
                    break;
                case LevelRamp.Up:
                    SetValueDb(getNextRampValue());
                    resetRampTimer();
                    break;
                case LevelRamp.Down:
                    SetValueDb(getPreviousRampValue());
                    resetRampTimer();
                    break;
                default:
                    break;
            }
        }

        public override void Reinitialize()
        {
            // The ramp is halted first so that no further step is queued while the component's
            // state is reset.
            stopRampTimer();
            myRampState = LevelRamp.Stop;
            base.Reinitialize();
        }

        #region IPollable
        GetCommands IPollable.PriorityPoll()
        {
            // The maps are looked up again from myType. A value is queried here only when its map
            // is not subscribable and is flagged for priority polling.
            CommandMap percentMap = ComponentDB.GetLevelPercentMap(myType);
            CommandMap dbMap = ComponentDB.GetLevelDBMap(myType);
            GetCommands pollCommands = new GetCommands();
            if (!dbMap.subscribable && dbMap.priorityPoll) pollCommands.Add(myValueDb.GetQueryCommand());
            if (!percentMap.subscribable && percentMap.priorityPoll) pollCommands.Add(myValuePercent.GetQueryCommand());
            return pollCommands;
        }

        GetCommands IPollable.Poll()
        {
            CommandMap percentMap = ComponentDB.GetLevelPercentMap(myType);
            CommandMap dbMap = ComponentDB.GetLevelDBMap(myType);
            GetCommands pollCommands = new GetCommands();
            // A full poll queries every value whose map is not subscribable, whatever its priority
            // flag.
            if (!dbMap.subscribable) pollCommands.Add(myValueDb.GetQueryCommand());
            if (!percentMap.subscribable) pollCommands.Add(myValuePercent.GetQueryCommand());
            return pollCommands;
        }
        #endregion
    }
}
