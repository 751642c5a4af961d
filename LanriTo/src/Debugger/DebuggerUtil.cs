using System;
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronSockets;
using Crestron.SimplSharp.WebScripting;


using System.Text;





namespace LanriTo.Debugger
{
    /// <summary>
    /// Debugger Utilities. Use <See cref="DebuggerUtil.Initialize(string, bool)"/> to begin using.
    /// </summary>
    public class DebuggerUtil
    {
        // Properties

        // PRIVATE
        /// <summary>
        /// ProgramID holder.
        /// </summary>
        private static string ProgramID { get; set; }

        // PUBLIC
        /// <summary>
        /// Enables <see cref="DebuggerUtil.PrintLine(DebugMode, string)"/>
        /// </summary>
        public static bool Enabled { get; set; }

        // Methods

        /// <summary>
        /// Prints a line to <see cref="ProgramID"/> and send it to UDP Port 60000. 
        /// This method will not send anything through UDP if <see cref="DebuggerUtil.Enabled"/> is disabled. 
        /// </summary>
        /// <param name="mode">DebugMode</param>
        /// <param name="msg">Message to be sent.</param>
        public static void PrintLine(DebugMode mode, bool ForceSend, string msg) {
            // Before Initialize there is no socket, so nothing is sent, but errors are still
            // logged below.
            if (debugger != null)
            {
                // ForceSend goes around Enabled; the web route uses it so the enable and disable
                // change is always reported.
                if (Enabled || ForceSend)
                {
                    // The line ending is added before the prefix, so every datagram is one
                    // complete line.
                    if (!msg.EndsWith("\r\n")) { msg += "\r\n"; }
                    msg = string.Format("[{0}] {1}", ProgramID, msg);
                    byte[] bMsg = System.Text.Encoding.Default.GetBytes(msg);
                    // The data goes only to the loopback address on port 60000, so a listener must
                    // run on the same processor.
                    debugger.SendData(bMsg, bMsg.Length, new IPEndPoint(IPAddress.Loopback, 60000));
                }
            }
            // Errors are always written to the error log, even when the debugger is disabled or
            // not initialized.
            if (mode == DebugMode.Error)
                ErrorLog.Error("DebuggerUtil: {0}", msg);
        }
        /// <summary>
        /// Prints a line to <see cref="ProgramID"/> and send it to UDP Port 60000. 
        /// This method will not send anything through UDP if <see cref="DebuggerUtil.Enabled"/> is disabled. 
        /// </summary>
        /// <param name="mode">DebugMode</param>
        /// <param name="msg">Message to be sent.</param>
        public static void PrintLine(DebugMode mode, string msg) { PrintLine(mode, false, msg); }
        /// <summary>
        /// Prints a line to <see cref="ProgramID"/> and send it to UDP Port 60000. 
        /// This method will not send anything through UDP if <see cref="DebuggerUtil.Enabled"/> is disabled. 
        /// </summary>
        /// <param name="mode">DebugMode</param>
        /// <param name="format">Format of the string.</param>
        /// <param name="args">Insert the args into the format like {0} or {2} etc.</param>
        public static void PrintLine(DebugMode mode, string format, params object[] args) { PrintLine(mode, false, format, args); }
        /// <summary>
        /// Prints a line to <see cref="ProgramID"/> and send it to UDP Port 60000. 
        /// This method will not send anything through UDP if <see cref="DebuggerUtil.Enabled"/> is disabled. 
        /// </summary>
        /// <param name="mode">DebugMode</param>
        /// <param name="format">Format of the string.</param>
        /// <param name="args">Insert the args into the format like {0} or {2} etc.</param>
        public static void PrintLine(DebugMode mode, bool ForceSend, string format, params object[] args) { PrintLine(mode, ForceSend, string.Format(format, args)); }

        /// <summary>
        /// Initializes CWS and ROUTE for cws debugger enable
        /// </summary>
        private static void SetupCWS()
        {
            try
            {
                // The server is created only once; calling Initialize again reuses the existing
                // route.
                if (cwsServ == null)
                {
                    cwsServ = new HttpCwsServer("/debugger");
                    LanriTo.WebScripting.WSRouteHandler routeHandler = new LanriTo.WebScripting.WSRouteHandler();
                    routeHandler.OnProcessResonse += new WebScripting.ProcessResponseHandler(debuggerEnable_OnProcessResonse);
                    // With the root "/debugger" and the route "enable/{id}", the route is reached
                    // at /debugger/enable/on.
                    HttpCwsRoute route = new HttpCwsRoute("enable/{id}")
                    {
                        Name = "Debugger.Enable",
                        RouteHandler = routeHandler
                    };
                    // The route is added and Register is called only when Routes is non-null.
                    if (cwsServ.Routes != null)
                    {
                        cwsServ.AddRoute(route);
                        cwsServ.Register();
                    }
                }

            }
            catch (Exception e) { PrintLine(DebugMode.Error, e.Message); }
        }

        /// <summary>
        /// Initializes the DebuggerUtil
        /// </summary>
        /// <param name="ID">ProgramID</param>
        /// <param name="Enable">Enable debugging?</param>
        public static void Initialize(string ID, bool Enable)
        {
            // Calling this again replaces the ID and enabled state while reusing the existing
            // socket and server.
            Enabled = Enable;
            ProgramID = ID;

            if (debugger == null)
            {
                debugger = new UDPServer();
                // The server sends from a local port the system picks, so port 60000 stays free for
                // the listener that PrintLine sends to.
                debugger.EnableUDPServer(IPAddress.None, 0 /* Anyport */, 0 /* Anyport */);
            }
            SetupCWS();
        }
        /// <summary>
        /// Initializes the DebuggerUtil
        /// </summary>
        /// <param name="ProgramID">ProgramID</param>
        public static void Initialize(string ProgramID) { Initialize(ProgramID, false); }


        // Global Variables

        /// <summary>
        /// Server used for ZENLETIX Debugger CWS
        /// </summary>
        private static HttpCwsServer cwsServ;
        /// <summary>
        /// Server used for ZENLETIX Debugger Logging
        /// </summary>
        private static UDPServer debugger;


        /// <summary>
        /// Disposes any resources for ZENLETIX Debugger
        /// </summary>
        public static void Dispose()
        {
            // Unregister runs before Dispose so the route is released first; nulling both fields
            // lets Initialize build them again.
            if (cwsServ != null)
            {
                cwsServ.Unregister();
                cwsServ.Dispose();
                cwsServ = null;
            }
            if (debugger != null)
            {
                debugger.Dispose();
                debugger = null;
            }
        }

        /// <summary>
        /// Handles Enabling the Printing to UDP for Debugging
        /// </summary>
        /// <param name="context">CWS Context</param>
        private static void debuggerEnable_OnProcessResonse(object sender, HttpCwsContext context)
        {
            try
            {
                if (context.Request.HttpMethod == "GET")
                {
                    if (context.Request.RouteData.Values.ContainsKey("id"))
                    {
                        object id = context.Request.RouteData.Values["id"];
                        // Only the exact text "on" enables output; any other id, such as "off",
                        // disables it.
                        Enabled = id.Equals("on");
                        // ForceSend makes sure this confirmation goes out even when output has
                        // just been disabled.
                        PrintLine(DebugMode.Info, true, "DebuggerUtil.Enabled: {0}", Enabled);
                        context.Response.Write("Success", true);
                    }
                    else
                        throw new Exception("Does not contain {id}!");
                }
                else
                    throw new Exception(string.Format("{0} is not Allowed!", context.Request.HttpMethod));
            }
            catch (Exception e)
            {
                // Failures are still answered, with the exception message as the response body.
                context.Response.Write(string.Format("Exception: {0}", e.Message), true);
            }
        }

    }

}
