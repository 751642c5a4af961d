/*
 * Sends single HTTP or HTTPS requests to one host and wraps each reply in a WebResponse. The host,
 * optional port and optional credentials are fixed at construction. Each call builds the URL from
 * them plus the request's path, copies the timeout, keep-alive and header settings from the
 * WebRequest onto a fresh client and request, and dispatches it. Only Get and Post are sent; any
 * other type, a missing host, a null response or any exception yields an empty WebResponse instead
 * of an error.
 */
using System;
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.Net.Http;
using Crestron.SimplSharp.Net.Https;

namespace LanriTo
{
    public class WebService
    {
        private string ipAddress;
        /// <summary>
        /// Zero means no port is written into the URL, leaving the scheme's default.
        /// </summary>
        private ushort ipPort;
        private string username;
        /// <summary>
        /// Empty strings mean no credentials are set on the client.
        /// </summary>
        private string password;

        public WebService(string ipAddress)
        {
            this.ipAddress = ipAddress;
            this.ipPort = 0;
            this.username = string.Empty;
            this.password = string.Empty;
        }

        public WebService(string ipAddress, string username, string password)
        {
            this.ipAddress = ipAddress;
            this.ipPort = 0;
            this.username = username;
            this.password = password;
        }

        public WebService(string ipAddress, ushort ipPort)
        {
            this.ipAddress = ipAddress;
            this.ipPort = ipPort;
            this.username = string.Empty;
            this.password = string.Empty;
        }

        public WebService(string ipAddress, ushort ipPort, string username, string password)
        {
            this.ipAddress = ipAddress;
            this.ipPort = ipPort;
            this.username = username;
            this.password = password;
        }

        public string GetHttpUrl(WebRequest wr)
        {
            return this.BuildHttpUrl(wr.path);
        }

        private string BuildHttpUrl(string path)
        {
            if (string.IsNullOrEmpty(this.ipAddress))
                return null;

            if (this.ipPort > 0)
                return string.Format("http://{0}:{1}{2}", this.ipAddress, this.ipPort, path);

            else
                return string.Format("http://{0}{1}", this.ipAddress, path);
        }

        public string GetHttpsUrl(WebRequest wr)
        {
            return this.BuildHttpsUrl(wr.path);
        }

        /// <summary>
        /// Same layout as BuildHttpUrl, with the https scheme.
        /// </summary>
        private string BuildHttpsUrl(string path)
        {
            if (String.IsNullOrEmpty(ipAddress))
                return null;

            if (this.ipPort > 0)
                return string.Format("https://{0}:{1}{2}", this.ipAddress, this.ipPort, path);

            else
                return string.Format("https://{0}{1}", this.ipAddress, path);
        }

        public WebResponse SendHttpRequest(WebRequest wr)
        {
            try
            {
                string url = this.BuildHttpUrl(wr.path);

                if (string.IsNullOrEmpty(url))
                    return new WebResponse();
                // The request type must be the HTTP library's RequestType for the cast below to
                // succeed; an HTTPS type here returns an empty response.
                if (!(wr.type is Crestron.SimplSharp.Net.Http.RequestType))
                    return new WebResponse();

                HttpClient client = new HttpClient();
                client.Timeout = wr.timeOut;
                client.TimeoutEnabled = wr.timeOutEnabled;

                // Credentials are set only when non-empty, so a service built without them sends
                // none.
                if (!string.IsNullOrEmpty(this.username))
                    client.UserName = this.username;
                if (!string.IsNullOrEmpty(this.password))
                    client.Password = this.password;

                HttpClientRequest request = new HttpClientRequest();
                request.Url = new Crestron.SimplSharp.Net.Http.UrlParser(url);
                request.RequestType = (Crestron.SimplSharp.Net.Http.RequestType)wr.type;
                request.KeepAlive = wr.keepAlive;
                // Headers are held as plain objects, and anything that is not an HttpHeader is
                // skipped without error.
                foreach (object o in wr.headers)
                {
                    if (o is HttpHeader)
                    {
                        request.Header.AddHeader((HttpHeader)o);
                    }
                }
                // The body stream is attached for both Get and Post, but only Post writes into it.
                using (Stream s = new MemoryStream())
                {
                    request.ContentStream = s;

                    if (wr.type.Equals(Crestron.SimplSharp.Net.Http.RequestType.Post))
                    {
                        using (StreamWriter w = new StreamWriter(request.ContentStream))
                        {
                            w.Write(wr.data);
                            w.Flush();
                            // Rewinds after writing so the client reads the body from its start,
                            // not from the end of what was written.
                            request.ContentStream.Seek(0, SeekOrigin.Begin);

                            HttpClientResponse response = client.Dispatch(request);
                            if (response != null)
                            {
                                ByteBuffer buffer = new ByteBuffer();
                                // The reply body is kept twice: as the ContentString text and as
                                // bytes read from ContentStream into the buffer.
                                string res = response.ContentString;
                                using (StreamReader r = new StreamReader(response.ContentStream))
                                {
                                    buffer.Append(StringUtil.toByteArray(r.ReadToEnd()));
                                }

                                return new WebResponse(response.Code, buffer, res);
                            }
                        }
                    }
                    else if (wr.type.Equals(Crestron.SimplSharp.Net.Http.RequestType.Get))
                    {
                        // Get is dispatched with the empty body stream.
                        HttpClientResponse response = client.Dispatch(request);
                        if (response != null)
                        {
                            ByteBuffer buffer = new ByteBuffer();
                            string res = response.ContentString;
                            using (StreamReader r = new StreamReader(response.ContentStream))
                            {
                                buffer.Append(StringUtil.toByteArray(r.ReadToEnd()));
                            }

                            return new WebResponse(response.Code, buffer, res);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Reached for request types other than Post and Get, for a null response and after any
            // exception.
            return new WebResponse();
        }

        public WebResponse SendHttpsRequest(WebRequest wr)
        {
            try
            {
                string url = this.BuildHttpsUrl(wr.path);

                if (string.IsNullOrEmpty(url))
                    return new WebResponse();
                // Checks against the HTTPS library's RequestType, the counterpart of the check in
                // SendHttpRequest.
                if (!(wr.type is Crestron.SimplSharp.Net.Https.RequestType))
                    return new WebResponse();

                HttpsClient client = new HttpsClient();
                client.Timeout = wr.timeOut;
                client.TimeoutEnabled = wr.timeOutEnabled;
                // Certificate checks follow the WebRequest's peerVerification and hostVerification
                // flags on each call.
                client.PeerVerification = wr.peerVerification;
                client.HostVerification = wr.hostVerification;

                if (!string.IsNullOrEmpty(this.username))
                    client.UserName = this.username;
                if (!string.IsNullOrEmpty(this.password))
                    client.Password = this.password;

                HttpsClientRequest request = new HttpsClientRequest();
                request.Url = new Crestron.SimplSharp.Net.Http.UrlParser(url);
                request.RequestType = (Crestron.SimplSharp.Net.Https.RequestType)wr.type;
                request.KeepAlive = wr.keepAlive;
                // Only HttpsHeader objects are added here, so HttpHeader objects in the same list
                // are skipped.
                foreach (object o in wr.headers)
                {
                    if (o is HttpsHeader)
                    {
                        request.Header.AddHeader((HttpsHeader)o);
                    }
                }
                using (Stream s = new MemoryStream())
                {
                    request.ContentStream = s;

                    if (wr.type.Equals(Crestron.SimplSharp.Net.Https.RequestType.Post))
                    {
                        using (StreamWriter w = new StreamWriter(request.ContentStream))
                        {
                            w.Write(wr.data);
                            w.Flush();
                            // Rewinds so the client sends the body from its first byte.
                            request.ContentStream.Seek(0, SeekOrigin.Begin);

                            HttpsClientResponse response = client.Dispatch(request);
                            if (response != null)
                            {
                                ByteBuffer buffer = new ByteBuffer();
                                string res = response.ContentString;
                                using (StreamReader r = new StreamReader(response.ContentStream))
                                {
                                    buffer.Append(StringUtil.toByteArray(r.ReadToEnd()));
                                }

                                return new WebResponse(response.Code, buffer, res);
                            }
                        }
                    }
                    else if (wr.type.Equals(Crestron.SimplSharp.Net.Https.RequestType.Get))
                    {
                        HttpsClientResponse response = client.Dispatch(request);
                        if (response != null)
                        {
                            ByteBuffer buffer = new ByteBuffer();
                            string res = response.ContentString;
                            using (StreamReader r = new StreamReader(response.ContentStream))
                            {
                                buffer.Append(StringUtil.toByteArray(r.ReadToEnd()));
                            }

                            return new WebResponse(response.Code, buffer, res);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Reached for unsupported types, a null response or any exception.
            return new WebResponse();
        }
    }
}
