/*
 * Holds the last text the device reported at one path: ProcessResponse stores the value converted
 * by ToText and raises OnProcessUpdate with it, and Clear drops it so that HasValue stays false
 * until the next response arrives.
 */
using RALRAREX.DCP555.CommLIB.Events;

namespace RALRAREX.DCP555.CommLIB.ComponentStates
{
    /// <summary>
    /// A text value, such as a caller id.
    /// </summary>
    public class StringComponentState : ComponentState
    {
        public event StringEventHandler OnProcessUpdate;

        public StringComponentState(string path, string format)
            : base(path, format, true)
        {
        }

        public string State { get; private set; }

        public override bool HasValue
        {
            get { return State != null; }
        }

        public override void ProcessResponse(object value)
        {
            State = ToText(value);
            if (OnProcessUpdate != null) OnProcessUpdate(this, new StringEventArgs(State));
        }

        public override void Clear()
        {
            State = null;
        }
    }
}
