// Stand-in for the SIMPL+ runtime (Crestron.Logos.SplusObjects and Crestron.Logos.SplusLibrary)
// that hosts compiled SIMPL+ modules on a control system. Only what the modules call. The host
// (here the example) sets inputs and parameters; setting an input runs its push, release or change
// handlers on the caller's thread, and each output keeps its value and reports every change.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Crestron.Logos.SplusObjects
{
    public enum CrestronStringEncoding { eEncodingASCII }

    public class SplusExecutionContext
    {
        public int SourceCodeLine { get; set; }
    }

    /// <summary>LastModifiedArrayIndex is the changed signal's 1-based place in its array, or 0.</summary>
    public class SignalEventArgs : EventArgs
    {
        public SignalEventArgs(ushort lastModifiedArrayIndex) { LastModifiedArrayIndex = lastModifiedArrayIndex; }

        public ushort LastModifiedArrayIndex { get; private set; }
    }

    public class InputChangeHandlerWrapper
    {
        private readonly Func<object, object> handler;

        public InputChangeHandlerWrapper(Func<object, object> handler, bool isThreadSafe) { this.handler = handler; }

        /// <summary>
        /// The handler runs at once on the thread that set the input, so it finishes before the
        /// input's setter returns. On a control system each SIMPL+ event handler runs on its own
        /// thread instead.
        /// </summary>
        internal void Invoke(SignalEventArgs args) { handler(args); }
    }

    public class HandlerList
    {
        private readonly List<InputChangeHandlerWrapper> handlers = new List<InputChangeHandlerWrapper>();

        public void Add(InputChangeHandlerWrapper handler) { handlers.Add(handler); }

        internal void Run(SignalEventArgs args) { foreach (InputChangeHandlerWrapper h in handlers.ToArray()) h.Invoke(args); }
    }

    /// <summary>Base of the signals: its number and, for an array member, its 1-based place.</summary>
    public abstract class SplusSignal
    {
        protected SplusSignal(uint number, uint arrayBase, bool inArray)
        {
            Number = number;
            ArrayIndex = inArray ? (ushort)(number - arrayBase + 1) : (ushort)0;
        }

        public uint Number { get; private set; }
        public ushort ArrayIndex { get; private set; }

        protected SignalEventArgs Args() { return new SignalEventArgs(ArrayIndex); }
    }

    public class DigitalInput : SplusSignal
    {
        private ushort value;

        public DigitalInput(uint number, SplusObject owner) : base(number, 0, false) { Init(); }

        public DigitalInput(uint number, uint arrayBase, SplusObject owner) : base(number, arrayBase, true) { Init(); }

        private void Init()
        {
            OnDigitalPush = new HandlerList();
            OnDigitalRelease = new HandlerList();
            OnDigitalChange = new HandlerList();
        }

        public HandlerList OnDigitalPush { get; private set; }
        public HandlerList OnDigitalRelease { get; private set; }
        public HandlerList OnDigitalChange { get; private set; }

        /// <summary>A rise runs the push handlers, a fall the release handlers, and either the change handlers.</summary>
        public ushort Value
        {
            get { return value; }
            set
            {
                ushort next = (ushort)(value != 0 ? 1 : 0);
                if (next == this.value) return;
                this.value = next;
                (next == 1 ? OnDigitalPush : OnDigitalRelease).Run(Args());
                OnDigitalChange.Run(Args());
            }
        }
    }

    public class AnalogInput : SplusSignal
    {
        private ushort value;

        public AnalogInput(uint number, SplusObject owner) : base(number, 0, false) { OnAnalogChange = new HandlerList(); }

        public HandlerList OnAnalogChange { get; private set; }

        public short ShortValue { get { return unchecked((short)value); } }

        public ushort UshortValue
        {
            get { return value; }
            set { this.value = value; OnAnalogChange.Run(Args()); }
        }
    }

    public class StringInput : SplusSignal
    {
        private readonly int maxLength;
        private string value = "";

        public StringInput(uint number, int maxLength, SplusObject owner) : base(number, 0, false)
        {
            this.maxLength = maxLength;
            OnSerialChange = new HandlerList();
        }

        public HandlerList OnSerialChange { get; private set; }

        public void UpdateValue(string text)
        {
            value = text.Length > maxLength ? text.Substring(0, maxLength) : text;
            OnSerialChange.Run(Args());
        }

        public override string ToString() { return value; }
    }

    public delegate void OutputChangeHandler(SplusSignal output, string value);

    public abstract class SplusOutput : SplusSignal
    {
        protected SplusOutput(uint number) : base(number, 0, false) { }

        /// <summary>Raised on every change of the output's value.</summary>
        public event OutputChangeHandler OnOutputChange;

        protected void Changed(string value)
        {
            OutputChangeHandler handler = OnOutputChange;
            if (handler != null) handler(this, value);
        }
    }

    public class DigitalOutput : SplusOutput
    {
        private ushort value;

        public DigitalOutput(uint number, SplusObject owner) : base(number) { }

        /// <summary>Any nonzero value drives the output high.</summary>
        public ushort Value
        {
            get { return value; }
            set
            {
                ushort next = (ushort)(value != 0 ? 1 : 0);
                if (next == this.value) return;
                this.value = next;
                Changed(next.ToString());
            }
        }
    }

    public class AnalogOutput : SplusOutput
    {
        private ushort value;

        public AnalogOutput(uint number, SplusObject owner) : base(number) { }

        public ushort Value
        {
            get { return value; }
            set
            {
                if (value == this.value) return;
                this.value = value;
                Changed(value.ToString());
            }
        }
    }

    public class StringOutput : SplusOutput
    {
        private string value = "";

        public StringOutput(uint number, SplusObject owner) : base(number) { }

        public void UpdateValue(string text)
        {
            if (text == value) return;
            value = text;
            Changed(text);
        }

        public override string ToString() { return value; }
    }

    public class UShortParameter : SplusSignal
    {
        public UShortParameter(uint number, SplusObject owner) : base(number, 0, false) { }

        public ushort Value { get; set; }
    }

    public class StringParameter : SplusSignal
    {
        public StringParameter(uint number, uint arrayBase, SplusObject owner) : base(number, arrayBase, true) { Value = ""; }

        public string Value { get; set; }

        public static implicit operator string(StringParameter parameter) { return parameter.Value; }

        public override string ToString() { return Value; }
    }

    /// <summary>An array of signals, indexed from 1.</summary>
    public class InOutArray<T>
    {
        private readonly T[] items;

        public InOutArray(int size, SplusObject owner) { items = new T[size]; }

        public T this[uint index]
        {
            get { return items[index - 1]; }
            set { items[index - 1] = value; }
        }
    }

    public class SocketInfo
    {
        public SocketInfo(int socketCount, SplusObject owner) { }

        public string ResolveHostName(string hostName)
        {
            System.Net.IPAddress[] addresses = System.Net.Dns.GetHostAddresses(hostName);
            return addresses.Length > 0 ? addresses[0].ToString() : string.Empty;
        }
    }

    public static class InitialParametersClass
    {
        public static Func<string, string> ResolveHostName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SplusStructAttribute : Attribute
    {
        public SplusStructAttribute(int size, bool isNVRAM, bool isPersistent) { }
    }

    public class SplusStructureBase
    {
        public SplusStructureBase(SplusObject caller) { }

        public void PopulateCustomAttributeList(bool isNVRAM) { }
    }

    /// <summary>
    /// Base of a compiled SIMPL+ module. The host runs LogosSplusInitialize,
    /// LogosSimplSharpInitialize, then FunctionMain.
    /// </summary>
    public abstract class SplusObject
    {
        protected Dictionary<uint, DigitalInput> m_DigitalInputList = new Dictionary<uint, DigitalInput>();
        protected Dictionary<uint, DigitalOutput> m_DigitalOutputList = new Dictionary<uint, DigitalOutput>();
        protected Dictionary<uint, AnalogInput> m_AnalogInputList = new Dictionary<uint, AnalogInput>();
        protected Dictionary<uint, AnalogOutput> m_AnalogOutputList = new Dictionary<uint, AnalogOutput>();
        protected Dictionary<uint, StringInput> m_StringInputList = new Dictionary<uint, StringInput>();
        protected Dictionary<uint, StringOutput> m_StringOutputList = new Dictionary<uint, StringOutput>();
        protected Dictionary<uint, SplusSignal> m_ParameterList = new Dictionary<uint, SplusSignal>();

        protected SplusObject(string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType)
        {
            this.InstanceName = InstanceName;
        }

        public string InstanceName { get; private set; }

        public SplusStructureBase NVRAM { get; set; }

        public abstract object FunctionMain(object __obj__);

        public abstract void LogosSplusInitialize();

        public abstract void LogosSimplSharpInitialize();

        /// <summary>The host runs FunctionMain once the parameters are set, so there is nothing to wait for.</summary>
        protected void WaitForInitializationComplete() { }

        protected SplusExecutionContext SplusFunctionMainStartCode() { return new SplusExecutionContext(); }

        protected SplusExecutionContext SplusThreadStartCode(object eventInfo) { return new SplusExecutionContext(); }

        protected SplusExecutionContext SplusSimplSharpDelegateThreadStartCode() { return new SplusExecutionContext(); }

        protected void ObjectCatchHandler(Exception e)
        {
            Crestron.SimplSharp.ErrorLog.Exception(string.Format("{0}: error in module", InstanceName), e);
        }

        protected void ObjectFinallyHandler() { }

        protected void ObjectFinallyHandler(object eventInfo) { }

        protected int GetLastModifiedArrayIndex(SignalEventArgs args) { return Crestron.Logos.SplusLibrary.Functions.GetLastModifiedArrayIndex(args); }
    }
}

namespace Crestron.Logos.SplusLibrary
{
    public static class Functions
    {
        public static bool TestForTrue(int value) { return value != 0; }

        public static int BoolToInt(bool value) { return value ? 1 : 0; }

        /// <summary>Waits the given hundredths of a second.</summary>
        public static void Delay(int hundredths) { Thread.Sleep(hundredths * 10); }

        public static int GetLastModifiedArrayIndex(Crestron.Logos.SplusObjects.SignalEventArgs args) { return args.LastModifiedArrayIndex; }
    }
}
