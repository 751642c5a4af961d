/*
 * Holds the last number the device reported at one path as a ushort. The value is converted by
 * ToNumber and passed through the overridable Scale before OnProcessUpdate fires.
 * PercentComponentState changes only Scale, so that a 0..1 level covers the full ushort range.
 */
using System;
using RALRAREX.DCP555.CommLIB.Events;

namespace RALRAREX.DCP555.CommLIB.ComponentStates
{
    /// <summary>
    /// An unsigned value, such as an on/off state or a call state.
    /// </summary>
    public class UInt16ComponentState : ComponentState
    {
        public event UInt16EventHandler OnProcessUpdate;

        public UInt16ComponentState(string path, string format)
            : base(path, format, true)
        {
        }

        public ushort? State { get; private set; }

        public override bool HasValue
        {
            get { return State.HasValue; }
        }

        public override void ProcessResponse(object value)
        {
            State = Scale(ToNumber(value));
            // State was assigned just above, so State.Value cannot be null here.
            if (OnProcessUpdate != null) OnProcessUpdate(this, new UInt16EventArgs(State.Value));
        }

        public override void Clear()
        {
            State = null;
        }

        protected virtual ushort Scale(double value)
        {
            // Rounds first, then clamps, so -3 gives 0 and 70000 gives 65535. Math.Round sends
            // halves to the even neighbour.
            return (ushort)Math.Max(0, Math.Min(ushort.MaxValue, Math.Round(value)));
        }
    }

    /// <summary>
    /// A Norm level 0..1 reported as 0..65535.
    /// </summary>
    public class PercentComponentState : UInt16ComponentState
    {
        public PercentComponentState(string path, string format)
            : base(path, format)
        {
        }

        protected override ushort Scale(double value)
        {
            // A level of 0.5 becomes 32767.5, which rounds to 32768. Levels outside 0..1 clamp to
            // 0 or 65535.
            return base.Scale(value * ushort.MaxValue);
        }
    }
}
