/*
 * Runs the library without the control system. Start creates one processor, then builds each
 * module instance with its parameter pairs. run wires every output of each module to print and
 * calls FunctionMain. Handle then parses typed lines and sets the named input on a module, found
 * by reflection, so that outputs report back through Printed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using Crestron.Logos.SplusObjects;
using RALRAREX.DCP555.CommLIB;
using UserModule_RALRAREX_DCP_555_CONFIGURATION_CONTROL_V1_0;
using UserModule_RALRAREX_DCP_555_LEVEL_CONTROL_V1_0;
using UserModule_RALRAREX_DCP_555_STATE_CONTROL_V1_0;
using UserModule_RALRAREX_DCP_555_VOIP_CONTROL_V1_0;

namespace Example
{
    /// <summary>
    /// Does the SIMPL program's part: creates the processor and the module instances, sets their
    /// parameters, runs them as the runtime would, drives their inputs from typed lines and reports
    /// every output change.
    /// </summary>
    public class Host
    {
        private const ushort PROCESSOR_ID = 1;
        /// <summary>
        /// Non-public flags are included because the module signals and parameters are read as
        /// fields by reflection.
        /// </summary>
        private const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// Keyed by instance name; a later module with the same name replaces the earlier one.
        /// </summary>
        private readonly Dictionary<string, SplusObject> instances = new Dictionary<string, SplusObject>();

        /// <summary>Every line the host prints: output changes and the processor's state.</summary>
        public event Action<string> Printed;

        public RalrarexDcp555Comm Processor { get; private set; }

        public void Start(string address, string username, string password)
        {
            Processor = new RalrarexDcp555Comm();
            Processor.OnCommunicatingUpdate += (s, a) => print("PROCESSOR COMMUNICATING = " + a.Payload);
            Processor.OnInitializedUpdate += (s, a) => print("PROCESSOR INITIALIZED = " + a.Payload);
            Processor.Configure(PROCESSOR_ID, address, username, password, 30);
            Processor.StartComm();

            // After the module, arguments come in name/value pairs. For example, LEVEL_TYPE 0,
            // INDEX 1 and LEVEL_STEP 3 are set on L1 before it runs.
            run(new UserModuleClass_RALRAREX_DCP_555_LEVEL_CONTROL_V1_0("L1", "L1", CrestronStringEncoding.eEncodingASCII),
                "LEVEL_TYPE", 0, "INDEX", 1, "LEVEL_STEP", 3);
            run(new UserModuleClass_RALRAREX_DCP_555_LEVEL_CONTROL_V1_0("L2", "L2", CrestronStringEncoding.eEncodingASCII),
                "LEVEL_TYPE", 12, "INDEX", 1, "LEVEL_STEP", 1);
            run(new UserModuleClass_RALRAREX_DCP_555_STATE_CONTROL_V1_0("S1", "S1", CrestronStringEncoding.eEncodingASCII),
                "STATE_TYPE", 0, "INDEX", 1);
            run(new UserModuleClass_RALRAREX_DCP_555_STATE_CONTROL_V1_0("S2", "S2", CrestronStringEncoding.eEncodingASCII),
                "STATE_TYPE", 6, "INDEX", 2);
            run(new UserModuleClass_RALRAREX_DCP_555_VOIP_CONTROL_V1_0("V1", "V1", CrestronStringEncoding.eEncodingASCII),
                "INDEX", 1, "RINGS", 3);
            // A dictionary value fills an indexed string parameter array: here slot 1 gets Preset1
            // and slot 2 gets Preset2.
            run(new UserModuleClass_RALRAREX_DCP_555_CONFIGURATION_CONTROL_V1_0("C1", "C1", CrestronStringEncoding.eEncodingASCII),
                "CONFIG_NAME", new Dictionary<uint, string> { { 1, "Preset1" }, { 2, "Preset2" } });
        }

        public void Stop()
        {
            Processor.StopComm();
        }

        /// <summary>
        /// Takes "&lt;instance&gt; &lt;SIGNAL&gt;[&lt;n&gt;] &lt;value&gt;": digital 1 push, 0 release;
        /// analog a signed number; serial the rest of the line.
        /// </summary>
        public void Handle(string line)
        {
            // For "S1 SIG[2] 1", group 1 is S1, group 2 is SIG, group 3 is 2 and group 4 is "1".
            // Without a value, group 4 is empty.
            Match m = Regex.Match(line, @"^\s*(\S+)\s+([A-Za-z_0-9]+)(?:\[(\d+)\])?(?: (.*))?$");
            SplusObject module;
            // An unparsed line or an unknown instance is echoed with "? ", as are all other
            // failures below.
            if (!m.Success || !instances.TryGetValue(m.Groups[1].Value, out module))
            {
                print("? " + line);
                return;
            }
            try
            {
                object signal = field(module, m.Groups[2].Value);
                if (m.Groups[3].Success)
                    signal = signal.GetType().GetProperty("Item").GetValue(signal, new object[] { uint.Parse(m.Groups[3].Value) });
                string value = m.Groups[4].Value;
                if (signal is DigitalInput)
                    ((DigitalInput)signal).Value = ushort.Parse(value.Trim());
                else if (signal is AnalogInput)
                    ((AnalogInput)signal).UshortValue = unchecked((ushort)int.Parse(value.Trim()));
                else if (signal is StringInput)
                    ((StringInput)signal).UpdateValue(value);
                else
                    print("? " + line);
            }
            catch (Exception)
            {
                print("? " + line);
            }
        }

        /// <summary>Runs a module as the runtime would, with its processor id and the given parameters.</summary>
        private void run(SplusObject module, params object[] parameters)
        {
            // The order mirrors the runtime: initialize the signals, set the parameters, attach
            // the output handlers, register the instance, then run SimplSharp init and
            // FunctionMain. This puts parameters and handlers in place before main runs.
            module.LogosSplusInitialize();
            ((UShortParameter)field(module, "COMMAND_PROCESSOR_ID")).Value = PROCESSOR_ID;
            // Parameters must come in pairs. An odd count throws when the missing value is read.
            for (int i = 0; i < parameters.Length; i += 2)
            {
                object parameter = field(module, (string)parameters[i]);
                // Any parameter that is not a UShortParameter is treated as a string parameter
                // array filled from a dictionary.
                if (parameter is UShortParameter)
                    ((UShortParameter)parameter).Value = Convert.ToUInt16(parameters[i + 1]);
                else
                    foreach (KeyValuePair<uint, string> name in (Dictionary<uint, string>)parameters[i + 1])
                        ((InOutArray<StringParameter>)parameter)[name.Key].Value = name.Value;
            }
            // Every output field gets a handler that prints lines such as "L1 NAME = value".
            foreach (FieldInfo f in module.GetType().GetFields(FIELDS))
            {
                // The name is copied inside the loop, so each handler prints its own field's name.
                string name = f.Name;
                SplusOutput output = f.GetValue(module) as SplusOutput;
                if (output != null)
                    output.OnOutputChange += (o, value) => print(string.Format("{0} {1} = {2}", module.InstanceName, name, value));
            }
            instances[module.InstanceName] = module;
            module.LogosSimplSharpInitialize();
            module.FunctionMain(null);
        }

        private static object field(SplusObject module, string name)
        {
            return module.GetType().GetField(name, FIELDS).GetValue(module);
        }

        private void print(string line)
        {
            Action<string> handler = Printed;
            if (handler != null) handler(line);
        }
    }
}
