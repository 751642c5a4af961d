namespace RALRAREX.DCP555.CommLIB.Models
{
    /// <summary>
    /// One path/value update read from a device line.
    /// </summary>
    public class ResponseBase
    {
        public string path { get; set; }
        public object value { get; set; }
        public string format { get; set; }

        public override string ToString()
        {
            return string.Format("{0} {1} {2}", path, format, value);
        }
    }

    /// <summary>
    /// A change the device publishes to a subscription.
    /// </summary>
    public class PublishResponse : ResponseBase
    {
    }

    /// <summary>
    /// The device's answer to a get, set or subscribe.
    /// </summary>
    public class RequestResponse : ResponseBase
    {
    }
}
