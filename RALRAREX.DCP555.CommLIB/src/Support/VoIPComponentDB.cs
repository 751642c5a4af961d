/*
 * Holds a static table that maps each VoIPKeys value to a path template and format, built once in
 * the static constructor. GetVoIPMap returns the entry for a key, or null if there is none. The
 * caller then puts the channel number into {0} with UpdatePath.
 */
using System.Collections.Generic;
using LanriTo;

namespace RALRAREX.DCP555.CommLIB.Support
{
    public class VoIPComponentDB
    {
        /// <summary>
        /// Every entry is built with the two-argument constructor, so all are subscribable and none
        /// are priority-polled.
        /// </summary>
        private static Dictionary<VoIPKeys, Models.CommandMap> voipMaps = null;

        static VoIPComponentDB()
        {
            voipMaps = new Dictionary<VoIPKeys, Models.CommandMap>();

            // The action keys from Redial to Key all use the Number format.
            voipMaps.Add(VoIPKeys.Redial, new Models.CommandMap("/Config/VoIP/Channel_{0}_Redial", "Number"));
            voipMaps.Add(VoIPKeys.Hold, new Models.CommandMap("/Config/VoIP/Channel_{0}_Hold", "Number"));
            voipMaps.Add(VoIPKeys.Resume, new Models.CommandMap("/Config/VoIP/Channel_{0}_Resume", "Number"));
            voipMaps.Add(VoIPKeys.Answer, new Models.CommandMap("/Config/VoIP/Channel_{0}_Answer", "Number"));
            voipMaps.Add(VoIPKeys.Hangup, new Models.CommandMap("/Config/VoIP/Channel_{0}_Hangup", "Number"));
            voipMaps.Add(VoIPKeys.Dial, new Models.CommandMap("/Config/VoIP/Channel_{0}_Dial", "Number"));
            voipMaps.Add(VoIPKeys.Delete, new Models.CommandMap("/Config/VoIP/Channel_{0}_Delete", "Number"));
            voipMaps.Add(VoIPKeys.Key, new Models.CommandMap("/Config/VoIP/Channel_{0}_keyPress", "Number"));

            // CallState and CallStateText share one path and differ only in format, so the same
            // status can be read as a number or as text.
            voipMaps.Add(VoIPKeys.CallState, new Models.CommandMap("/Config/VoIP/Channel_{0}_CallStatus", "Number"));
            voipMaps.Add(VoIPKeys.CallStateText, new Models.CommandMap("/Config/VoIP/Channel_{0}_CallStatus", "Default"));

            voipMaps.Add(VoIPKeys.CallerID, new Models.CommandMap("/Config/VoIP/Channel_{0}_CallerId", "Default"));
            voipMaps.Add(VoIPKeys.DialString, new Models.CommandMap("/Config/VoIP/Channel_{0}_DialNum", "Default"));

            // The on/off style settings use the Norm format.
            voipMaps.Add(VoIPKeys.IncomingCall, new Models.CommandMap("/Config/VoIP/Channel_{0}_IncomingCall", "Norm"));
            voipMaps.Add(VoIPKeys.AutoAnswer, new Models.CommandMap("/Config/VoIP/Channel_{0}_AutoAnswer", "Norm"));
            voipMaps.Add(VoIPKeys.DoNotDisturb, new Models.CommandMap("/Config/VoIP/Channel_{0}_DND", "Norm"));

            // The Rings key maps to the AutoAnswerAfter path in Default format.
            voipMaps.Add(VoIPKeys.Rings, new Models.CommandMap("/Config/VoIP/Channel_{0}_AutoAnswerAfter", "Default"));
            voipMaps.Add(VoIPKeys.Registered, new Models.CommandMap("/Config/VoIP/Channel_{0}_AccountStatus", "Default"));
        }

        /// <summary>
        /// Returns null for a key without an entry; Dictionary.Add in the constructor would have
        /// thrown on a duplicate key.
        /// </summary>
        public static Models.CommandMap GetVoIPMap(VoIPKeys key)
        {
            if (voipMaps != null && voipMaps.ContainsKey(key))
                return voipMaps[key];
            else
                return null;
        }
    }
}
