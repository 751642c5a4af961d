namespace LanriTo
{
    /// <summary>
    /// Holds data for Web Responses!
    /// </summary>
    public class WebResponse
    {
        /// <summary>
        /// Response HTTP Status code.
        /// </summary>
        public int code { get; private set; }
        /// <summary>
        /// Response data as a ByteBuffer.
        /// </summary>
        public ByteBuffer data { get; private set; }
        /// <summary>
        /// Response data as a string.
        /// </summary>
        public string dataString { get; private set; }

        #region Constructors
        /// <summary>
        /// Constructs an empty WebResponse.
        /// </summary>
        /// <returns>A WebResponse with code set to 0x80000000 and data set to ByteBuffer();</returns>
        public WebResponse() { this.code = int.MinValue; this.data = new ByteBuffer(); this.dataString = string.Empty; }
        /// <summary>
        /// Constructs a WebResponse.
        /// </summary>
        /// <param name="code">Response HTTP Status code.</param>
        /// <param name="data">Response HTTP data ByteBuffer.</param>
        public WebResponse(int code, ByteBuffer data) { this.code = code; this.data = data; this.dataString = string.Empty; }
        /// <summary>
        /// Constructs a WebResponse.
        /// </summary>
        /// <param name="code">Response HTTP Status code.</param>
        /// <param name="dataString">Response HTTP data string.</param>
        public WebResponse(int code, string dataString) { this.code = code; this.data = new ByteBuffer(); this.dataString = dataString; }
        /// <summary>
        /// Constructs a WebResponse.
        /// </summary>
        /// <param name="code">Response HTTP Status code.</param>
        /// <param name="data">Response HTTP data ByteBuffer.</param>
        /// <param name="dataString">Response HTTP data string.</param>
        public WebResponse(int code, ByteBuffer data, string dataString) { this.code = code; this.data = data; this.dataString = dataString; }
        #endregion

        /// <summary>
        /// Returns the WebResponse as a string.
        /// </summary>
        /// <returns></returns>
        public override string ToString() { return string.Format("Code: {0} | Data: {1} | DataSttring: {2}", this.code, this.data.ToString(), this.dataString); }
    }
}
