using System;
using System.Linq;
using System.Threading;
using Dcp555Device;
using RALRAREX.DCP555.CommLIB;
using RALRAREX.DCP555.CommLIB.Components;
using Xunit;

namespace Dcp555.Tests
{
    /// <summary>A processor link and its device stand-in on 127.0.0.1:4197, as a caller joins them.</summary>
    class Link : IDisposable
    {
        /// <summary>
        /// Interlocked.Increment returns the new value, so the first Link gets 101, the next 102,
        /// and so on. No two links in a test run share an id.
        /// </summary>
        static int nextProcessorId = 100;

        /// <summary>
        /// This id goes both to Processor.Configure and, through Level, to
        /// LevelComponent.Configure. Those two calls are how a level and its link are given the
        /// same id.
        /// </summary>
        public readonly ushort Id = (ushort)Interlocked.Increment(ref nextProcessorId);
        public readonly DeviceServer Device = new DeviceServer("admin", "secret");
        public readonly RalrarexDcp555Comm Processor = new RalrarexDcp555Comm();
        /// <summary>
        /// Written by the processor's event handlers and read by polling in WaitFor. A test sees
        /// only the latest payload, not every change.
        /// </summary>
        public int Communicating, Initialized;

        public Link(string password = "secret")
        {
            Device.Start();
            Processor.OnCommunicatingUpdate += (s, a) => Communicating = a.Payload;
            Processor.OnInitializedUpdate += (s, a) => Initialized = a.Payload;
            Processor.Configure(Id, "127.0.0.1", "admin", password, 30);
        }

        public bool Received(string text)
        {
            // The device appends to Log while the test reads it, so this method locks Log, as the
            // tests do before indexing it. Only lines beginning "<< " are searched, and the method
            // treats them as text the device received.
            lock (Device.Log) return Device.Log.Any(l => l.StartsWith("<< ") && l.Contains(text));
        }

        /// <summary>Starts the link and waits until it reports initialized.</summary>
        public bool Start()
        {
            Processor.StartComm();
            // True only if Initialized reaches 1 within WaitFor's default 5 s.
            return WaitFor(() => Initialized == 1);
        }

        public static bool WaitFor(Func<bool> condition, int ms = 5000)
        {
            // Polls every 20 ms until the condition holds or ms milliseconds pass; the default of
            // 5000 allows about 250 polls. The condition is checked once more at the end, so one
            // that becomes true right at the deadline still returns true.
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!condition() && DateTime.Now < end) Thread.Sleep(20);
            return condition();
        }

        public void Dispose()
        {
            // The link is stopped before its device is disposed.
            Processor.StopComm();
            Device.Dispose();
        }
    }

    public class CommLibTests
    {
        const string LevelPath = "/Config/Channel1Level/Level";

        static LevelComponent Level(Link link, ushort type, out Func<short> db, out Func<ushort> percent)
        {
            LevelComponent level = new LevelComponent();
            // Starts at short.MinValue, not 0. A later reading of 0 therefore proves that a dB
            // update really arrived.
            short lastDb = short.MinValue;
            ushort lastPercent = 0;
            level.OnLevelDbUpdate += (s, a) => lastDb = a.Payload;
            level.OnLevelPercentUpdate += (s, a) => lastPercent = a.Payload;
            // Type 0 is the subscribed level at LevelPath. Type 12 is a meter that the tests
            // expect to be polled (see Level_MeterFollowsByPolling).
            level.Configure(link.Id, type, 1, 3);
            db = () => lastDb;
            percent = () => lastPercent;
            return level;
        }

        [Fact]
        public void Processor_LogsInReportsCommunicatingAndInitializedAndStops()
        {
            using (Link link = new Link())
            {
                Func<short> db; Func<ushort> percent;
                Level(link, 0, out db, out percent);
                Assert.True(link.Start());
                Assert.Equal(1, link.Communicating);
                // The first line the device logged must be an exec command, so nothing reached it
                // before that.
                lock (link.Device.Log) Assert.StartsWith("<< exec {", link.Device.Log[0]);
                Assert.True(link.Received("\"command\":\"login\"") && link.Received("subscribe {\"path\":\"" + LevelPath + "\",\"format\":\"Norm\""));
                // 0 instead of short.MinValue shows that the level's value was reported during
                // initialization.
                Assert.Equal(0, db());
                link.Processor.StopComm();
                // Asserted right after StopComm with no wait, so both flags must drop to 0 before
                // StopComm returns.
                Assert.Equal(0, link.Communicating);
                Assert.Equal(0, link.Initialized);
            }
        }

        [Fact]
        public void Processor_WrongPasswordLeavesItNotCommunicating()
        {
            using (Link link = new Link("wrong"))
            {
                Func<short> db; Func<ushort> percent;
                Level(link, 0, out db, out percent);
                link.Processor.StartComm();
                // Waits until the wrong password has actually been offered. The 1.5 s sleep then
                // leaves time for any accepted login to be reported.
                Assert.True(Link.WaitFor(() => link.Received("login")));
                Thread.Sleep(1500);
                Assert.Equal(0, link.Communicating);
            }
        }

        [Fact]
        public void Processor_ComesBackAfterTheDeviceDropsItUntilStopComm()
        {
            using (Link link = new Link())
            {
                Func<short> db; Func<ushort> percent;
                Level(link, 0, out db, out percent);
                Assert.True(link.Start());
                link.Device.DropConnections();
                Assert.True(Link.WaitFor(() => link.Communicating == 0));
                // Reconnecting may take far longer than the default 5 s, hence the 20 s limit.
                Assert.True(Link.WaitFor(() => link.Initialized == 1 && link.Communicating == 1, 20000));

                link.Device.DropConnections();
                Assert.True(Link.WaitFor(() => link.Communicating == 0));
                link.Processor.StopComm();
                // Gives any reconnect still pending after StopComm 16 s to show itself as
                // Communicating == 1.
                Thread.Sleep(16000);
                Assert.Equal(0, link.Communicating);
            }
        }

        [Fact]
        public void Processor_StaysUpBeyondThreeResponseTimeoutsWithOnlySubscribableLevels()
        {
            using (Link link = new Link())
            {
                Func<short> db; Func<ushort> percent;
                Level(link, 0, out db, out percent);
                Assert.True(link.Start());
                // 20 s with no traffic but subscriptions. The link must stay up and must never
                // have sent an empty "get []" poll.
                Thread.Sleep(20000);
                Assert.Equal(1, link.Communicating);
                Assert.False(link.Received("get []"));
            }
        }

        [Fact]
        public void Level_SetsDbAndPercentRampsAndFollowsTheDevice()
        {
            using (Link link = new Link())
            {
                Func<short> db; Func<ushort> percent;
                LevelComponent level = Level(link, 0, out db, out percent);
                Assert.True(link.Start());

                level.SetValueDb(-20);
                // The expected numbers fit norm = (dB + 80) / 100 over -80 to +20 dB, with percent
                // = norm × 65535 rounded. Here -20 dB gives 0.6, and 0.6 × 65535 = 39321.
                Assert.True(Link.WaitFor(() => db() == -20 && percent() == 39321));
                // 32768 / 65535 ≈ 0.50001. It is sent as "0.5", which reads back as (0.5 × 100) −
                // 80 = -30 dB.
                level.SetValuePercent(32768);
                Assert.True(Link.WaitFor(() => db() == -30));
                Assert.True(link.Received("set {\"path\":\"" + LevelPath + "\",\"format\":\"Norm\",\"value\":\"0.5\"}"));

                level.LevelUp();
                // The ramp starts from -30 dB and is expected to climb at least 6 dB within
                // WaitFor's 5 s.
                Assert.True(Link.WaitFor(() => db() >= -24));
                level.LevelStop();
                Thread.Sleep(700);
                // Two readings 700 ms apart must match, which shows LevelStop really ended the
                // ramp.
                short stopped = db();
                Thread.Sleep(700);
                Assert.Equal(stopped, db());

                link.Device.SetFromPanel(LevelPath, "-12");
                // A change made at the device's panel must come back through the subscription: -12
                // dB gives norm 0.68, and 0.68 × 65535 ≈ 44564.
                Assert.True(Link.WaitFor(() => db() == -12 && percent() == 44564));
            }
        }

        [Fact]
        public void Level_DbOutsideMinMaxIsNotSent()
        {
            using (Link link = new Link())
            {
                Func<short> db; Func<ushort> percent;
                LevelComponent level = Level(link, 0, out db, out percent);
                Assert.True(link.Start());
                // 21 and -81 fall just outside -80..+20. The in-range 20 is sent after them, and
                // waiting for it to come back gives the two earlier calls time to have been sent
                // if they were going to be.
                level.SetValueDb(21);
                level.SetValueDb(-81);
                level.SetValueDb(20);
                Assert.True(Link.WaitFor(() => db() == 20));
                Assert.False(link.Received("\"value\":\"21\"") || link.Received("\"value\":\"-81\""));
            }
        }

        [Fact]
        public void Level_MeterFollowsByPolling()
        {
            using (Link link = new Link())
            {
                Func<short> db; Func<ushort> percent;
                Level(link, 12, out db, out percent);
                Assert.True(link.Start());
                // A type-12 meter must not be subscribed.
                Assert.False(link.Received("subscribe"));
                link.Device.SetFromPanel("/Config/PeakMeters/In1InputLevel", "-40");
                // -40 dB gives norm 0.4, and 0.4 × 65535 = 26214. The value reaches the level only
                // through polling.
                Assert.True(Link.WaitFor(() => db() == -40 && percent() == 26214));
            }
        }
    }
}
