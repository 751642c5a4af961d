using System.Collections.Generic;
using LanriTo;
using RALRAREX.DCP555.CommLIB.ComponentStates;
using RALRAREX.DCP555.CommLIB.Events;
using RALRAREX.DCP555.CommLIB.Models;
using RALRAREX.DCP555.CommLIB.Pollable;
using RALRAREX.DCP555.CommLIB.Registration;

namespace RALRAREX.DCP555.CommLIB.Components
{
    /// <summary>
    /// Base of the device components: its processor, its states keyed by path and format, and
    /// what the processor asks of it. The initialized report is raised whenever it changes.
    /// </summary>
    public abstract class Component : IComponent
    {
        public event UInt16EventHandler OnInitializedUpdate;

        protected ushort myCommandProcessorId = 0;
        protected IProcess myCommandProcessor = null;
        protected Dictionary<string, ComponentState> myStates = new Dictionary<string, ComponentState>();

        private bool initializedState = false;

        public bool IsReady { get; protected set; }

        public ushort ProcessorId
        {
            get { return myCommandProcessorId; }
        }

        /// <summary>
        /// Hands the value to the state whose path and format match.
        /// </summary>
        public void ProcessResponse(ResponseBase response)
        {
            ComponentState state;
            if (myStates.TryGetValue(ComponentState.MakeKey(response.path, response.format), out state))
                state.ProcessResponse(response.value);
            updateInitialized();
        }

        /// <summary>
        /// True once the component has its processor and every state holds a value.
        /// </summary>
        public virtual bool IsInitialized()
        {
            if (!IsReady || myCommandProcessor == null) return false;
            foreach (ComponentState state in myStates.Values)
            {
                if (!state.HasValue) return false;
            }
            return true;
        }

        /// <summary>
        /// Fetches every missing value: polled values with a get, the rest with a subscribe, so the
        /// device publishes their changes.
        /// </summary>
        public virtual void GetInitialized()
        {
            if (IsReady && myCommandProcessor != null)
            {
                GetCommands polled = (this is IPollable) ? ((IPollable)this).Poll() : new GetCommands();
                foreach (ComponentState state in myStates.Values)
                {
                    if (state.HasValue || !state.Query) continue;
                    if (polled.Exists(c => c.path == state.Path && c.format == state.Format))
                        myCommandProcessor.Enqueue(this, state.GetQueryCommand(), QueuePriority.Qry);
                    else
                        myCommandProcessor.Enqueue(this, state.GetSubscribeCommand(), QueuePriority.Qry);
                }
            }
            updateInitialized();
        }

        /// <summary>
        /// Clears the values fetched from the device; fixed values stay.
        /// </summary>
        public virtual void Reinitialize()
        {
            foreach (ComponentState state in myStates.Values)
            {
                if (state.Query) state.Clear();
            }
            updateInitialized();
        }

        public void UpdateMainProcess(IProcess process)
        {
            myCommandProcessor = process;
            updateInitialized();
        }

        private void updateInitialized()
        {
            bool state = IsInitialized();
            if (initializedState != state)
            {
                initializedState = state;
                if (OnInitializedUpdate != null) OnInitializedUpdate(this, new UInt16EventArgs(state.ToCrestronBool()));
            }
        }
    }
}
