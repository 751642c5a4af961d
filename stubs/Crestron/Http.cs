// Stand-in for the Crestron SIMPL# HTTP and HTTPS clients (Crestron.SimplSharp.Net.Http and
// .Net.Https), dispatching through System.Net.Http. Only the members the project calls.
using System;
using System.Collections.Generic;
using System.Net.Security;
using Crestron.SimplSharp.CrestronIO;

namespace Crestron.SimplSharp.Net.Http
{
    public enum RequestType { Get, Post, Put, Delete, Head, Patch }

    public class UrlParser
    {
        /// <summary>
        /// Keeps only the text. The real parser also splits the URL into parts such as host, port
        /// and path.
        /// </summary>
        public UrlParser(string url) { Url = url; }

        public string Url { get; private set; }

        public override string ToString() { return Url; }
    }

    public class HttpHeader
    {
        public HttpHeader(string name, string value) { Name = name; Value = value; }

        public string Name { get; private set; }
        public string Value { get; private set; }
    }

    public class HttpHeaders
    {
        internal readonly List<KeyValuePair<string, string>> All = new List<KeyValuePair<string, string>>();

        public void AddHeader(HttpHeader header) { All.Add(new KeyValuePair<string, string>(header.Name, header.Value)); }
    }

    public class HttpClientRequest
    {
        public HttpClientRequest() { Header = new HttpHeaders(); }

        public UrlParser Url { get; set; }
        public RequestType RequestType { get; set; }
        public bool KeepAlive { get; set; }
        public HttpHeaders Header { get; private set; }
        public Stream ContentStream { get; set; }
    }

    public class HttpClientResponse
    {
        public int Code { get; internal set; }
        public string ContentString { get; internal set; }
        public Stream ContentStream { get; internal set; }
    }

    public class HttpClient
    {
        /// <summary>Seconds; applies only while TimeoutEnabled.</summary>
        public int Timeout { get; set; }
        public bool TimeoutEnabled { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        public HttpClientResponse Dispatch(HttpClientRequest request)
        {
            string body;
            int code = Dispatcher.Send(new System.Net.Http.HttpClientHandler(), request.RequestType.ToString(), request.Url.Url,
                request.KeepAlive, request.Header.All, request.ContentStream, TimeoutEnabled ? Timeout : 0, UserName, Password, out body);
            // ContentStream is rebuilt from the body after it was read as text, so a binary
            // response does not come back byte for byte as it would from the real client.
            return new HttpClientResponse { Code = code, ContentString = body, ContentStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(body)) };
        }
    }

    internal static class Dispatcher
    {
        internal static int Send(System.Net.Http.HttpClientHandler handler, string method, string url, bool keepAlive,
            List<KeyValuePair<string, string>> headers, Stream content, int timeout, string userName, string password, out string body)
        {
            using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient(handler))
            using (System.Net.Http.HttpRequestMessage message = new System.Net.Http.HttpRequestMessage(new System.Net.Http.HttpMethod(method.ToUpperInvariant()), url))
            {
                if (timeout > 0) client.Timeout = TimeSpan.FromSeconds(timeout);
                message.Headers.ConnectionClose = !keepAlive;
                if (method == "Post" && content != null)
                {
                    System.IO.MemoryStream copy = new System.IO.MemoryStream();
                    content.CopyTo(copy);
                    message.Content = new System.Net.Http.ByteArrayContent(copy.ToArray());
                }
                if (!string.IsNullOrEmpty(userName) || !string.IsNullOrEmpty(password))
                    message.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic",
                        Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(string.Format("{0}:{1}", userName, password))));
                foreach (KeyValuePair<string, string> header in headers)
                {
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                        message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                using (System.Net.Http.HttpResponseMessage response = client.Send(message))
                {
                    body = response.Content.ReadAsStringAsync().Result;
                    return (int)response.StatusCode;
                }
            }
        }
    }
}

namespace Crestron.SimplSharp.Net.Https
{
    public enum RequestType { Get, Post, Put, Delete, Head, Patch }

    public class HttpsHeader
    {
        public HttpsHeader(string name, string value) { Name = name; Value = value; }

        public string Name { get; private set; }
        public string Value { get; private set; }
    }

    public class HttpsHeaders
    {
        internal readonly List<KeyValuePair<string, string>> All = new List<KeyValuePair<string, string>>();

        public void AddHeader(HttpsHeader header) { All.Add(new KeyValuePair<string, string>(header.Name, header.Value)); }
    }

    public class HttpsClientRequest
    {
        public HttpsClientRequest() { Header = new HttpsHeaders(); }

        public Http.UrlParser Url { get; set; }
        public RequestType RequestType { get; set; }
        public bool KeepAlive { get; set; }
        public HttpsHeaders Header { get; private set; }
        public Stream ContentStream { get; set; }
    }

    public class HttpsClientResponse
    {
        public int Code { get; internal set; }
        public string ContentString { get; internal set; }
        public Stream ContentStream { get; internal set; }
    }

    public class HttpsClient
    {
        public int Timeout { get; set; }
        public bool TimeoutEnabled { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>Checks that the server's certificate chains to a trusted root.</summary>
        public bool PeerVerification { get; set; }
        /// <summary>Checks that the server's certificate names the host.</summary>
        public bool HostVerification { get; set; }

        public HttpsClientResponse Dispatch(HttpsClientRequest request)
        {
            System.Net.Http.HttpClientHandler handler = new System.Net.Http.HttpClientHandler();
            handler.ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) =>
            {
                if (!PeerVerification) errors &= ~(SslPolicyErrors.RemoteCertificateChainErrors | SslPolicyErrors.RemoteCertificateNotAvailable);
                if (!HostVerification) errors &= ~SslPolicyErrors.RemoteCertificateNameMismatch;
                return errors == SslPolicyErrors.None;
            };
            string body;
            int code = Http.Dispatcher.Send(handler, request.RequestType.ToString(), request.Url.Url,
                request.KeepAlive, request.Header.All, request.ContentStream, TimeoutEnabled ? Timeout : 0, UserName, Password, out body);
            return new HttpsClientResponse { Code = code, ContentString = body, ContentStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(body)) };
        }
    }
}
