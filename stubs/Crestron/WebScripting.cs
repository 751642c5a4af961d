// Stand-in for the Crestron web server's scripting interface (Crestron.SimplSharp.WebScripting),
// serving its routes over real HTTP on 127.0.0.1 with System.Net.HttpListener. The control system
// serves them under /cws on its own web server; here the port comes from the setting CWS_PORT
// (an environment variable, 50080 when unset). Only the members the project calls.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace Crestron.SimplSharp.WebScripting
{
    public interface IHttpCwsHandler
    {
        void ProcessRequest(HttpCwsContext context);
    }

    public class HttpCwsRoute
    {
        public HttpCwsRoute(string url) { Url = url; }

        public string Url { get; private set; }
        public string Name { get; set; }
        public IHttpCwsHandler RouteHandler { get; set; }

        /// <summary>Matches "enable/{id}" against "enable/on", filling values with id = "on".</summary>
        internal bool Match(string path, Dictionary<string, object> values)
        {
            string[] template = Url.Trim('/').Split('/');
            string[] parts = path.Trim('/').Split('/');
            if (template.Length != parts.Length) return false;
            for (int i = 0; i < template.Length; i++)
            {
                if (template[i].StartsWith("{") && template[i].EndsWith("}"))
                    values[template[i].Trim('{', '}')] = Uri.UnescapeDataString(parts[i]);
                else if (!string.Equals(template[i], parts[i], StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            return true;
        }
    }

    public class HttpCwsRouteData
    {
        public HttpCwsRouteData() { Values = new Dictionary<string, object>(); }

        public Dictionary<string, object> Values { get; private set; }
    }

    public class HttpCwsRequest
    {
        public string HttpMethod { get; internal set; }
        public HttpCwsRouteData RouteData { get; internal set; }
    }

    public class HttpCwsResponse
    {
        private readonly HttpListenerResponse response;

        internal HttpCwsResponse(HttpListenerResponse response) { this.response = response; }

        public void Write(string text, bool endResponse)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            response.OutputStream.Write(bytes, 0, bytes.Length);
            if (endResponse) response.Close();
        }
    }

    public class HttpCwsContext
    {
        public HttpCwsRequest Request { get; internal set; }
        public HttpCwsResponse Response { get; internal set; }
    }

    public class HttpCwsServer : IDisposable
    {
        private readonly string prefix;
        private HttpListener listener;

        public HttpCwsServer(string path)
        {
            string port = Environment.GetEnvironmentVariable("CWS_PORT");
            prefix = string.Format("http://127.0.0.1:{0}/cws{1}/", string.IsNullOrEmpty(port) ? "50080" : port, path.TrimEnd('/'));
            Routes = new List<HttpCwsRoute>();
        }

        public List<HttpCwsRoute> Routes { get; private set; }

        public void AddRoute(HttpCwsRoute route) { Routes.Add(route); }

        public void Register()
        {
            listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            listener.BeginGetContext(onRequest, listener);
        }

        private void onRequest(IAsyncResult result)
        {
            HttpListener current = (HttpListener)result.AsyncState;
            HttpListenerContext http;
            try
            {
                http = current.EndGetContext(result);
                current.BeginGetContext(onRequest, current);
            }
            catch (Exception)
            {
                return;
            }
            string path = http.Request.Url.AbsolutePath.Substring(new Uri(prefix).AbsolutePath.Length);
            foreach (HttpCwsRoute route in Routes)
            {
                HttpCwsRouteData data = new HttpCwsRouteData();
                if (route.RouteHandler != null && route.Match(path, data.Values))
                {
                    route.RouteHandler.ProcessRequest(new HttpCwsContext
                    {
                        Request = new HttpCwsRequest { HttpMethod = http.Request.HttpMethod, RouteData = data },
                        Response = new HttpCwsResponse(http.Response)
                    });
                    return;
                }
            }
            http.Response.StatusCode = 404;
            http.Response.Close();
        }

        public void Unregister()
        {
            if (listener != null) listener.Close();
            listener = null;
        }

        public void Dispose() { Unregister(); }
    }
}
