/*
 * Builds command objects for the device and turns them into request bytes. The Build helpers fill
 * in a command's path, format, value or arguments. BuildRequest then writes a verb chosen by the
 * command's runtime type, the command serialized as JSON, and a closing newline.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using LanriTo;

namespace RALRAREX.DCP555.CommLIB.Support
{
    public class ProtocolUtil
    {
        /// <summary>
        /// Login is an exec at the root path, with the username and then the password as arguments
        /// in that order.
        /// </summary>
        public static Models.CommandBase BuildLogin(string Username, string Password)
        {
            var cmd = new Models.ExecuteCommand();
            cmd.path = "/";
            cmd.command = "login";
            cmd.arguments.Add(Username); cmd.arguments.Add(Password);
            return cmd;
        }

        /// <summary>
        /// A plain get of a fixed version path in Default format.
        /// </summary>
        public static Models.CommandBase BuildHeartBeat()
        {
            Models.CommandBase cmd = new Models.GetCommand();
            cmd.path = "/Config/Blulink/Version";
            cmd.format = "Default";
            return cmd;
        }
     
        public static Models.CommandBase BuildQuery(string path, string format)
        {
            Models.CommandBase cmd = new Models.GetCommand();
            cmd.path = path;
            cmd.format = format;
            return cmd;
        }

        public static Models.CommandBase BuildSet(string path, string format, object value)
        {
            Models.CommandBase cmd = new Models.SetCommand();
            cmd.path = path;
            cmd.format = format;
            cmd.value = value;
            return cmd;
        }

        public static Models.CommandBase BuildSubscribe(string path, string format)
        {
            Models.CommandBase cmd = new Models.SubscribeCommand();
            cmd.path = path;
            cmd.format = format;
            return cmd;
        }

        /// <summary>
        /// Only the first matching type test applies. A command of none of these types leaves
        /// cRequest empty, so the bytes of an empty string are returned.
        /// </summary>
        public static Byte[] BuildRequest(Models.ICommand cmd)
        {
            string cRequest = string.Empty;
            
            if (cmd is Models.ExecuteCommand)
                cRequest = string.Format("exec {0}\n", JsonConvert.SerializeObject(cmd));
            else if (cmd is Models.SetCommand || cmd is Models.SetCommands)
                cRequest = string.Format("set {0}\n", JsonConvert.SerializeObject(cmd));
            else if (cmd is Models.GetCommand || cmd is Models.GetCommands)
                cRequest = string.Format("get {0}\n", JsonConvert.SerializeObject(cmd));
            else if (cmd is Models.SubscribeCommand)
                cRequest = string.Format("subscribe {0}\n", JsonConvert.SerializeObject(cmd));

            return StringUtil.toByteArray(cRequest);
        }

        /// <summary>
        /// Serializes the whole list as one JSON array, so several gets travel on one line.
        /// </summary>
        public static Byte[] BuildRequest(List<Models.GetCommand> cmds)
        {
            string cRequest = string.Format("get {0}\n", JsonConvert.SerializeObject(cmds));
            return StringUtil.toByteArray(cRequest);
        }

        public static Byte[] BuildPublishAck()
        {
            return StringUtil.toByteArray("@publish\n");
        }

        /// <summary>
        /// Has the same exec shape as login, with the single name as its only argument.
        /// </summary>
        public static Models.CommandBase BuildConfigRestore(string name)
        {
            var cmd = new Models.ExecuteCommand();
            cmd.path = "/";
            cmd.command = "ConfigRestore";
            cmd.arguments.Add(name);
            return cmd;
        }
    }
}
