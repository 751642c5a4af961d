using LanriTo.Debugger;

using Crestron.SimplSharp;
using Crestron.SimplSharp.Net.Http;
using Crestron.SimplSharp.Net.Https;
using System.Collections.Generic;









namespace LanriTo
{
    /// <summary>
    /// Contains necessary components to make an Web Request! 
    /// This class is not a singleton and is used to hold other data to make a request.
    /// </summary>
    public class WebRequest
    {
        /// <summary>
        /// Request Type (i.e. DELETE, GET, PATCH, POST, PUT, etc.)
        /// </summary>
        public object type { get; private set; }
        /// <summary>
        /// Request Path (i.e. http://www.example.com/resource?=exampleQuery)
        /// </summary>
        public string path { get; private set; }
        /// <summary>
        /// Request Data (i.e. Hello World)
        /// </summary>
        public string data { get; private set; }
        /// <summary>
        /// Request Timeout - Default 10s
        /// </summary>
        public int timeOut { get; private set; }
        /// <summary>
        /// Request Timeout Enabled
        /// </summary>
        public bool timeOutEnabled { get; private set; }
        /// <summary>
        /// Request Keep-Alive Enabled
        /// </summary>
        public bool keepAlive { get; private set; }
        /// <summary>
        /// Request Peer Verification
        /// </summary>
        public bool peerVerification { get; private set; }
        /// <summary>
        /// Request Host Verification
        /// </summary>
        public bool hostVerification { get; private set; }
        /// <summary>
        /// Request HTTP/S Headers
        /// </summary>
        public List<object> headers { get; private set; }

        #region Constructors
        /// <summary>
        /// Constructs a WebRequest object
        /// [Best Practice is Construct New Object First]
        /// </summary>
        /// <param name="type">What method is being used? (i.e. DELETE, GET, PATCH, POST, PUT, etc.)</param>
        /// <param name="path">What path is being used? (i.e. http://www.example.com/resource)</param>
        public WebRequest(object type, string path)
        {
            // Defaults shared by the simpler constructors: no body, a 10 second timeout that is
            // off, keep-alive off, and both verifications off.
            this.type = type;
            this.path = path;
            this.data = string.Empty;
            // The value 10 is seconds, going by the parameter comments; it has no effect while
            // timeOutEnabled is false.
            this.timeOut = 10;
            this.timeOutEnabled = false;
            this.keepAlive = false;
            this.peerVerification = false;
            this.hostVerification = false;
            // A fresh list is created here, so AddHttpHeader and AddHttpsHeader can be called
            // straight away.
            this.headers = new List<object>();
        }
        /// <summary>
        /// Constructs a WebRequest object
        /// [Best Practice is Construct New Object First]
        /// </summary>
        /// <param name="type">What method is being used? (i.e. DELETE, GET, PATCH, POST, PUT, etc.)</param>
        /// <param name="path">What path is being used? (i.e. http://www.example.com/resource)</param>
        /// <param name="headers">=> What headers to add to the request</param>
        public WebRequest(object type, string path, List<object> headers)
        {
            this.type = type;
            this.path = path;
            this.data = string.Empty;
            this.timeOut = 10;
            this.timeOutEnabled = false;
            this.keepAlive = false;
            this.peerVerification = false;
            this.hostVerification = false;
            // The caller's list is stored as given, not copied, so later header adds show up in
            // the caller's list as well; a null list makes AddHttpHeader throw.
            this.headers = headers;
        }

        /// <summary>
        /// Constructs a WebRequest object
        /// [Best Practice is Construct New Object First]
        /// </summary>
        /// <param name="type">What method is being used? (i.e. DELETE, GET, PATCH, POST, PUT, etc.)</param>
        /// <param name="path">What path is being used? (i.e. http://www.example.com/resource)</param>
        /// <param name="timeOut">What is the request timeout? [Default: 10 Seconds]</param>
        /// <param name="timeOutEnabled">Is the Request Timeout Enabled?</param>
        /// <param name="keepAlive">Is the Keep-Alive Enabled?</param>
        public WebRequest(object type, string path, int timeOut, bool timeOutEnabled, bool keepAlive)
        {
            this.type = type;
            this.path = path;
            this.data = string.Empty;
            this.timeOut = timeOut;
            this.timeOutEnabled = timeOutEnabled;
            this.keepAlive = keepAlive;
            this.peerVerification = false;
            this.hostVerification = false;
            this.headers = new List<object>();
        }
        /// <summary>
        /// Constructs a WebRequest object
        /// [Best Practice is Construct New Object First]
        /// </summary>
        /// <param name="type">What method is being used? (i.e. DELETE, GET, PATCH, POST, PUT, etc.)</param>
        /// <param name="path">What path is being used? (i.e. http://www.example.com/resource)</param>
        /// <param name="timeOut">What is the request timeout? [Default: 10 Seconds]</param>
        /// <param name="timeOutEnabled">Is the Request Timeout Enabled?</param>
        /// <param name="keepAlive">Is the Keep-Alive Enabled?</param>
        /// <param name="headers">What headers to add to the request</param>
        public WebRequest(object type, string path, int timeOut, bool timeOutEnabled, bool keepAlive, List<object> headers)
        {
            this.type = type;
            this.path = path;
            this.data = string.Empty;
            this.timeOut = timeOut;
            this.timeOutEnabled = timeOutEnabled;
            this.keepAlive = keepAlive;
            this.peerVerification = false;
            this.hostVerification = false;
            // Passing null for headers leaves the property null, and AddHttpHeader and
            // AddHttpsHeader will then throw.
            this.headers = headers;
        }


        /// <summary>
        /// Constructs a WebRequest object
        /// [Best Practice is Construct New Object First]
        /// </summary>
        /// <param name="type">What method is being used? (i.e. DELETE, GET, PATCH, POST, PUT, etc.)</param>
        /// <param name="path">What path is being used? (i.e. http://www.example.com/resource)</param>
        /// <param name="timeOut">What is the request timeout? [Default: 10 Seconds]</param>
        /// <param name="timeOutEnabled">Is the Request Timeout Enabled?</param>
        /// <param name="keepAlive">Is the Keep-Alive Enabled?</param>
        /// <param name="peerVerification">Is the Peer Verification Enabled?</param>
        /// <param name="hostVerification">Is the Host Verification Enabled?</param>
        /// <param name="headers">What headers to add to the request</param>
        public WebRequest(object type, string path, int timeOut, bool timeOutEnabled, bool keepAlive, bool peerVerification, bool hostVerification, List<object> headers)
        {
            // These assignments are plain property sets, so the catch here does not change what
            // the object holds.
            try
            {
                this.type = type;
                this.path = path;
                this.data = string.Empty;
                this.timeOut = timeOut;
                this.timeOutEnabled = timeOutEnabled;
                this.keepAlive = keepAlive;
                this.peerVerification = peerVerification;
                this.hostVerification = hostVerification;
                // The headers list is shared with the caller rather than copied.
                this.headers = headers;
            }
            catch (System.Exception)
            {
            }
        }


        /// <summary>
        /// Constructs a WebRequest object
        /// [Best Practice is Construct New Object First]
        /// </summary>
        /// <param name="type">What method is being used? (i.e. DELETE, GET, PATCH, POST, PUT, etc.)</param>
        /// <param name="path">What path is being used? (i.e. http://www.example.com/resource)</param>
        /// <param name="data">What data will be sent in the request? (i.e. Hello World)</param>
        public WebRequest(object type, string path, string data)
        {
            try
            {
                this.type = type;
                this.path = path;
                // A null data argument is stored as null, unlike the constructors without data,
                // which set an empty string.
                this.data = data;
                this.timeOut = 10;
                this.timeOutEnabled = false;
                this.keepAlive = false;
                this.peerVerification = false;
                this.hostVerification = false;
                this.headers = new List<object>();
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Constructs a WebRequest object
        /// [Best Practice is Construct New Object First]
        /// </summary>
        /// <param name="type">What method is being used? (i.e. DELETE, GET, PATCH, POST, PUT, etc.)</param>
        /// <param name="path">What path is being used? (i.e. http://www.example.com/resource)</param>
        /// <param name="data">What data will be sent in the request? (i.e. Hello World)</param>
        /// <param name="headers">=> What headers to add to the request</param>
        public WebRequest(object type, string path, string data, List<object> headers)
        {
            try
            {
                this.type = type;
                this.path = path;
                this.data = data;
                this.timeOut = 10;
                this.timeOutEnabled = false;
                this.keepAlive = false;
                this.peerVerification = false;
                this.hostVerification = false;
                // The caller's list is kept as given, so it must be non-null before headers are
                // added.
                this.headers = headers;
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Constructs an WebRequest object
        /// [Best Practice is Construct New Object First]
        /// </summary>
        /// <param name="type">What method is being used? (i.e. DELETE, GET, PATCH, POST, PUT, etc.)</param>
        /// <param name="path">What path is being used? (i.e. http://www.example.com/resource)</param>
        /// <param name="data">What data will be sent in the request? (i.e. Hello World)</param>
        /// <param name="timeOut">What is the request timeout? [Default: 10 Seconds]</param>
        /// <param name="timeOutEnabled">Is the Request Timeout Enabled?</param>
        /// <param name="keepAlive">Is the Keep-Alive Enabled?</param>
        public WebRequest(object type, string path, string data, int timeOut, bool timeOutEnabled, bool keepAlive)
        {
            try
            {
                this.type = type;
                this.path = path;
                this.data = data;
                this.timeOut = timeOut;
                this.timeOutEnabled = timeOutEnabled;
                this.keepAlive = keepAlive;
                this.peerVerification = false;
                this.hostVerification = false;
                // A new empty list is used because this overload takes no headers.
                this.headers = new List<object>();
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Constructs an WebRequest object
        /// [Best Practice is Construct New Object First]
        /// </summary>
        /// <param name="type">What method is being used? (i.e. DELETE, GET, PATCH, POST, PUT, etc.)</param>
        /// <param name="path">What path is being used? (i.e. http://www.example.com/resource)</param>
        /// <param name="data">What data will be sent in the request? (i.e. Hello World)</param>
        /// <param name="timeOut">What is the request timeout? [Default: 10 Seconds]</param>
        /// <param name="timeOutEnabled">Is the Request Timeout Enabled?</param>
        /// <param name="keepAlive">Is the Keep-Alive Enabled?</param>
        /// <param name="headers">=> What headers to add to the request</param>
        public WebRequest(object type, string path, string data, int timeOut, bool timeOutEnabled, bool keepAlive, List<object> headers)
        {
            try
            {
                this.type = type;
                this.path = path;
                this.data = data;
                this.timeOut = timeOut;
                this.timeOutEnabled = timeOutEnabled;
                this.keepAlive = keepAlive;
                this.peerVerification = false;
                this.hostVerification = false;
                // A null list here makes later header adds throw.
                this.headers = headers;
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Constructs an WebRequest object
        /// [Best Practice is Construct New Object First]
        /// </summary>
        /// <param name="type">What method is being used? (i.e. DELETE, GET, PATCH, POST, PUT, etc.)</param>
        /// <param name="path">What path is being used? (i.e. http://www.example.com/resource)</param>
        /// <param name="data">What data will be sent in the request? (i.e. Hello World)</param>
        /// <param name="timeOut">What is the request timeout? [Default: 10 Seconds]</param>
        /// <param name="timeOutEnabled">Is the Request Timeout Enabled?</param>
        /// <param name="keepAlive">Is the Keep-Alive Enabled?</param>
        /// <param name="peerVerification">Is the Peer Verification Enabled?</param>
        /// <param name="hostVerification">Is the Host Verification Enabled?</param>
        /// <param name="headers">=> What headers to add to the request</param>
        public WebRequest(object type, string path, string data, int timeOut, bool timeOutEnabled, bool keepAlive, bool peerVerification, bool hostVerification, List<object> headers)
        {
            try
            {
                this.type = type;
                this.path = path;
                this.data = data;
                this.timeOut = timeOut;
                this.timeOutEnabled = timeOutEnabled;
                this.keepAlive = keepAlive;
                this.peerVerification = peerVerification;
                this.hostVerification = hostVerification;
                // Peer and host verification are set from the arguments only in this overload and
                // the one without data; every other overload leaves both false.
                this.headers = headers;
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Add request data to a WebRequest so no null pointer exceptions happen
        /// </summary>
        /// <param name="data">What data will be sent in the request? (i.e. Hello World)</param>
        public void AddData(string data) { this.data = data; }
        /// <summary>
        /// Adds a Header For HTTP
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void AddHttpHeader(string name, string value)
        {
            // Headers are kept as object so HTTP and HTTPS header types can share one list; the
            // sender has to pick the right type for its scheme.
            this.headers.Add(new HttpHeader(name, value));
        }
        /// <summary>
        /// Adds a Header For HTTPS
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void AddHttpsHeader(string name, string value)
        {
            // An HTTPS header goes into the same list as HTTP headers, so mixing the two in one
            // request relies on the sender to filter them.
            this.headers.Add(new HttpsHeader(name, value));
        }

        #endregion

        /// <summary>
        /// Returns the WebRequest as a string.
        /// </summary>
        /// <returns></returns>
        public override string ToString() { return string.Format("Type: {0} | Path: {1} | Data: {2}", this.type.ToString(), this.path, this.data); }
    }
}
