/*
 * Unit tests for the utility library's byte buffer, send queues, data store, debugger, file, hash,
 * host-name, bool and web-service helpers. The queues are driven by RecordingCommUtil, which
 * records sends instead of talking to a device. The debugger is checked over UDP on port 60000 and
 * through its web route on the CWS_PORT set by the test. WebService is checked against a local
 * Kestrel server that echoes each request. Parallel runs are turned off for the assembly because
 * DataStoreUtil and DebuggerUtil are static, and the tests share fixed ports and the CWS_PORT
 * environment variable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using LanriTo;
using WebRequest = LanriTo.WebRequest;
using WebResponse = LanriTo.WebResponse;
using LanriTo.Debugger;
using LanriTo.Network;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dcp555.Tests
{
    /// <summary>The test's own device side of a comm manager: records what it is asked to send.</summary>
    class RecordingCommUtil : ICommUtil
    {
        /// <summary>
        /// SendMessage may run on a queue's own thread while the test reads Snapshot, so both lock
        /// this list. Heartbeats and Strikeouts are plain counters that the tests only read after
        /// waiting.
        /// </summary>
        public readonly List<object> Sent = new List<object>();
        public int Heartbeats, Strikeouts;

        public void SendMessage(object msg) { lock (Sent) Sent.Add(msg); }
        public void SendHeartbeat() { Heartbeats++; }
        /// <summary>
        /// The 1000 ms response time sets how soon an unanswered message times out. That is why the
        /// three-timeout test allows 8000 ms.
        /// </summary>
        public int GetResponseTime() { return 1000; }
        public int GetHeartbeatTime() { return 60000; }
        public bool IsInitialized() { return true; }
        public void GetInitialized() { }
        public void Strikeout() { Strikeouts++; }
        public void Reconnect() { }
        public void sendTrace(string msg) { }
        public void FailedResponse() { }

        public object[] Snapshot() { lock (Sent) return Sent.ToArray(); }
    }

    public class LanriToTests
    {
        static void WaitFor(Func<bool> condition, int ms = 3000)
        {
            // Polls every 10 ms for up to ms milliseconds and returns nothing on timeout. A
            // condition that never holds shows up as a failure in the assertion that follows.
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!condition() && DateTime.Now < end) Thread.Sleep(10);
        }

        [Fact]
        public void ByteBuffer_AppendsSearchesCutsAndDeletes()
        {
            ByteBuffer buffer = new ByteBuffer();
            buffer.Append(StringUtil.toByteArray("@get {}\npub"));
            // "@get {}" is 7 bytes long, so the newline sits at index 7.
            int index = buffer.IndexOf("\n");
            Assert.Equal(7, index);
            Assert.Equal("@get {}", buffer.Substring(0, index));
            // Deletes index + 1 = 8 bytes, which removes the newline too and leaves "pub".
            buffer.Delete(0, index + 1);
            Assert.Equal("pub", buffer.ToString());
            Assert.True(buffer.StartsWith("p") && buffer.EndsWith("ub") && buffer.Contains((byte)'u'));
        }

        [Fact]
        public void ByteBuffer_EdgesOfSearchAndCut()
        {
            ByteBuffer buffer = new ByteBuffer();
            // Only the first 3 of the 5 bytes are appended, giving [1, 2, 3]. The later searches
            // for 4 therefore fail.
            buffer.Append(new byte[] { 1, 2, 3, 4, 5 }, 3);
            Assert.Equal(3, buffer.Length());
            Assert.Equal(1, buffer.IndexOf(new byte[] { 2, 3 }));
            Assert.Equal(-1, buffer.IndexOf(new byte[] { 3, 4 }));
            Assert.False(buffer.EndsWith("\u0001\u0002\u0003\u0004"));
            Assert.True(buffer.EndsWith((byte)3));
            // Byte 9 is not in the buffer, so nothing is removed and the length stays 3.
            buffer.Remove(0, "\u0009");
            Assert.Equal(3, buffer.Length());
            // Removes from index 0 through the delimiter itself: [1, 2, 3] becomes [3].
            buffer.Remove(0, "\u0002");
            Assert.Equal(new byte[] { 3 }, buffer.ToArray());
            // A cut of 2 bytes from a 1-byte buffer must throw rather than return a shorter piece.
            Assert.Throws<ArgumentException>(() => buffer.SubByteBuffer(0, 2));
            buffer.Append(new byte[] { 4, 5, 6 });
            // Neither 7 nor 8 is present in [3, 4, 5, 6], so this leaves the buffer unchanged.
            buffer.Remove(0, "\u0007\u0008");
            // Starting at index 1, removes 4 and then the delimiter 5, leaving [3, 6].
            buffer.Remove(1, "\u0005");
            Assert.Equal(new byte[] { 3, 6 }, buffer.ToArray());
        }

        [Fact]
        public void PriorityCommUtil_SendsOneAtATimeCommandsBeforeQueriesAndGoodReplySendsNext()
        {
            RecordingCommUtil device = new RecordingCommUtil();
            PriorityCommUtil<string> comm = new PriorityCommUtil<string>(device, 2);
            comm.Start();
            comm.Enqueue("query", 1);
            // The priority-0 item must go out first even though it was enqueued second.
            comm.Enqueue("command", 0);
            WaitFor(() => device.Snapshot().Length == 1);
            // After the first send, 150 ms with no reply must not release a second message.
            Thread.Sleep(150);
            Assert.Equal(new object[] { "command" }, device.Snapshot());
            comm.GoodResponse();
            WaitFor(() => device.Snapshot().Length == 2);
            Assert.Equal(new object[] { "command", "query" }, device.Snapshot());
            // Exactly one heartbeat is expected over the whole exchange, even though
            // GetHeartbeatTime is 60 s.
            Assert.Equal(1, device.Heartbeats);
            comm.Dispose();
        }

        [Fact]
        public void PriorityCommUtil_ErrorResendsUpToRetryFailCount()
        {
            RecordingCommUtil device = new RecordingCommUtil();
            PriorityCommUtil<string> comm = new PriorityCommUtil<string>(device, 2);
            // Start is never called in this test, so Enqueue alone is expected to begin sending.
            comm.RetryFailCount = 2;
            comm.Enqueue("a", 0);
            comm.Enqueue("b", 0);
            WaitFor(() => device.Snapshot().Length == 1);
            // The first error resends "a" and returns true.
            Assert.True(comm.ReceivedErrorSendAgain());
            WaitFor(() => device.Snapshot().Length == 2);
            // The second error goes past RetryFailCount = 2, so it returns false, "a" is dropped
            // and "b" goes out. The sends end up as a, a, b.
            Assert.False(comm.ReceivedErrorSendAgain());
            WaitFor(() => device.Snapshot().Length == 3);
            Assert.Equal(new object[] { "a", "a", "b" }, device.Snapshot());
            comm.Dispose();
        }

        [Fact]
        public void PriorityCommUtil_ThreeResponseTimeoutsStrikeOut()
        {
            RecordingCommUtil device = new RecordingCommUtil();
            PriorityCommUtil<string> comm = new PriorityCommUtil<string>(device, 2);
            // None of these is ever answered. Each send waits out the 1000 ms response time.
            foreach (string msg in new[] { "a", "b", "c", "d" }) comm.Enqueue(msg, 1);
            WaitFor(() => device.Strikeouts == 1, 8000);
            Assert.Equal(1, device.Strikeouts);
            // After the third timeout the queue strikes out once: only a, b and c were sent, and
            // the queue is left empty with "d" never sent.
            Assert.Equal(new object[] { "a", "b", "c" }, device.Snapshot());
            Assert.Equal(0, comm.QueueSize());
            comm.Dispose();
        }

        [Fact]
        public void CommUtil_SendsFifoOneAtATime()
        {
            RecordingCommUtil device = new RecordingCommUtil();
            CommUtil<string> comm = new CommUtil<string>(device);
            comm.Enqueue("first");
            comm.Enqueue("second");
            // CommUtil sends inside Enqueue, so it is asserted with no wait. Islocked stays true
            // until a reply comes.
            Assert.Equal(new object[] { "first" }, device.Snapshot());
            Assert.True(comm.Islocked());
            comm.GoodResponse();
            // GoodResponse sends the next message before it returns.
            Assert.Equal(new object[] { "first", "second" }, device.Snapshot());
            comm.Stop();
        }

        [Fact]
        public void DataStoreUtil_SetThenGetEachTypeLocalAndGlobal()
        {
            foreach (DataStoreType type in new[] { DataStoreType.Local, DataStoreType.Global })
            {
                DataStoreUtil.Set(type, "b", true);
                DataStoreUtil.Set(type, "d", 1.5);
                DataStoreUtil.Set(type, "i", -3);
                DataStoreUtil.Set(type, "l", 5L);
                // The value carries the store type's name, so a Global read that returned the
                // Local value would fail.
                DataStoreUtil.Set(type, "s", "text" + type);
                DataStoreUtil.Set(type, "u", 7u);
                Assert.True(DataStoreUtil.Get<bool>(type, "b"));
                Assert.Equal(1.5, DataStoreUtil.Get<double>(type, "d"));
                Assert.Equal(-3, DataStoreUtil.Get<int>(type, "i"));
                Assert.Equal(5L, DataStoreUtil.Get<long>(type, "l"));
                Assert.Equal("text" + type, DataStoreUtil.Get<string>(type, "s"));
                Assert.Equal(7u, DataStoreUtil.Get<uint>(type, "u"));
                DataStoreUtil.Set(type, "ul", 9UL);
                Assert.Equal(9UL, DataStoreUtil.Get<ulong>(type, "ul"));
            }
        }

        [Fact]
        public void DataStoreUtil_LocalAndGlobalAreSeparate()
        {
            DataStoreUtil.Set(DataStoreType.Local, "only-local", 42);
            // A key set only in Local reads as the type's default in Global: 0 for int here and
            // null for string below.
            Assert.Equal(0, DataStoreUtil.Get<int>(DataStoreType.Global, "only-local"));
            Assert.Null(DataStoreUtil.Get<string>(DataStoreType.Local, "never-set"));
        }

        [Fact]
        public void DebuggerUtil_SendsLinesWhileEnabledAndTheWebRouteTurnsItOff()
        {
            // Must be set before DebuggerUtil.Initialize, because the web server stub reads
            // CWS_PORT when it is constructed.
            Environment.SetEnvironmentVariable("CWS_PORT", "50081");
            using (UdpClient listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 60000)))
            {
                // A missed datagram throws SocketException after 2 s instead of blocking the test.
                listener.Client.ReceiveTimeout = 2000;
                IPEndPoint from = null;
                DebuggerUtil.Initialize("Test", true);
                DebuggerUtil.PrintLine(DebugMode.Info, "hello {0}", 1);
                // Lines arrive prefixed with the name given to Initialize and end in CRLF.
                Assert.Equal("[Test] hello 1\r\n", Encoding.Default.GetString(listener.Receive(ref from)));

                using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient())
                    Assert.Equal("Success", http.GetStringAsync("http://127.0.0.1:50081/cws/debugger/enable/off").Result);
                Assert.False(DebuggerUtil.Enabled);
                Assert.Equal("[Test] DebuggerUtil.Enabled: False\r\n", Encoding.Default.GetString(listener.Receive(ref from)));
                DebuggerUtil.PrintLine(DebugMode.Info, "quiet");
                // With the debugger off, "quiet" sends nothing, so Receive times out and throws.
                Assert.Throws<SocketException>(() => listener.Receive(ref from));
                DebuggerUtil.Dispose();
            }
        }

        [Fact]
        public void FileUtil_WritesAndReadsBackAndMissingFileReadsEmpty()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            FileUtil.WriteFile(Path.Combine(dir, "a.txt"), "line one");
            Assert.Equal("line one", FileUtil.ReadFile(Path.Combine(dir, "a.txt")));
            // Writes count 2 bytes starting at offset 1, the two that the test expects to read
            // back as "BC".
            FileUtil.WriteFile(Path.Combine(dir, "b.bin"), new byte[] { 65, 66, 67, 68 }, 1, 2);
            Assert.Equal("BC", FileUtil.ReadFile(Path.Combine(dir, "b.bin")));
            // A missing file reads as an empty string, not an exception.
            Assert.Equal("", FileUtil.ReadFile(Path.Combine(dir, "missing.txt")));
        }

        [Fact]
        public void MD5Util_HashesToLowercaseHex()
        {
            // The 128-bit digest is written as 32 lowercase hex characters.
            Assert.Equal("5d41402abc4b2a76b9719d911017c592", MD5Util.MD5Hash("hello"));
        }

        [Fact]
        public void IPHelper_ResolvesLocalhostAndUnknownGivesEmpty()
        {
            // localhost may resolve to IPv4 or IPv6 first, so either answer passes.
            Assert.Contains(IPHelper.ResolveHostName("localhost"), new[] { "127.0.0.1", "::1" });
            // Names under .invalid never resolve, which drives the failure path that returns an
            // empty string.
            Assert.Equal("", IPHelper.ResolveHostName("no-such-host.invalid"));
        }

        [Fact]
        public void CrestronSimplPlusHelper_ConvertsBoolBothWays()
        {
            Assert.Equal(1, true.ToCrestronBool());
            Assert.Equal(0, false.ToCrestronBool());
            Assert.True(CrestronSimplPlusHelper.FromCrestronBool(1));
            // Only 1 counts as true. Other nonzero values such as 2 give false.
            Assert.False(CrestronSimplPlusHelper.FromCrestronBool(2));
        }

        static WebApplication StartWebServer(out int httpPort, out int httpsPort)
        {
            RSA key = RSA.Create(2048);
            CertificateRequest request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            // The self-signed certificate is valid from a day before now to a day after, so clock
            // skew doesn't break the HTTPS test.
            X509Certificate2 certificate = X509CertificateLoader.LoadPkcs12(
                request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1)).Export(X509ContentType.Pfx), null);
            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.WebHost.ConfigureKestrel(k =>
            {
                // Port 0 lets the OS choose free ports. The ports actually used are read back from
                // app.Urls below.
                k.Listen(IPAddress.Loopback, 0);
                k.Listen(IPAddress.Loopback, 0, l => l.UseHttps(certificate));
            });
            WebApplication app = builder.Build();
            // Echoes the method, path, X-Test header, Authorization header and body, separated by
            // spaces. A missing header shows up as an empty field.
            app.Run(async context =>
            {
                string body = await new StreamReader(context.Request.Body).ReadToEndAsync();
                await context.Response.WriteAsync(string.Format("{0} {1} {2} {3} {4}", context.Request.Method, context.Request.Path,
                    context.Request.Headers["X-Test"], context.Request.Headers["Authorization"], body));
            });
            app.StartAsync().Wait();
            // Sorting by scheme puts "http" before "https", so ports[0] is the plain port and
            // ports[1] the TLS one.
            int[] ports = app.Urls.Select(u => new Uri(u)).OrderBy(u => u.Scheme).Select(u => u.Port).ToArray();
            httpPort = ports[0];
            httpsPort = ports[1];
            return app;
        }

        [Fact]
        public void WebService_HttpAndHttpsGetAndPostWithHeadersAndLogin()
        {
            int httpPort, httpsPort;
            using (WebApplication app = StartWebServer(out httpPort, out httpsPort))
            {
                // This is the header expected for the user/pass credentials passed to the first
                // WebService.
                string login = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("user:pass"));
                WebRequest post = new WebRequest(Crestron.SimplSharp.Net.Http.RequestType.Post, "/item", "payload");
                post.AddHttpHeader("X-Test", "h1");
                WebResponse response = new WebService("127.0.0.1", (ushort)httpPort, "user", "pass").SendHttpRequest(post);
                Assert.Equal(200, response.code);
                Assert.Equal("POST /item h1 " + login + " payload", response.dataString);
                Assert.Equal(response.dataString, response.data.ToString());

                WebRequest get = new WebRequest(Crestron.SimplSharp.Net.Https.RequestType.Get, "/secure");
                get.AddHttpsHeader("X-Test", "h2");
                response = new WebService("127.0.0.1", (ushort)httpsPort).SendHttpsRequest(get);
                Assert.Equal(200, response.code);
                // Neither credentials nor a body were given, so the empty Authorization and body
                // fields leave two trailing spaces.
                Assert.Equal("GET /secure h2  ", response.dataString);
            }
        }

        [Fact]
        public void WebService_WrongRequestTypeGivesTheEmptyResponse()
        {
            // An Https request type passed to SendHttpRequest is expected to come back as the
            // empty response, with code int.MinValue and empty text.
            WebResponse response = new WebService("127.0.0.1", 1).SendHttpRequest(
                new WebRequest(Crestron.SimplSharp.Net.Https.RequestType.Get, "/"));
            Assert.Equal(int.MinValue, response.code);
            Assert.Equal("", response.dataString);
        }
    }
}
