using System;
using RALRAREX.DCP555.CommLIB.Events;

namespace RALRAREX.DCP555.CommLIB.ComponentStates
{
    /// <summary>
    /// A signed value, such as a level in dB.
    /// </summary>
    public class Int16ComponentState : ComponentState
    {
        public event Int16EventHandler OnProcessUpdate;

        public Int16ComponentState(string path, string format)
            : base(path, format, true)
        {
        }

        /// <summary>
        /// Starts with the given value; with query false it is never fetched or cleared.
        /// </summary>
        public Int16ComponentState(string path, string format, bool query, short value)
            : base(path, format, query)
        {
            State = value;
        }

        public short? State { get; private set; }

        public override bool HasValue
        {
            get { return State.HasValue; }
        }

        public override void ProcessResponse(object value)
        {
            State = (short)Math.Round(ToNumber(value));
            if (OnProcessUpdate != null) OnProcessUpdate(this, new Int16EventArgs(State.Value));
        }

        public override void Clear()
        {
            State = null;
        }
    }
}
