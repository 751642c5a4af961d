using System.Globalization;
using RALRAREX.DCP555.CommLIB.Models;
using RALRAREX.DCP555.CommLIB.Support;

namespace RALRAREX.DCP555.CommLIB.ComponentStates
{
    /// <summary>
    /// One device value a component follows. A dB level and a percent level share one path and
    /// differ in format, so the key is the path and the format together.
    /// </summary>
    public abstract class ComponentState
    {
        protected ComponentState(string path, string format, bool query)
        {
            Path = path;
            Format = format;
            Query = query;
        }

        public string Path { get; private set; }
        public string Format { get; private set; }

        /// <summary>
        /// False for a fixed value that is never fetched from the device.
        /// </summary>
        public bool Query { get; private set; }

        public string Key
        {
            get { return MakeKey(Path, Format); }
        }

        public abstract bool HasValue { get; }

        public abstract void ProcessResponse(object value);

        public abstract void Clear();

        public GetCommand GetQueryCommand()
        {
            return (GetCommand)ProtocolUtil.BuildQuery(Path, Format);
        }

        public CommandBase GetSubscribeCommand()
        {
            return ProtocolUtil.BuildSubscribe(Path, Format);
        }

        public static string MakeKey(string path, string format)
        {
            return string.Format("{0}|{1}", path, format);
        }

        /// <summary>
        /// A value that is not a number reads as 0.
        /// </summary>
        protected static double ToNumber(object value)
        {
            double number;
            return double.TryParse(ToText(value), NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 0;
        }

        protected static string ToText(object value)
        {
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
