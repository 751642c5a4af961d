/*
 * Stores and reads typed values in the Crestron data store under a key that is the MD5 digest of
 * the caller's key, formatted by MD5Util.MD5Hash as 16 bytes times two hex digits, a 32-character
 * lowercase string. Set and Get both initialize the store, then branch first on Local or Global
 * and then on the exact type T, calling the matching typed store method. Seven types are handled:
 * bool, double, int, long, string, uint and ulong. Because both methods hash the key the same way,
 * a value written with Set<T> is read back by Get<T> only when T, the store type and the key
 * string all match.
 */
using LanriTo.Debugger;

using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronDataStore;
using System;

namespace LanriTo
{
    /// <summary>
    /// Allows for Setting/Getting to the CrestronDataStore
    /// </summary>
    public static class DataStoreUtil
    {
        /// <summary>
        /// Sets a key to value in the Crestron Data Store.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="type">
        /// <para>DataStoreType.Local => Data Isn't Persistanly Retained</para>
        /// <para>DataStoreType.Global => Data is Persistanly Retained</para>
        /// </param>
        /// <param name="key">Key</param>
        /// <param name="value">Value</param>
        public static void Set<T>(DataStoreType type, string key, T value)
        {
            // Any exception from hashing, initialization or the store call is caught below, so Set
            // never throws to its caller and gives no sign of failure.
            try
            {
                // For value types this test always passes; it only stops a null string, which is
                // then not written at all.
                if (value != null)
                {
                    // Initialization runs on every call, so callers need no separate setup step
                    // before the first Set or Get.
                    CrestronDataStoreStatic.InitCrestronDataStore();
                    // Matching uses exact type equality with no widening: Set<short>(type, "k", 5)
                    // or a nullable such as int? (whose typeof is Nullable<int>) matches no branch
                    // and stores nothing.
                    Type valueType = typeof(T);
                    // An enum value other than Local or Global matches neither case, so nothing is
                    // written.
                    switch (type)
                    {
                        case DataStoreType.Local:
                            // Each Convert call here receives a boxed value already of the target
                            // type, so it returns the same value unchanged.
                            if (valueType == typeof(bool))
                                CrestronDataStoreStatic.SetLocalBoolValue(MD5Util.MD5Hash(key), Convert.ToBoolean(value));
                            else if (valueType == typeof(double))
                                CrestronDataStoreStatic.SetLocalDoubleValue(MD5Util.MD5Hash(key), Convert.ToDouble(value));
                            else if (valueType == typeof(int))
                                CrestronDataStoreStatic.SetLocalIntValue(MD5Util.MD5Hash(key), Convert.ToInt32(value));
                            else if (valueType == typeof(long))
                                CrestronDataStoreStatic.SetLocalLongValue(MD5Util.MD5Hash(key), Convert.ToInt64(value));
                            else if (valueType == typeof(string))
                                CrestronDataStoreStatic.SetLocalStringValue(MD5Util.MD5Hash(key), Convert.ToString(value));
                            else if (valueType == typeof(uint))
                                CrestronDataStoreStatic.SetLocalUintValue(MD5Util.MD5Hash(key), Convert.ToUInt32(value));
                            else if (valueType == typeof(ulong))
                                CrestronDataStoreStatic.SetLocalULongValue(MD5Util.MD5Hash(key), Convert.ToUInt64(value));
                            // Reached after a write or when T is none of the seven types; in the
                            // latter case the call silently does nothing.
                            break;
                        // Uses the Global family of calls; Get must be given Global too to reach
                        // values stored here.
                        case DataStoreType.Global:
                            if (valueType == typeof(bool))
                                CrestronDataStoreStatic.SetGlobalBoolValue(MD5Util.MD5Hash(key), Convert.ToBoolean(value));
                            else if (valueType == typeof(double))
                                CrestronDataStoreStatic.SetGlobalDoubleValue(MD5Util.MD5Hash(key), Convert.ToDouble(value));
                            else if (valueType == typeof(int))
                                CrestronDataStoreStatic.SetGlobalIntValue(MD5Util.MD5Hash(key), Convert.ToInt32(value));
                            else if (valueType == typeof(long))
                                CrestronDataStoreStatic.SetGlobalLongValue(MD5Util.MD5Hash(key), Convert.ToInt64(value));
                            else if (valueType == typeof(string))
                                CrestronDataStoreStatic.SetGlobalStringValue(MD5Util.MD5Hash(key), Convert.ToString(value));
                            else if (valueType == typeof(uint))
                                CrestronDataStoreStatic.SetGlobalUintValue(MD5Util.MD5Hash(key), Convert.ToUInt32(value));
                            else if (valueType == typeof(ulong))
                                CrestronDataStoreStatic.SetGlobalULongValue(MD5Util.MD5Hash(key), Convert.ToUInt64(value));
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Failures go to the console rather than to DebuggerUtil, so they print even when
                // debugging is off.
                CrestronConsole.PrintLine(string.Format("LanriTo.DataStoreUtil.Set.Exception[{0}]", e.Message));
            }
        }

        /// <summary>
        /// Gets a key's value from the Crestron Data Store.
        /// </summary>
        /// <typeparam name="T">Value type to retreive</typeparam>
        /// <param name="type">Data Type to retreive from the data store - (I.E. Global or Local)</param>
        /// <param name="key">Key whose value will be retreived</param>
        /// <returns></returns>
        public static T Get<T>(DataStoreType type, string key)
        {
            // Mirrors Set: same initialization, same key hashing and same exact-type dispatch, so
            // Get<T> pairs only with a Set<T> of identical T.
            try
            {
                CrestronDataStoreStatic.InitCrestronDataStore();
                // As in Set, a T outside the seven supported types, or a nullable one, falls
                // through to default(T).
                Type valueType = typeof(T);
                switch (type)
                {
                    case DataStoreType.Local:
                        if (valueType == typeof(bool))
                        {
                            bool value;
                            // The out value is returned as the call supplies it; the call's return
                            // value is not examined.
                            CrestronDataStoreStatic.GetLocalBoolValue(MD5Util.MD5Hash(key), out value);
                            // Boxing to Object and then casting to T is needed because C# will not
                            // cast a bool straight to a generic T; it cannot fail here since this
                            // branch runs only when T is bool.
                            return (T)((Object)value);
                        }
                        else if (valueType == typeof(double))
                        {
                            double value;
                            CrestronDataStoreStatic.GetLocalDoubleValue(MD5Util.MD5Hash(key), out value);
                            return (T)((Object)value);
                        }
                        else if (valueType == typeof(int))
                        {
                            int value;
                            CrestronDataStoreStatic.GetLocalIntValue(MD5Util.MD5Hash(key), out value);
                            return (T)((Object)value);
                        }
                        else if (valueType == typeof(long))
                        {
                            long value;
                            CrestronDataStoreStatic.GetLocalLongValue(MD5Util.MD5Hash(key), out value);
                            return (T)((Object)value);
                        }
                        else if (valueType == typeof(string))
                        {
                            string value;
                            // For string, the unbox step is a plain reference cast, so a null from
                            // the store comes back as null.
                            CrestronDataStoreStatic.GetLocalStringValue(MD5Util.MD5Hash(key), out value);
                            return (T)((Object)value);
                        }
                        else if (valueType == typeof(uint))
                        {
                            uint value;
                            CrestronDataStoreStatic.GetLocalUintValue(MD5Util.MD5Hash(key), out value);
                            return (T)((Object)value);
                        }
                        else if (valueType == typeof(ulong))
                        {
                            ulong value;
                            CrestronDataStoreStatic.GetLocalULongValue(MD5Util.MD5Hash(key), out value);
                            return (T)((Object)value);
                        }
                        // Only reached when T matched none of the Local branches above.
                        break;
                    case DataStoreType.Global:
                        if (valueType == typeof(bool))
                        {
                            bool value;
                            CrestronDataStoreStatic.GetGlobalBoolValue(MD5Util.MD5Hash(key), out value);
                            return (T)((Object)value);
                        }
                        else if (valueType == typeof(double))
                        {
                            double value;
                            CrestronDataStoreStatic.GetGlobalDoubleValue(MD5Util.MD5Hash(key), out value);
                            return (T)((Object)value);
                        }
                        else if (valueType == typeof(int))
                        {
                            int value;
                            CrestronDataStoreStatic.GetGlobalIntValue(MD5Util.MD5Hash(key), out value);
                            return (T)((Object)value);
                        }
                        else if (valueType == typeof(long))
                        {
                            long value;
                            CrestronDataStoreStatic.GetGlobalLongValue(MD5Util.MD5Hash(key), out value);
                            return (T)((Object)value);
                        }
                        else if (valueType == typeof(string))
                        {
                            string value;
                            CrestronDataStoreStatic.GetGlobalStringValue(MD5Util.MD5Hash(key), out value);
                            return (T)((Object)value);
                        }
                        else if (valueType == typeof(uint))
                        {
                            uint value;
                            CrestronDataStoreStatic.GetGlobalUintValue(MD5Util.MD5Hash(key), out value);
                            return (T)((Object)value);
                        }
                        else if (valueType == typeof(ulong))
                        {
                            ulong value;
                            CrestronDataStoreStatic.GetGlobalULongValue(MD5Util.MD5Hash(key), out value);
                            return (T)((Object)value);
                        }
                        // Only reached when T matched none of the Global branches above.
                        break;
                }
                // Result for an unsupported T or an unmatched store type: false for bool, 0 for
                // the numeric types, null for string or any reference type.
                return default(T);
            }
            catch (Exception e)
            {
                // Logged under the Get label, so console output tells read failures apart from
                // write failures.
                CrestronConsole.PrintLine(string.Format("LanriTo.DataStoreUtil.Get.Exception[{0}]", e.Message));
                // A failed read returns the same default as an unsupported type, so a stored false
                // or 0 cannot be told apart from an error by the return value alone.
                return default(T);
            }
        }
    }
}
