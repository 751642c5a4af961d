/*
 * Runs the example host and its module instances against a local device server, drives them by
 * typing input lines, and checks both the printed outputs and the requests the device logs.
 * HostFixture starts the device, records every printed "name = value" line into a dictionary, and
 * blocks until the processor reports that it is initialized. Its helpers read that dictionary or
 * search the device log for set and exec requests. All tests share one fixture, so outputs and the
 * log carry over between them, and each test first drives the state it needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Dcp555Device;
using Example;
using Xunit;

namespace Dcp555.Tests
{
    /// <summary>The example's host with its module instances, against the device stand-in.</summary>
    public class HostFixture : IDisposable
    {
        public readonly DeviceServer Device = new DeviceServer("admin", "secret");
        public readonly Host Host = new Host();
        private readonly Dictionary<string, string> outputs = new Dictionary<string, string>();

        public HostFixture()
        {
            Device.Start();
            // The handler is attached before Host.Start so that no start-up output is missed; each
            // line is split at its first " = ".
            Host.Printed += line =>
            {
                int i = line.IndexOf(" = ");
                lock (outputs) outputs[line.Substring(0, i)] = line.Substring(i + 3);
            };
            Host.Start("127.0.0.1", "admin", "secret");
            Assert.True(Link.WaitFor(() => Output("PROCESSOR INITIALIZED") == "1"));
        }

        public string Output(string name)
        {
            string value;
            // A name that has never been printed reads as "0", so a wait for "0" also succeeds
            // before the first report.
            lock (outputs) return outputs.TryGetValue(name, out value) ? value : "0";
        }

        /// <summary>Types the lines, then waits until the output reads the value.</summary>
        public bool Type(string output, string value, params string[] lines)
        {
            // Only the final output value is awaited, so intermediate reports from the typed lines
            // are not checked here.
            foreach (string line in lines) Host.Handle(line);
            return Link.WaitFor(() => Output(output) == value);
        }

        public int Sets(string path, string format)
        {
            // Matching on this prefix relies on the request text listing path, then format, then
            // value.
            string start = "<< set {\"path\":\"" + path + "\",\"format\":\"" + format + "\"";
            lock (Device.Log) return Device.Log.Count(l => l.StartsWith(start));
        }

        public bool LastSet(string path, string format, string value)
        {
            string start = "<< set {\"path\":\"" + path + "\",\"format\":\"" + format + "\"";
            // Only the most recent set for the path and format counts, and it must match exactly,
            // including the closing brace.
            lock (Device.Log) return Device.Log.LastOrDefault(l => l.StartsWith(start)) == start + ",\"value\":\"" + value + "\"}";
        }

        public int Count(string text)
        {
            // Only log lines beginning with "<< " are searched, and the text may appear anywhere
            // in them.
            lock (Device.Log) return Device.Log.Count(l => l.StartsWith("<< ") && l.Contains(text));
        }

        public void Dispose()
        {
            Host.Stop();
            Device.Dispose();
        }
    }

    public class ModuleTests : IClassFixture<HostFixture>
    {
        const string Level = "/Config/Channel1Level/Level";
        readonly HostFixture f;

        public ModuleTests(HostFixture fixture) { f = fixture; }

        [Fact]
        public void LevelModule_SetsRampsAndFollowsTheDevice()
        {
            Assert.Equal("1", f.Output("L1 IS_INITIALIZED"));
            // Setting -20 dB should report 65516, which is 65536 − 20, the negative level read as
            // an unsigned 16-bit value.
            Assert.True(f.Type("L1 VOLUME_LEVEL_DB", "65516", "L1 SET_NEW_LEVEL_DB 1", "L1 NEW_LEVEL_DB -20", "L1 SET_NEW_LEVEL_DB 0"));
            Assert.True(f.LastSet(Level, "Number", "-20"));
            Assert.True(f.Type("L1 VOLUME_LEVEL_DB", "65506", "L1 NEW_LEVEL_PERCENT 32768", "L1 SET_NEW_LEVEL_PERCENT 1", "L1 SET_NEW_LEVEL_PERCENT 0"));
            Assert.Equal("32768", f.Output("L1 VOLUME_LEVEL_PERCENT"));
            // Pressing LEVEL_UP from -30 (65506) is awaited until it reaches -24 (65512).
            Assert.True(f.Type("L1 VOLUME_LEVEL_DB", "65512", "L1 LEVEL_UP 1"));
            f.Host.Handle("L1 LEVEL_UP 0");

            // A change made on the device's panel must flow back to both outputs; -6 reads as
            // 65530.
            f.Device.SetFromPanel(Level, "-6");
            Assert.True(Link.WaitFor(() => f.Output("L1 VOLUME_LEVEL_DB") == "65530" && f.Output("L1 VOLUME_LEVEL_PERCENT") == "48496"));
            f.Device.SetFromPanel("/Config/PeakMeters/In1InputLevel", "-60");
            // The peak meter path is reported through the L2 instance.
            Assert.True(Link.WaitFor(() => f.Output("L2 VOLUME_LEVEL_DB") == "65476" && f.Output("L2 VOLUME_LEVEL_PERCENT") == "13107"));
        }

        [Fact]
        public void LevelModule_ReleasingSetWithTheReportedValueSendsNothing()
        {
            // Drives a known -10 dB level first, because the shared fixture may hold any level
            // left by another test.
            Assert.True(f.Type("L1 VOLUME_LEVEL_DB", "65526", "L1 SET_NEW_LEVEL_DB 1", "L1 NEW_LEVEL_DB -10", "L1 SET_NEW_LEVEL_DB 0"));
            int sets = f.Sets(Level, "Number");
            f.Host.Handle("L1 SET_NEW_LEVEL_DB 1");
            f.Host.Handle("L1 SET_NEW_LEVEL_DB 0");
            // Nothing is expected to happen here, so a fixed pause stands in for a wait before the
            // count is compared.
            Thread.Sleep(300);
            Assert.Equal(sets, f.Sets(Level, "Number"));
        }

        [Fact]
        public void LevelModule_LevelDownReleaseStopsTheRamp()
        {
            Assert.True(f.Type("L1 VOLUME_LEVEL_DB", "0", "L1 SET_NEW_LEVEL_DB 1", "L1 NEW_LEVEL_DB 0", "L1 SET_NEW_LEVEL_DB 0"));
            Assert.True(f.Type("L1 VOLUME_LEVEL_DB", "65530", "L1 LEVEL_DOWN 1"));
            f.Host.Handle("L1 LEVEL_DOWN 0");
            // The first pause lets any step already sent arrive; the count taken afterwards must
            // then stay unchanged for a further 700 ms.
            Thread.Sleep(400);
            int sets = f.Sets(Level, "Number");
            Thread.Sleep(700);
            Assert.Equal(sets, f.Sets(Level, "Number"));
        }

        [Fact]
        public void StateModule_SetsOnAndOffAndFollowsTheDevice()
        {
            Assert.Equal("1", f.Output("S1 IS_INITIALIZED"));
            Assert.True(f.Type("S1 STATE_IS_ON", "1", "S1 STATE_ON 1", "S1 STATE_ON 0"));
            // Turning the state on must also clear the off output, not only set the on output.
            Assert.Equal("0", f.Output("S1 STATE_IS_OFF"));
            Assert.True(f.LastSet("/Config/Channel1Level/Mute", "Norm", "1"));
            Assert.True(f.Type("S1 STATE_IS_OFF", "1", "S1 STATE_OFF 1", "S1 STATE_OFF 0"));
            Assert.True(f.LastSet("/Config/Channel1Level/Mute", "Norm", "0"));

            // A panel value of "20" on this path is read as on by the S2 instance.
            f.Device.SetFromPanel("/Config/Output2Level/Mute", "20");
            Assert.True(Link.WaitFor(() => f.Output("S2 STATE_IS_ON") == "1" && f.Output("S2 STATE_IS_OFF") == "0"));
        }

        [Fact]
        public void StateModule_ToggleFromOnSendsOff()
        {
            Assert.True(f.Type("S2 STATE_IS_ON", "1", "S2 STATE_ON 1", "S2 STATE_ON 0"));
            // The toggle is pressed while the state is on, so it must send 0.
            Assert.True(f.Type("S2 STATE_IS_OFF", "1", "S2 STATE_TOGGLE 1", "S2 STATE_TOGGLE 0"));
            Assert.True(f.LastSet("/Config/Output2Level/Mute", "Norm", "0"));
        }

        const string VoIP = "/Config/VoIP/Channel_1_";

        [Fact]
        public void VoIPModule_SendsKeysAndDialNumberAndFollowsTheCall()
        {
            Assert.Equal("1", f.Output("V1 IS_INITIALIZED"));
            // Pressing KEYPAD[3] sends key 2 (see the later KEYPAD[10] → 9), and releasing it
            // sends 12.
            foreach (string line in new[] { "V1 KEYPAD[3] 1", "V1 KEYPAD[3] 0", "V1 DIAL 1", "V1 DIAL 0" }) f.Host.Handle(line);
            Assert.True(f.Type("V1 CURRENT_DIAL_STRING", "555", "V1 DIAL_STRING 555"));
            // Clearing leaves an empty dial string, which is printed as an empty value and not as
            // the "0" default.
            Assert.True(f.Type("V1 CURRENT_DIAL_STRING", "", "V1 CLEAR 1", "V1 CLEAR 0"));
            Assert.True(f.LastSet(VoIP + "keyPress", "Number", "12") && f.Count("\"format\":\"Number\",\"value\":\"2\"") > 0);
            // The dial press sent 1 and its release sent 0, so both requests must appear, with 0
            // as the last.
            Assert.True(f.LastSet(VoIP + "Dial", "Number", "0") && f.Count(VoIP + "Dial\",\"format\":\"Number\",\"value\":\"1\"") > 0);
            Assert.True(f.Type("V1 DND_IS_ON", "1", "V1 DND_ON 1", "V1 DND_ON 0"));

            f.Device.SetFromPanel(VoIP + "CallerId", "José Roe");
            f.Device.SetFromPanel(VoIP + "AccountStatus", "1");
            f.Device.SetFromPanel(VoIP + "CallStatus", "3");
            Assert.True(Link.WaitFor(() => f.Output("V1 CALL_STATE") == "3" && f.Output("V1 INCOMING_CALL") == "1"
                && f.Output("V1 CALL_STATE_TEXT") == "3" && f.Output("V1 CALLERID") == "José Roe" && f.Output("V1 IS_REGISTERED") == "1"));
            // Moving the call status from 3 to 4 must drop the incoming-call flag.
            f.Device.SetFromPanel(VoIP + "CallStatus", "4");
            Assert.True(Link.WaitFor(() => f.Output("V1 CALL_STATE") == "4" && f.Output("V1 INCOMING_CALL") == "0"));
        }

        [Fact]
        public void VoIPModule_KeypadSendsItsOwnKeyAndEveryReleaseSends12()
        {
            foreach (string[] key in new[] { new[] { "KEYPAD[10]", "9" }, new[] { "KEY_STAR", "10" }, new[] { "KEY_POUND", "11" } })
            {
                f.Host.Handle("V1 " + key[0] + " 1");
                // Each press is awaited before its release, so the 12 sent on release cannot be
                // mistaken for the key's own value.
                Assert.True(Link.WaitFor(() => f.LastSet(VoIP + "keyPress", "Number", key[1])));
                f.Host.Handle("V1 " + key[0] + " 0");
                Assert.True(Link.WaitFor(() => f.LastSet(VoIP + "keyPress", "Number", "12")));
            }
        }

        [Fact]
        public void VoIPModule_AutoAnswerToggleFromOnSendsOff()
        {
            Assert.True(f.Type("V1 AUTOANSWER_IS_ON", "1", "V1 AUTOANSWER_ON 1", "V1 AUTOANSWER_ON 0"));
            Assert.True(f.Type("V1 AUTOANSWER_IS_OFF", "1", "V1 AUTOANSWER_TOGGLE 1", "V1 AUTOANSWER_TOGGLE 0"));
            Assert.True(f.LastSet(VoIP + "AutoAnswer", "Norm", "0"));
        }

        [Fact]
        public void VoIPModule_RingsGoToTheDeviceOnInitialization()
        {
            // Waits rather than checking once, so a set sent during start-up still counts if it
            // arrives late.
            Assert.True(Link.WaitFor(() => f.LastSet(VoIP + "AutoAnswerAfter", "Default", "3")));
        }

        [Fact]
        public void ConfigurationModule_LoadsTheNamedConfigurationAndAnEmptyNameDoesNothing()
        {
            Assert.True(Link.WaitFor(() => f.Output("C1 IS_INITIALIZED") == "1"));
            f.Host.Handle("C1 LOAD_CONFIG[2] 1");
            // Counting exactly one restore also relies on no other test having loaded a
            // configuration through the shared fixture.
            Assert.True(Link.WaitFor(() => f.Count("exec {\"command\":\"ConfigRestore\",\"arguments\":[\"Preset2\"]") == 1));
            f.Host.Handle("C1 LOAD_CONFIG[2] 0");
            // Index 3 has an empty name, so after the pause the restore count must still be one.
            f.Host.Handle("C1 LOAD_CONFIG[3] 1");
            Thread.Sleep(300);
            Assert.Equal(1, f.Count("ConfigRestore"));
        }
    }
}
