/*
 * Sends queued messages to a listener one at a time and waits for each reply before sending the
 * next. Enqueue starts a send only when the queue was empty and nothing is in flight. After that,
 * each reply path (GoodResponse, ReceivedErrorSendAgain or a response timeout) clears the locked
 * flag and calls Dequeue again. The queue, the locked flag, LastMessage and the strike and retry
 * counters are shared by these paths under one critical section. Separate one-shot timers re-arm
 * themselves to drive heartbeats and reconnect attempts through the listener, and heartbeats begin
 * only when Start is called.
 */
using System;
using Crestron.SimplSharp;

namespace LanriTo
{
    public class CommUtil<T> : ICommManager<T>
    {
        /// <summary>
        /// Interval in milliseconds between reconnect attempts; the reconnect timer re-arms itself
        /// with it each time it fires.
        /// </summary>
        private const int RECONNECT_TIME = 15000;

        private System.Collections.Generic.Queue<T> myQueue;
        /// <summary>
        /// True from the moment a message is handed to the listener until a reply, an error or a
        /// timeout is processed; while it is true, Dequeue sends nothing.
        /// </summary>
        private bool locked;

        private CTimer responseTimer;
        private CTimer heartbeatTimer;
        private CTimer reconnectionTimer;

        private ICommUtil listener;

        private CCriticalSection myLock;

        /// <summary>
        /// Number of response timeouts in a row with no reply in between; it is capped at 3, and
        /// reaching 3 stops the whole channel.
        /// </summary>
        private int strikecount;

        public bool AutoInitialize { get; set; }

        private ushort _retryFailCount = 3;
        /// <summary>
        /// Number of error replies to the message in flight, compared with RetryFailCount to decide
        /// whether LastMessage is sent again.
        /// </summary>
        private int retrycount;

        /// <summary>
        /// Message most recently handed to the listener, kept so that an error reply can put it
        /// back at the head of the queue.
        /// </summary>
        private T LastMessage { get; set; }

        public ushort RetryFailCount
        {
            get
            {
                return _retryFailCount;
            }
            set
            {
                // Zero is ignored, so at least one send is always allowed; with the default of 3,
                // a message is sent up to three times in total.
                if (value > 0)
                {
                    _retryFailCount = value;
                }
            }
        }

        public CommUtil(ICommUtil listener)
        {
            // Heartbeat replies do not trigger initialization unless the caller turns this on.
            this.AutoInitialize = false;
            myQueue = new System.Collections.Generic.Queue<T>();
            this.listener = listener;

            locked = false;

            myLock = new CCriticalSection();

        }

        #region QUEUE ACTIONS - Enqueue, Dequeue
        public void Enqueue(T msg)
        {
            try
            {
                myLock.Enter();

                myQueue.Enqueue(msg);
                // A count of 1 means the queue was empty before this add; if nothing is in flight
                // the message goes out at once, otherwise it waits for a reply path to call
                // Dequeue.
                if (!locked && myQueue.Count == 1)
                {
                    Dequeue();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                myLock.Leave();
            }
        }

        public void Dequeue()
        {
            try
            {
                myLock.Enter();

                if (locked || myQueue.Count == 0)
                {
                    //If Locked or count is 0, then no Dequeue
                    return;
                }

                // With no listener, the message stays queued and locked stays false, so a later
                // Dequeue can still send it.
                if (listener != null)
                {
                    // The channel is marked busy and the timeout armed before the listener sees
                    // the message, so any reply handled from here on finds a timer to stop.
                    locked = true;
                    startResponseTimer();

                    LastMessage = myQueue.Dequeue();
                    listener.SendMessage(LastMessage);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                myLock.Leave();
            }
        }
        #endregion

        public bool Islocked()
        {
            return locked;
        }

        public void Clear()
        {
            try
            {
                myLock.Enter();
                myQueue.Clear();
            }
            catch (Exception)
            {
            }
            finally
            {
                myLock.Leave();
            }
        }

        public bool IsReady()
        {
            return (!locked) && (myQueue.Count == 0);
        }

        /// <summary>
        /// Rebuilds the queue with Item at the head and the rest in their old order; for example,
        /// with B and C queued and Item A, the queue becomes A, B, C.
        /// </summary>
        private void EnqueueFirst(T Item)
        {
            try
            {
                myLock.Enter();

                T[] MessageArray = myQueue.ToArray();
                myQueue.Clear();
                myQueue.Enqueue(Item);

                foreach (T nextItem in MessageArray)
                    myQueue.Enqueue(nextItem);
            }
            catch (Exception)
            {
            }
            finally
            {
                myLock.Leave();
            }
        }

        #region Response Actions
        /// <summary>
        /// A valid reply clears both counters and the timeout, then sends the next queued message
        /// if there is one; Dequeue takes the same lock again while this method holds it.
        /// </summary>
        public void GoodResponse()
        {
            try
            {
                myLock.Enter();
                resetStrikeout();
                resetRetryCount();
                stopResponseTimer();
                locked = false;
                Dequeue();
            }
            finally
            {
                myLock.Leave();
            }
        }

        /// <summary>
        /// An error reply counts a retry, and while the count is below RetryFailCount it puts
        /// LastMessage back at the head so the next Dequeue resends it; otherwise the message is
        /// dropped and the count restarts. With RetryFailCount 3, the first two errors return true
        /// and the third returns false.
        /// </summary>
        public bool ReceivedErrorSendAgain()
        {
            bool sendmsg = false;

            try
            {
                myLock.Enter();

                // Any reply, even an error, shows the device is answering, so the timeout strike
                // count starts over.
                resetStrikeout();

                incrementRetryCount();

                stopResponseTimer();

                if (getRetryCount() < RetryFailCount)
                {
                    sendmsg = true;

                    EnqueueFirst(LastMessage);
                }

                if (!sendmsg)
                {
                    resetRetryCount();
                }

                locked = false;
                Dequeue();
            }
            finally
            {
                myLock.Leave();
            }

            return sendmsg;
        }

        /// <summary>
        /// Asks the listener to initialize only when AutoInitialize is on and the listener reports
        /// it is not yet initialized; otherwise a heartbeat reply does nothing here.
        /// </summary>
        public void ReceivedHeartbeat()
        {
            if (listener != null)
            {
                if (!listener.IsInitialized() && this.AutoInitialize)
                {
                    listener.GetInitialized();
                }
            }
        }

        /// <summary>
        /// Runs on a response timeout. The listener is told every time, and the message that timed
        /// out is not requeued. Below three strikes the next message is sent; the third timeout in
        /// a row calls Stop, which clears the queue and all timers, and then reports a strikeout.
        /// </summary>
        private void FailedResponse()
        {
            incrementStrikeout();
            if (listener != null)
                listener.FailedResponse();

            if (getStrikeCount() < 3)
            {
                stopResponseTimer();
                locked = false;
                Dequeue();

            }
            else
            {
                Stop();

                if (listener != null)
                    listener.Strikeout();
            }
        }
        #endregion

        #region Strikeout
        private void incrementStrikeout()
        {
            if (strikecount < 3)
                strikecount++;
        }

        private void resetStrikeout()
        {
            strikecount = 0;
        }

        private int getStrikeCount()
        {
            return strikecount;
        }
        #endregion

        #region Retry
        private void incrementRetryCount()
        {
            if (retrycount < RetryFailCount)
                retrycount++;
        }

        private void resetRetryCount()
        {
            retrycount = 0;
        }

        private int getRetryCount()
        {
            return retrycount;
        }
        #endregion

        /// <summary>
        /// Resets all state through Stop, then starts heartbeats; StartHeartbeatTimer sends one
        /// heartbeat at once rather than waiting a full period.
        /// </summary>
        public void Start()
        {
            Stop();

            StopReconnectionTimer();
            StartHeartbeatTimer();
        }

        /// <summary>
        /// Discards every queued message and resets the counters and all timers; LastMessage and
        /// AutoInitialize are left as they are.
        /// </summary>
        public void Stop()
        {
            Clear();
            resetStrikeout();
            resetRetryCount();
            stopResponseTimer();
            StopHeartbeatTimer();
            StopReconnectionTimer();
            locked = false;
        }

        #region Response Timer
        private void startResponseTimer()
        {
            // Only one response timer exists at a time, and its length is read from the listener
            // on each send.
            if (responseTimer == null && listener != null)
            {
                responseTimer = new CTimer(OnResponseTimeout, listener.GetResponseTime());
            }
        }

        private void stopResponseTimer()
        {
            if (responseTimer != null)
            {
                responseTimer.Stop();
                responseTimer.Dispose();
                // Setting the field to null is what tells OnResponseTimeout that a reply already
                // arrived, so a timeout firing after a reply does nothing.
                responseTimer = null;
            }
        }

        private void OnResponseTimeout(object callback)
        {
            try
            {
                // Taken like a reply, so a reply and a timeout are handled one after the other.
                myLock.Enter();
                if (responseTimer != null)
                {
                    FailedResponse();
                }
            }
            finally
            {
                myLock.Leave();
            }
        }
        #endregion

        #region Heartbeat
        public void StartHeartbeatTimer()
        {
            if (heartbeatTimer == null && listener != null)
            {
                heartbeatTimer = new CTimer(OnHeartbeatEvent, listener.GetHeartbeatTime());
                listener.SendHeartbeat();
            }

        }

        public void StopHeartbeatTimer()
        {
            if (heartbeatTimer != null)
            {
                heartbeatTimer.Stop();
                heartbeatTimer.Dispose();
                heartbeatTimer = null;
            }
        }

        private void OnHeartbeatEvent(object callback)
        {
            // The timer is one-shot, so it is re-armed on every tick; reading GetHeartbeatTime
            // each time lets the listener change the period between beats.
            if (heartbeatTimer != null)
            {
                heartbeatTimer.Reset(listener.GetHeartbeatTime());

                if (listener != null)
                    listener.SendHeartbeat();
            }
        }
        #endregion

        #region Reconnect Timer
        /// <summary>
        /// Start does not call this; once outside code starts it, the timer calls Reconnect every
        /// RECONNECT_TIME until StopReconnectionTimer, Start or Stop ends it.
        /// </summary>
        public void StartReconnectionTimer()
        {
            if (reconnectionTimer == null)
                reconnectionTimer = new CTimer(OnReconnectionTimeout, RECONNECT_TIME);

        }

        public void StopReconnectionTimer()
        {
            if (reconnectionTimer != null)
            {
                reconnectionTimer.Stop();
                reconnectionTimer.Dispose();
                reconnectionTimer = null;
            }
        }

        private void OnReconnectionTimeout(object callback)
        {
            if (reconnectionTimer != null)
            {
                // Re-armed before Reconnect is called, so attempts continue every 15 seconds
                // whatever Reconnect does.
                reconnectionTimer.Reset(RECONNECT_TIME);

                if (listener != null)
                    listener.Reconnect();
            }
        }
        #endregion
    }
}
