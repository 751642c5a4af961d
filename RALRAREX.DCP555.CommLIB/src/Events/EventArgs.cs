/*
 * Event signatures and payload classes that component states and components use to pass on a
 * reported value. Each args object carries one read-only Payload, set at construction: a ushort, a
 * short or a string.
 */
using System;

namespace RALRAREX.DCP555.CommLIB.Events
{
    public delegate void UInt16EventHandler(object sender, UInt16EventArgs args);
    public delegate void Int16EventHandler(object sender, Int16EventArgs args);
    public delegate void StringEventHandler(object sender, StringEventArgs args);

    public class UInt16EventArgs : EventArgs
    {
        public UInt16EventArgs(ushort payload) { Payload = payload; }

        public ushort Payload { get; private set; }
    }

    public class Int16EventArgs : EventArgs
    {
        public Int16EventArgs(short payload) { Payload = payload; }

        public short Payload { get; private set; }
    }

    public class StringEventArgs : EventArgs
    {
        public StringEventArgs(string payload) { Payload = payload; }

        public string Payload { get; private set; }
    }
}
