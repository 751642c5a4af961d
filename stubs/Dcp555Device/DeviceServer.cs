// Stand-in for the RALRAREX DCP-555 DSP, which can't be had here: a plain TCP server speaking the
// line protocol the driver uses. It holds one value per path, shared by its connections; a path
// never set reads 0. Norm and Number convert linearly over -80..20 dB; Default is the value as
// text. It answers get, set and subscribe with the matching "@" line in the asked format, publishes
// each set to every subscription of that path in its own format, closes the connection on a wrong
// login, and on exec ConfigRestore publishes every subscribed value again (it keeps no presets).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Dcp555Device
{
    public class DeviceServer : IDisposable
    {
        private class Connection
        {
            public TcpClient Client;
            public StreamWriter Writer;
            public readonly HashSet<string> Subscriptions = new HashSet<string>();
        }

        private class Value
        {
            public double Db;
            public string Text;
        }

        private readonly string username;
        private readonly string password;
        private readonly TcpListener listener;
        private readonly List<Connection> connections = new List<Connection>();
        private readonly Dictionary<string, Value> values = new Dictionary<string, Value>();
        private readonly object sync = new object();

        /// <summary>Every line received ("&lt;&lt; ") and sent ("&gt;&gt; "), in order.</summary>
        public readonly List<string> Log = new List<string>();

        public DeviceServer(string username, string password)
        {
            this.username = username;
            this.password = password;
            listener = new TcpListener(IPAddress.Loopback, 4197);
        }

        public void Start()
        {
            listener.Start();
            Task.Run(acceptLoop);
        }

        public void Dispose()
        {
            listener.Stop();
            DropConnections();
        }

        /// <summary>Closes every open connection, as a device restart would.</summary>
        public void DropConnections()
        {
            lock (sync)
            {
                foreach (Connection c in connections) c.Client.Close();
                connections.Clear();
            }
        }

        /// <summary>Changes a value as the device's own panel would, in Number (dB) or as text.</summary>
        public void SetFromPanel(string path, string value)
        {
            lock (sync)
            {
                store(path, "Default", new JValue(value));
                publish(path);
            }
        }

        private async Task acceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                Connection c = new Connection { Client = client, Writer = new StreamWriter(client.GetStream(), Encoding.Latin1) { NewLine = "\n", AutoFlush = true } };
                lock (sync) connections.Add(c);
                _ = Task.Run(() => readLoop(c));
            }
        }

        private async Task readLoop(Connection c)
        {
            StreamReader reader = new StreamReader(c.Client.GetStream(), Encoding.Latin1);
            try
            {
                string line;
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    lock (sync)
                    {
                        log("<< " + line);
                        if (!handle(c, line)) break;
                    }
                }
            }
            catch (Exception) { }
            lock (sync) connections.Remove(c);
            c.Client.Close();
        }

        /// <summary>Returns false when the connection is to be closed.</summary>
        private bool handle(Connection c, string line)
        {
            int space = line.IndexOf(' ');
            if (space < 0) return true;
            string verb = line.Substring(0, space);
            JToken data = JToken.Parse(line.Substring(space + 1));
            if (verb == "exec")
            {
                string command = (string)data["command"];
                JArray arguments = (JArray)data["arguments"];
                if (command == "login")
                    return (string)arguments[0] == username && (string)arguments[1] == password;
                if (command == "ConfigRestore")
                {
                    foreach (string key in allSubscriptions()) publish(key.Substring(0, key.LastIndexOf('|')));
                }
                return true;
            }
            if (verb != "get" && verb != "set" && verb != "subscribe") return true;

            JArray items = data is JArray ? (JArray)data : new JArray(data);
            JArray answers = new JArray();
            foreach (JObject item in items)
            {
                string path = (string)item["path"];
                string format = (string)item["format"] ?? "Default";
                if (verb == "set") store(path, format, item["value"]);
                if (verb == "subscribe") c.Subscriptions.Add(path + "|" + format);
                answers.Add(entry(path, format));
            }
            send(c, "@" + verb + " " + (data is JArray ? answers : answers[0]).ToString(Newtonsoft.Json.Formatting.None));
            if (verb == "set")
            {
                foreach (JObject item in items) publish((string)item["path"]);
            }
            return true;
        }

        private List<string> allSubscriptions()
        {
            List<string> keys = new List<string>();
            foreach (Connection c in connections) keys.AddRange(c.Subscriptions);
            return keys;
        }

        private void publish(string path)
        {
            foreach (Connection c in connections.ToArray())
            {
                foreach (string key in c.Subscriptions)
                {
                    if (key.StartsWith(path + "|"))
                        send(c, "publish " + entry(path, key.Substring(path.Length + 1)).ToString(Newtonsoft.Json.Formatting.None));
                }
            }
        }

        private void store(string path, string format, JToken value)
        {
            string text = value == null ? "0" : value.ToString();
            double number;
            bool numeric = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            if (format == "Norm") number = -80 + 100 * number;
            values[path] = new Value { Db = number, Text = (format == "Default" || !numeric) ? text : number.ToString(CultureInfo.InvariantCulture) };
        }

        private JObject entry(string path, string format)
        {
            Value v;
            JToken value;
            if (!values.TryGetValue(path, out v))
                value = format == "Default" ? (JToken)"0" : 0;
            else if (format == "Norm")
                value = (v.Db + 80) / 100;
            else if (format == "Number")
                value = v.Db;
            else
                value = v.Text;
            return new JObject { ["path"] = path, ["format"] = format, ["value"] = value };
        }

        private void send(Connection c, string line)
        {
            log(">> " + line);
            try { c.Writer.WriteLine(line); }
            catch (Exception) { }
        }

        private void log(string line)
        {
            lock (Log) Log.Add(line);
            Console.WriteLine(line);
        }
    }
}
