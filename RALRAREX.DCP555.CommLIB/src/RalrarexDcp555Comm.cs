/*
 * Keeps a TCP connection on port 4197 to one device, logs in, and moves component commands and
 * poll queries through a PriorityCommUtil with two queues, one for commands and one for queries.
 * Configure stores the address and credentials and registers the object, and
 * IProcess.RegistrationFinished then fetches the components. Only when both have run is IsReady
 * true and StartComm able to connect, so a StartComm made earlier is replayed at that point.
 * Incoming bytes are split into newline-ended lines, parsed and dispatched to every component,
 * while the helper is told of good responses and heartbeat replies. A 2.5 s timer queues priority
 * or full polls once all components report initialized, and two events report changes in the
 * communicating and initialized states.
 */
using RALRAREX.DCP555.CommLIB.Events;
using RALRAREX.DCP555.CommLIB.Models;
using RALRAREX.DCP555.CommLIB.Pollable;
using RALRAREX.DCP555.CommLIB.Registration;
using RALRAREX.DCP555.CommLIB.Support;
using LanriTo;
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronSockets;
using System;
using System.Collections.Generic;
using System.Linq;
namespace RALRAREX.DCP555.CommLIB
{
    public class RalrarexDcp555Comm : ICommUtil, IProcess
    {
        /// <summary>
        /// Both state events send the bool converted by ToCrestronBool, and they fire only when the
        /// state changes.
        /// </summary>
        public event UInt16EventHandler OnCommunicatingUpdate;
        public event UInt16EventHandler OnInitializedUpdate;
        public event StringEventHandler OnDebugMessage;

        /// <summary>
        /// Predicates used with FindAll and Find on the component and response lists.
        /// </summary>
        private static Predicate<IComponent> fnPolling = (c) => c is IPollable;
        private static Predicate<ResponseBase> fnValidResponse = (r) => (r != null);
        private static Predicate<ResponseBase> fnPublishResponse = (r) => r is PublishResponse;

        private const ushort IP_PORT = 4197;
        /// <summary>
        /// The helper is built with this many queues, and CMD_QUEUE and QRY_QUEUE index into them.
        /// </summary>
        private const ushort PRIORITY_COUNT = 2;
        private const ushort CMD_QUEUE = 0;
        private const ushort QRY_QUEUE = 1;

        private TCPClient myCommClient = null;
        private ushort myProcessorId = 0;
        private string myIPAddress = string.Empty;
        private string myUsername = string.Empty;
        private string myPassword = string.Empty;
        private bool _ready = false;
        private bool shutdownRequested = false;
        /// <summary>
        /// Holds bytes across receives so that a line split over two packets is parsed once its
        /// newline arrives. It is created on the first data received.
        /// </summary>
        private ByteBuffer incomingBuffer = null;
        private bool communicationState = false;
        private bool initializationState = false;

        /// <summary>
        /// The last message sent. When its sender is this object, a reply whose path ends in
        /// Version is treated as a heartbeat reply rather than component data.
        /// </summary>
        private CommMessage myLastRequest = null;
        private PriorityCommUtil<CommMessage> myCommUtil = null;
        private List<IComponent> myComponents = null;

        /// <summary>
        /// Records that StartComm was called, so RegistrationFinished can connect once the
        /// components exist. StopComm clears it.
        /// </summary>
        private bool comStartRequest = false;

        private CTimer myPollTimer = null;
        /// <summary>
        /// Seconds between full polls. Priority polls run on the timer ticks in between.
        /// </summary>
        private int myPollTime = 30; //seconds

        /// <summary>
        /// Time of the next full poll. DateTime.MinValue means none has been scheduled yet.
        /// </summary>
        private DateTime timeStamp = DateTime.MinValue;

        public RalrarexDcp555Comm()
        {
            myCommUtil = new PriorityCommUtil<CommMessage>(this, PRIORITY_COUNT);
            myCommUtil.AutoInitialize = true;
        }

        public void Configure(ushort ProcessorId, string IPAddress, string Username, string Password, ushort PollTime)
        {
            myProcessorId = ProcessorId;
            myIPAddress = IPAddress;
            myUsername = Username;
            myPassword = Password;
            myPollTime = PollTime;
            Registrar.Register(this);
            IsReady = true;
        }

        public bool IsReady
        {
            // All three credentials must be non-empty and the component list must exist, so this
            // is still false after Configure until registration has finished.
            get { return _ready && !string.IsNullOrEmpty(myIPAddress) && !string.IsNullOrEmpty(myUsername) && !string.IsNullOrEmpty(myPassword) && myComponents != null; }
            private set { _ready = value; }
        }

        private bool IsClientConnected
        {
            get { return (myCommClient != null && myCommClient.ClientStatus == SocketStatus.SOCKET_STATUS_CONNECTED); }
        }

        public void StartComm()
        {
            comStartRequest = true;
            // While a client exists, further calls only record the request, so only one connection
            // attempt runs at a time.
            if (IsReady && myCommClient == null)
            {
                shutdownRequested = false;
                myCommClient = new TCPClient(myIPAddress, IP_PORT, 1024);
                myCommClient.SocketStatusChange += myCommClient_SocketStatusChange;
                myCommClient.ConnectToServerAsync(myCommClient_TCPClientConnectCallback);
            }
        }

        public void StopComm()
        {
            comStartRequest = false;
            if (myCommClient != null)
            {
                // Set before disconnecting so that a NO_CONNECT status reported for this shutdown
                // does not arm the reconnection timer.
                shutdownRequested = true;
                myCommClient.DisconnectFromServer();
                myCommClient.SocketStatusChange -= myCommClient_SocketStatusChange;
                myCommClient.Dispose();
                myCommClient = null;

                stopPollTimer();
            }
            // Also stops a reconnection timer armed by an earlier loss, so nothing restarts the link.
            myCommUtil.Stop();
        }

        private void startPollTimer()
        {
            if (myPollTimer == null)
            {
                // One-shot 2500 ms timer that processPoll re-arms after each tick.
                myPollTimer = new CTimer(processPoll, 2500);
            }
        }

        private void stopPollTimer()
        {
            if (myPollTimer != null)
            {
                myPollTimer.Stop();
                myPollTimer.Dispose();
                myPollTimer = null;
            }
        }

        private void resetPollTimer()
        {
            stopPollTimer();
            startPollTimer();
        }

        private void processPoll(object sender)
        {
            if (myComponents != null)
            {
                List<IComponent> pollable = myComponents.FindAll(fnPolling);
                GetCommands poll = new GetCommands();

				if (pollable != null && pollable.Count > 0)
				{
					// The first tick only schedules the full poll myPollTime seconds ahead. With
					// 30 seconds and 2.5 s ticks, about twelve ticks send priority queries before
					// a full poll. With 0, every tick is a full poll, because the schedule is
					// already due when it is checked.
					if (timeStamp == DateTime.MinValue) timeStamp = DateTime.Now.AddSeconds(myPollTime);
					if (timeStamp <= DateTime.Now)
					{
						timeStamp = DateTime.Now.AddSeconds(myPollTime);

						foreach (IPollable item in pollable)
							poll.AddRange(item.Poll());
					}
					else
					{
						foreach (IPollable item in pollable)
							poll.AddRange(item.PriorityPoll());
					}


					// The timer is re-armed only while connected with pollable components present.
					// Otherwise polling stops until updateInitialized starts it again.
					if (myCommUtil != null && IsClientConnected)
					{
						// A poll is queued only when it holds a query and the query queue is
						// empty. Otherwise this tick's poll is discarded, so polls never pile up.
						if (myCommUtil.QueueSize(QRY_QUEUE) == 0 && poll.Count > 0)
							myCommUtil.Enqueue(new CommMessage(this, poll), QRY_QUEUE);

						resetPollTimer();
					}
				}
			}
		}

        private void processDebugMessage(string msg)
        {
            string dbg = string.Format("RalrarexDcp555Comm{0}[ {1} ]", myProcessorId, msg);
            if (OnDebugMessage != null) OnDebugMessage(this, new StringEventArgs(dbg));
        }

        private void processDebugMessage(string msg, params object[] args)
        {
            try
            {
                // Errors from a bad pattern or bad arguments are swallowed, and the message is
                // dropped.
                string dbg = string.Format(msg, args);
                processDebugMessage(dbg);
            }
            catch
            {
            }
        }

        private void processInitialized(bool state)
        {
            if (OnInitializedUpdate != null) OnInitializedUpdate(this, new UInt16EventArgs(state.ToCrestronBool()));
        }

        private void updateInitialized(bool state)
        {
            // Events and timer changes happen only when the state changes, so a repeated true does
            // not restart polling.
            if (!initializationState.Equals(state))
            {
                // Polling runs only while every component reports initialized.
                if (state)
                    startPollTimer();
                else
                    stopPollTimer();

                initializationState = state;
                processInitialized(state);
            }
        }

        private void processCommunicating(bool state)
        {
            if (OnCommunicatingUpdate != null) OnCommunicatingUpdate(this, new UInt16EventArgs(state.ToCrestronBool()));
        }

        private void updateCommunicating(bool state)
        {
            if (!communicationState.Equals(state))
            {
                communicationState = state;
                processCommunicating(state);
            }
        }

        private void reinitialize()
        {
            processDebugMessage("Reinitializing!");
            if (myComponents != null)
            {
                foreach (IComponent c in myComponents)
                    c.Reinitialize();
            }
        }

        private bool isInitialized()
        {
            if (myComponents != null)
            {
                // With no component list, or an empty one, the link counts as initialized.
                foreach (IComponent c in myComponents)
                {
                    if (!c.IsInitialized()) return false;
                }
            }
            return true;
        }

        #region TCPClient_Event_Handlers
        private void myCommClient_SocketStatusChange(TCPClient myTCPClient, SocketStatus clientSocketStatus)
        {
            processDebugMessage("TCPClient.SocketStatusChange: {0}", clientSocketStatus);
            if (clientSocketStatus == SocketStatus.SOCKET_STATUS_CONNECTED)
            {
                // On connect, the login goes straight to the socket outside the queues and becomes
                // the last request, so any valid reply clears it.
                myLastRequest = new CommMessage(this, ProtocolUtil.BuildLogin(myUsername, myPassword));

                byte[] request = ProtocolUtil.BuildRequest(myLastRequest.Command);
                if (request.Length > 0)
                    myCommClient.SendData(request, request.Length);

                // Starts the receive loop, which the receive callback re-arms after each block of
                // data.
                myCommClient.ReceiveDataAsync(myCommClient_TCPClientReceiveCallback);
            }
            else if (clientSocketStatus == SocketStatus.SOCKET_STATUS_NO_CONNECT)
            {
                // On loss, both states drop to false, which also stops polling, and the components
                // are reset before any reconnection.
                updateCommunicating(false);
                updateInitialized(false);
                reinitialize();
                if (!shutdownRequested)
                    myCommUtil.StartReconnectionTimer();
            }
        }

        private void myCommClient_TCPClientConnectCallback(TCPClient myTCPClient)
        {
            processDebugMessage("TCPClient.Connect!");
            // Queue processing starts only after the asynchronous connect completes.
            myCommUtil.Start();
        }

        private void myCommClient_TCPClientReceiveCallback(TCPClient myTCPClient, int numberOfBytesReceived)
        {
            if (numberOfBytesReceived == 0)
            {
                // Any "can't send data" error messages should be handled in the SocketStatusChange event handler
            }
            else
            {
                try
                {
                    if (incomingBuffer == null) incomingBuffer = new ByteBuffer();
                    incomingBuffer.Append(myTCPClient.IncomingDataBuffer, numberOfBytesReceived);

                    var lineEnding = "\n";
                    var index = -1;
                    // Each complete line is cut out along with its newline and parsed. Text after
                    // the last newline waits for the next receive.
                    while ((index = incomingBuffer.IndexOf(lineEnding)) >= 0)
                    {
                        var line = incomingBuffer.Substring(0, index);
                        incomingBuffer.Delete(0, index + lineEnding.Length);

                        List<ResponseBase> responses = ParserUtil.Parse(line);
                        if (responses != null && responses.Count > 0)
                        {
                            updateCommunicating(true);
                            foreach (ResponseBase r in responses)
                            {
                                processDebugMessage("TCPClient.Response: {0}", r.ToString());

                                // Example: after a heartbeat, myLastRequest belongs to this
                                // object, so a Version reply goes to ReceivedHeartbeat. The same
                                // reply after a component's queued query goes to the components.
                                if (myLastRequest != null && myLastRequest.Sender.Equals(this) && r.path.EndsWith("Version"))
                                {
                                    myCommUtil.ReceivedHeartbeat();
                                }

                                else
                                {
                                    // Every component is offered every response and picks out the
                                    // ones that concern it.
                                    foreach (IComponent c in myComponents)
                                        c.ProcessResponse(r);
                                }
                            }
                            // Any non-null response counts as the answer to the outstanding
                            // request and clears it.
                            if (responses.Find(fnValidResponse) != null)
                            {
                                myLastRequest = null;
                                myCommUtil.GoodResponse();
                            }
                            // A publish is acknowledged at once. The last request becomes an empty
                            // command owned by this object, so a Version path that follows is
                            // taken as a heartbeat reply.
                            if (responses.Find(fnPublishResponse) is PublishResponse)
                            {
                                byte[] ack = ProtocolUtil.BuildPublishAck();
                                myLastRequest = new CommMessage(this, new CommandBase());
                                myCommClient.SendData(ack, ack.Length);
                            }
                            // Re-evaluated after every parsed line, which starts or stops polling
                            // when the result changes.
                            updateInitialized(isInitialized());
                        }
                    }
                }
                catch (Exception e)
                {
                    ErrorLog.Exception("TCPClientReceiveCallback.Exception", e);
                }
                // Re-armed after an error too, so one bad line does not stop all later responses.
                if (myCommClient != null)
                    myCommClient.ReceiveDataAsync(myCommClient_TCPClientReceiveCallback);
            }
        }
        #endregion

        #region ICommUtil implementation
        void ICommUtil.FailedResponse()
        {
            processDebugMessage("ICommUtil.FailedResponse!");
        }

        int ICommUtil.GetHeartbeatTime()
        {
            // Heartbeat interval handed to the helper, in milliseconds.
            return 30000; //ms
        }

        void ICommUtil.GetInitialized()
        {
            processDebugMessage("ICommUtil.GetInitialized!");
            if (myComponents != null)
            {
                foreach (IComponent c in myComponents)
                    c.GetInitialized();
            }
        }

        int ICommUtil.GetResponseTime()
        {
            // Response timeout handed to the helper, in milliseconds.
            return 5000; //ms
        }

        bool ICommUtil.IsInitialized()
        {
            // The same check that feeds updateInitialized after each parsed line.
            bool result = isInitialized();
            processDebugMessage("ICommUtil.IsInitialized: {0}", result);
            return result;
        }

        void ICommUtil.Reconnect()
        {
            // StopComm clears the start request and StartComm sets it again, so the link is
            // rebuilt on a fresh client.
            StopComm();
            StartComm();
        }

        void ICommUtil.SendHeartbeat()
        {
            // Sent only while connected and while the helper reports an empty queue.
            if (IsClientConnected && myCommUtil.QueueSize() == 0)
            {
                processDebugMessage("ICommUtil.SendHeartbeat!");
                // Written directly to the socket and recorded as the last request, so the Version
                // reply is routed to ReceivedHeartbeat.
                myLastRequest = new CommMessage(this, ProtocolUtil.BuildHeartBeat());

                byte[] request = ProtocolUtil.BuildRequest(myLastRequest.Command);
                if (request != null && request.Length > 0)
                    myCommClient.SendData(request, request.Length);
            }
        }

        void ICommUtil.SendMessage(object msg)
        {
            if (msg is CommMessage && ((CommMessage)msg).Command != null && IsClientConnected)
            {
                // Recorded before sending so the receive handler knows whose request is
                // outstanding.
                myLastRequest = (CommMessage)msg;
                processDebugMessage("ICommUtil.SendMessage: {0}", myLastRequest.Command.ToString());
                processDebugMessage("ICommUtil.SendMessage: {0}", myLastRequest.Command.GetType().FullName);
                byte[] request = ProtocolUtil.BuildRequest(myLastRequest.Command);
                if (request != null && request.Length > 0)
                    myCommClient.SendData(request, request.Length);
            }
        }

        void ICommUtil.Strikeout()
        {
            processDebugMessage("ICommUtil.Strikeout!");
            // StopComm sets shutdownRequested, so the status handler will not arm the reconnection
            // timer, and it is armed explicitly here instead.
            StopComm();
            myCommUtil.Stop();
            myCommUtil.StartReconnectionTimer();
        }

        void ICommUtil.sendTrace(string msg)
        {
            processDebugMessage("ICommUtil: {0}", msg);
        }
        #endregion

        #region IProcess implementation
        ushort IProcess.Id
        {
            get { return myProcessorId; }
        }

        void IProcess.RegistrationFinished()
        {
            // Fetches the components registered to this process and hands each one this object, so
            // their commands come back through Enqueue.
            myComponents = Registrar.GetMyComponents(this);
            if (myComponents != null)
            {
                processDebugMessage("IProcess.RegistrationFinished: {0}", myComponents.Count);
                foreach (IComponent c in myComponents)
                    c.UpdateMainProcess(this);

                // Replays a StartComm that arrived before the component list existed.
                if (comStartRequest) StartComm();
            }
        }

        void IProcess.Enqueue(object sender, ICommand request)
        {
            // Commands offered while disconnected are dropped rather than kept for later.
            if (myCommUtil != null && IsClientConnected)
            {
                myCommUtil.Enqueue(new CommMessage(sender, request));
            }
        }

        void IProcess.Enqueue(object sender, ICommand request, QueuePriority priority)
        {
            if (myCommUtil != null && IsClientConnected)
            {
                // The priority's numeric value is used directly as the queue index, so it must be
                // below PRIORITY_COUNT.
                myCommUtil.Enqueue(new CommMessage(sender, request), (ushort)priority);
            }
        }

        void IProcess.DebugMessage(string msg)
        {
            processDebugMessage("IProcess.DebugMessage: {0}", msg);
        }
        #endregion
	}
}
