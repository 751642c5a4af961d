// Stand-in for the Crestron SIMPL# data store (Crestron.SimplSharp.CrestronDataStore): a local and
// a global table kept in memory for the life of the program. Only the members the project calls.
using System.Collections.Generic;

namespace Crestron.SimplSharp.CrestronDataStore
{
    public static class CrestronDataStoreStatic
    {
        private static readonly Dictionary<string, object> local = new Dictionary<string, object>();
        private static readonly Dictionary<string, object> global = new Dictionary<string, object>();

        /// <summary>
        /// Does nothing here. The real store must be initialized before use and returns an error
        /// code, whereas this method returns nothing.
        /// </summary>
        public static void InitCrestronDataStore() { }

        private static void set(Dictionary<string, object> table, string tag, object value)
        {
            lock (table) table[tag] = value;
        }

        private static void get<T>(Dictionary<string, object> table, string tag, out T value)
        {
            object stored;
            lock (table)
                value = (table.TryGetValue(tag, out stored) && stored is T) ? (T)stored : default(T);
        }

        public static void SetLocalBoolValue(string tag, bool value) { set(local, tag, value); }
        public static void SetLocalDoubleValue(string tag, double value) { set(local, tag, value); }
        public static void SetLocalIntValue(string tag, int value) { set(local, tag, value); }
        public static void SetLocalLongValue(string tag, long value) { set(local, tag, value); }
        public static void SetLocalStringValue(string tag, string value) { set(local, tag, value); }
        public static void SetLocalUintValue(string tag, uint value) { set(local, tag, value); }
        public static void SetLocalULongValue(string tag, ulong value) { set(local, tag, value); }

        public static void SetGlobalBoolValue(string tag, bool value) { set(global, tag, value); }
        public static void SetGlobalDoubleValue(string tag, double value) { set(global, tag, value); }
        public static void SetGlobalIntValue(string tag, int value) { set(global, tag, value); }
        public static void SetGlobalLongValue(string tag, long value) { set(global, tag, value); }
        public static void SetGlobalStringValue(string tag, string value) { set(global, tag, value); }
        public static void SetGlobalUintValue(string tag, uint value) { set(global, tag, value); }
        public static void SetGlobalULongValue(string tag, ulong value) { set(global, tag, value); }

        public static void GetLocalBoolValue(string tag, out bool value) { get(local, tag, out value); }
        public static void GetLocalDoubleValue(string tag, out double value) { get(local, tag, out value); }
        public static void GetLocalIntValue(string tag, out int value) { get(local, tag, out value); }
        public static void GetLocalLongValue(string tag, out long value) { get(local, tag, out value); }
        public static void GetLocalStringValue(string tag, out string value) { get(local, tag, out value); }
        public static void GetLocalUintValue(string tag, out uint value) { get(local, tag, out value); }
        public static void GetLocalULongValue(string tag, out ulong value) { get(local, tag, out value); }

        public static void GetGlobalBoolValue(string tag, out bool value) { get(global, tag, out value); }
        public static void GetGlobalDoubleValue(string tag, out double value) { get(global, tag, out value); }
        public static void GetGlobalIntValue(string tag, out int value) { get(global, tag, out value); }
        public static void GetGlobalLongValue(string tag, out long value) { get(global, tag, out value); }
        public static void GetGlobalStringValue(string tag, out string value) { get(global, tag, out value); }
        public static void GetGlobalUintValue(string tag, out uint value) { get(global, tag, out value); }
        public static void GetGlobalULongValue(string tag, out ulong value) { get(global, tag, out value); }
    }
}
