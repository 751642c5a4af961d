/*
 * Describes how one device setting is addressed: a path template with a {0} placeholder for a
 * channel number, a format name, and flags for subscription and priority polling. LevelCommandMap
 * carries the same data plus a short Min and Max range.
 */
namespace RALRAREX.DCP555.CommLIB.Models
{
    public class CommandMap
    {
        public string path { get; private set; }
        public string format { get; private set; }
        public bool subscribable { get; private set; }
        public bool priorityPoll { get; private set; }
        
        /// <summary>
        /// The two-argument form defaults subscribable to true and priorityPoll to false.
        /// </summary>
        public CommandMap(string path, string format)
        {
            this.path = path;
            this.format = format;
            subscribable = true;
            priorityPoll = false;
        }

        public CommandMap(string path, string format, bool subscribable)
        {
            this.path = path;
            this.format = format;
            this.subscribable = subscribable;
            priorityPoll = false;
        }

        public CommandMap(string path, string format, bool subscribable, bool priority)
        {
            this.path = path;
            this.format = format;
            this.subscribable = subscribable;
            priorityPoll = priority;
        }

        /// <summary>
        /// Fills {0} with val, so "/Config/Output{0}Level/Mute" with 3 gives
        /// "/Config/Output3Level/Mute". If string.Format throws, for example on stray braces, the
        /// template comes back unchanged.
        /// </summary>
        public string UpdatePath(ushort val)
        {
            try
            {
                return string.Format(path, val);
            }
            catch
            {
                return path;
            }
        }
    }


    /// <summary>
    /// Each constructor chains to the base constructor with the same flag arguments and then stores
    /// the range.
    /// </summary>
    public class LevelCommandMap : Models.CommandMap
    {
        public short Min { get; private set; }
        public short Max { get; private set; }

        public LevelCommandMap(string path, string format,short min, short max)
            : base(path, format)
        {
            Min = min;
            Max = max;
        }

        public LevelCommandMap(string path, string format, short min, short max, bool subscribable)
            : base(path, format, subscribable)
        {
            Min = min;
            Max = max;
        }

        public LevelCommandMap(string path, string format, short min, short max, bool subscribable, bool priorityPoll)
            : base(path, format, subscribable, priorityPoll)
        {
            Min = min;
            Max = max;
        }
    }
}
