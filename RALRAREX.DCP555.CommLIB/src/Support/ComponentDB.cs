/*
 * Holds three static lookup tables of path templates keyed by a ushort index, built once in the
 * static constructor. One table holds on/off style settings in Norm format. The other two hold the
 * same level paths under matching indices: the percent table uses Norm format with a 0 to 1 range,
 * and the DB table uses Number format with wider per-setting ranges. Callers fetch an entry by
 * index, getting null for an unknown index, and then put the channel number in with UpdatePath.
 */
using System;
using System.Collections.Generic;
using LanriTo;

namespace RALRAREX.DCP555.CommLIB.Support
{
    public class ComponentDB
    {
        /// <summary>
        /// Indices 0 to 21; every entry uses the two-argument CommandMap constructor, so
        /// subscribable is true and priorityPoll is false.
        /// </summary>
        private static Dictionary<ushort, Models.CommandMap> stateMaps = null;
        /// <summary>
        /// Uses the same indices 0 to 15 as levelsMapsPercent, so one index gives the same path in
        /// both tables with a different format and range.
        /// </summary>
        private static Dictionary<ushort, Models.CommandMap> levelsMapsDB = null;
        /// <summary>
        /// Every entry has Min 0 and Max 1.
        /// </summary>
        private static Dictionary<ushort, Models.CommandMap> levelsMapsPercent = null;

        /// <summary>
        /// Runs once before any static member is first used. Dictionary.Add throws on a duplicate
        /// key, so a new entry needs an unused index in its table.
        /// </summary>
        static ComponentDB()
        {
            stateMaps = new Dictionary<ushort, Models.CommandMap>();
            levelsMapsDB = new Dictionary<ushort, Models.CommandMap>();
            levelsMapsPercent = new Dictionary<ushort, Models.CommandMap>();

            //-- state Maps
            stateMaps.Add(0, new Models.CommandMap("/Config/Channel{0}Level/Mute", "Norm"));

            // Some templates write the channel as Channel_{0}_ and others as Channel{0}.
            // UpdatePath only substitutes the number, so each template must already match the
            // device path exactly.
            stateMaps.Add(1, new Models.CommandMap("/Config/MatrixRouter/Channel_{0}_AECEnable", "Norm"));
            stateMaps.Add(2, new Models.CommandMap("/Config/MatrixRouter/Channel_{0}_AGCEnable", "Norm"));

            stateMaps.Add(3, new Models.CommandMap("/Config/Channel{0}Compressor/Bypass", "Norm"));
            stateMaps.Add(4, new Models.CommandMap("/Config/Channel{0}PEQ/ParametricEQ", "Norm"));

            stateMaps.Add(5, new Models.CommandMap("/Config/AnalogSettings/Channel_{0}_PhantomPower", "Norm"));

            stateMaps.Add(6, new Models.CommandMap("/Config/Output{0}Level/Mute", "Norm"));
            stateMaps.Add(7, new Models.CommandMap("/Config/Output{0}PEQ/ParametricEQ", "Norm"));

            // Indices 8 to 11 give one entry per automixer number; only the input number goes into
            // the placeholder.
            stateMaps.Add(8, new Models.CommandMap("/Config/MatrixRouter/Input_{0}_AutoMixer_1_Mute", "Norm"));
            stateMaps.Add(9, new Models.CommandMap("/Config/MatrixRouter/Input_{0}_AutoMixer_2_Mute", "Norm"));
            stateMaps.Add(10, new Models.CommandMap("/Config/MatrixRouter/Input_{0}_AutoMixer_3_Mute", "Norm"));
            stateMaps.Add(11, new Models.CommandMap("/Config/MatrixRouter/Input_{0}_AutoMixer_4_Mute", "Norm"));

            // Indices 12 to 15 are automixer input connections and 16 to 19 are output
            // connections, again one index per automixer.
            stateMaps.Add(12, new Models.CommandMap("/Config/MatrixRouter/Automixer_1_Input_{0}_Connection", "Norm"));
            stateMaps.Add(13, new Models.CommandMap("/Config/MatrixRouter/Automixer_2_Input_{0}_Connection", "Norm"));
            stateMaps.Add(14, new Models.CommandMap("/Config/MatrixRouter/Automixer_3_Input_{0}_Connection", "Norm"));
            stateMaps.Add(15, new Models.CommandMap("/Config/MatrixRouter/Automixer_4_Input_{0}_Connection", "Norm"));

            stateMaps.Add(16, new Models.CommandMap("/Config/MatrixRouter/Automixer_1_Output_{0}_Connection", "Norm"));
            stateMaps.Add(17, new Models.CommandMap("/Config/MatrixRouter/Automixer_2_Output_{0}_Connection", "Norm"));
            stateMaps.Add(18, new Models.CommandMap("/Config/MatrixRouter/Automixer_3_Output_{0}_Connection", "Norm"));
            stateMaps.Add(19, new Models.CommandMap("/Config/MatrixRouter/Automixer_4_Output_{0}_Connection", "Norm"));

            stateMaps.Add(20, new Models.CommandMap("/Config/MatrixRouter/AutoMixer_{0}_MasterMute", "Norm"));

            stateMaps.Add(21, new Models.CommandMap("/Config/VoIP/Channel_{0}_TxMute", "Norm"));

            //--Percentage based
            levelsMapsPercent.Add(0, new Models.LevelCommandMap("/Config/Channel{0}Level/Level", "Norm", 0, 1));
            levelsMapsPercent.Add(1, new Models.LevelCommandMap("/Config/Output{0}Level/Gain", "Norm", 0, 1));

            levelsMapsPercent.Add(2, new Models.LevelCommandMap("/Config/AnalogSettings/Channel_{0}_InputGain", "Norm", 0, 1));

            levelsMapsPercent.Add(3, new Models.LevelCommandMap("/Config/MatrixRouter/Input_{0}_AutoMixer_1_Gain", "Norm", 0, 1));
            levelsMapsPercent.Add(4, new Models.LevelCommandMap("/Config/MatrixRouter/Input_{0}_AutoMixer_2_Gain", "Norm", 0, 1));
            levelsMapsPercent.Add(5, new Models.LevelCommandMap("/Config/MatrixRouter/Input_{0}_AutoMixer_3_Gain", "Norm", 0, 1));
            levelsMapsPercent.Add(6, new Models.LevelCommandMap("/Config/MatrixRouter/Input_{0}_AutoMixer_4_Gain", "Norm", 0, 1));

            levelsMapsPercent.Add(7, new Models.LevelCommandMap("/Config/MatrixRouter/AutoMixer_{0}_MasterGain", "Norm", 0, 1));

            levelsMapsPercent.Add(8, new Models.LevelCommandMap("/Config/VoIP/Channel_{0}_RXGain", "Norm", 0, 1));
            levelsMapsPercent.Add(9, new Models.LevelCommandMap("/Config/VoIP/Channel_{0}_TXGain", "Norm", 0, 1));
            levelsMapsPercent.Add(10, new Models.LevelCommandMap("/Config/VoIP/Channel_{0}_RingVolume", "Norm", 0, 1));
            levelsMapsPercent.Add(11, new Models.LevelCommandMap("/Config/VoIP/Channel_{0}_DTMFVolume", "Norm", 0, 1));

            // Entries 12 to 15 are the only percent entries built with subscribable false and
            // priorityPoll true; the DB table marks the same indices the same way.
            levelsMapsPercent.Add(12, new Models.LevelCommandMap("/Config/PeakMeters/In{0}InputLevel", "Norm", 0, 1, false, true));
            levelsMapsPercent.Add(13, new Models.LevelCommandMap("/Config/PeakMeters/In{0}OutputLevel", "Norm", 0, 1, false, true));
            levelsMapsPercent.Add(14, new Models.LevelCommandMap("/Config/PeakMeters/Out{0}InputLevel", "Norm", 0, 1, false, true));
            levelsMapsPercent.Add(15, new Models.LevelCommandMap("/Config/PeakMeters/Out{0}OutputLevel", "Norm", 0, 1, false, true));

            //--Level based
            levelsMapsDB.Add(0, new Models.LevelCommandMap("/Config/Channel{0}Level/Level", "Number", -80, 20));
            levelsMapsDB.Add(1, new Models.LevelCommandMap("/Config/Output{0}Level/Gain", "Number", -80, 20));

            // Input gain is the one DB entry whose range starts at 0 (0 to 30), while most channel
            // and output entries span -80 to 20.
            levelsMapsDB.Add(2, new Models.LevelCommandMap("/Config/AnalogSettings/Channel_{0}_InputGain", "Number", 0, 30));

            levelsMapsDB.Add(3, new Models.LevelCommandMap("/Config/MatrixRouter/Input_{0}_AutoMixer_1_Gain", "Number", -80, 20));
            levelsMapsDB.Add(4, new Models.LevelCommandMap("/Config/MatrixRouter/Input_{0}_AutoMixer_2_Gain", "Number", -80, 20));
            levelsMapsDB.Add(5, new Models.LevelCommandMap("/Config/MatrixRouter/Input_{0}_AutoMixer_3_Gain", "Number", -80, 20));
            levelsMapsDB.Add(6, new Models.LevelCommandMap("/Config/MatrixRouter/Input_{0}_AutoMixer_4_Gain", "Number", -80, 20));

            // The master gain entry tops out at 10 instead of 20.
            levelsMapsDB.Add(7, new Models.LevelCommandMap("/Config/MatrixRouter/AutoMixer_{0}_MasterGain", "Number", -80, 10));

            // The VoIP entries 8 to 11 use a narrower, symmetric range of -12 to 12.
            levelsMapsDB.Add(8, new Models.LevelCommandMap("/Config/VoIP/Channel_{0}_RXGain", "Number", -12, 12));
            levelsMapsDB.Add(9, new Models.LevelCommandMap("/Config/VoIP/Channel_{0}_TXGain", "Number", -12, 12));
            levelsMapsDB.Add(10, new Models.LevelCommandMap("/Config/VoIP/Channel_{0}_RingVolume", "Number", -12, 12));
            levelsMapsDB.Add(11, new Models.LevelCommandMap("/Config/VoIP/Channel_{0}_DTMFVolume", "Number", -12, 12));

            levelsMapsDB.Add(12, new Models.LevelCommandMap("/Config/PeakMeters/In{0}InputLevel", "Number", -80, 20, false, true));
            levelsMapsDB.Add(13, new Models.LevelCommandMap("/Config/PeakMeters/In{0}OutputLevel", "Number", -80, 20, false, true));
            levelsMapsDB.Add(14, new Models.LevelCommandMap("/Config/PeakMeters/Out{0}InputLevel", "Number", -80, 20, false, true));
            levelsMapsDB.Add(15, new Models.LevelCommandMap("/Config/PeakMeters/Out{0}OutputLevel", "Number", -80, 20, false, true));
        }

        /// <summary>
        /// Returns the entry, or null for an index with no entry. The null test on the dictionary
        /// only matters before the static constructor has run.
        /// </summary>
        public static Models.CommandMap GetStateMap(ushort Index)
        {
            if (stateMaps != null && stateMaps.ContainsKey(Index))
                return stateMaps[Index]; 
            else
                return null;
        }

        /// <summary>
        /// The return type is the base CommandMap, although every entry is a LevelCommandMap.
        /// Callers need a cast to read Min and Max.
        /// </summary>
        public static Models.CommandMap GetLevelPercentMap(ushort Index)
        {
            if (levelsMapsPercent != null && levelsMapsPercent.ContainsKey(Index))
                return levelsMapsPercent[Index];
            else
                return null;
        }

        /// <summary>
        /// Also returns the base type; the same cast is needed to read the Number-format range.
        /// </summary>
        public static Models.CommandMap GetLevelDBMap(ushort Index)
        {
            if (levelsMapsDB != null && levelsMapsDB.ContainsKey(Index))
                return levelsMapsDB[Index];
            else
                return null;
        }
    }
}
