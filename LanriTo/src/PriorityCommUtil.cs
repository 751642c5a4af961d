/*
 * Sends messages from a priority queue to a listener one at a time and waits for a reply, an error
 * or a timeout before sending the next. No path sends directly. Each one re-arms a short pacer
 * timer, and the timer callback calls Dequeue, so a send comes at least DequeuePacerTime
 * milliseconds after the event that triggered it. The locked flag, LastMessage and the strike and
 * retry counters are shared across these paths, and the queue is changed under a critical section.
 * Heartbeat and reconnect timers re-arm themselves and call the listener; Start begins heartbeats
 * and Dispose tears the object down.
 */
using System;
using Crestron.SimplSharp;

namespace LanriTo
{
    public class PriorityCommUtil<T> : ICommManager<T>, IDisposable
    {
        private const int RECONNECT_TIME = 15000;

        private PriorityQueue<T> myQueue;
        private bool locked;

        private CTimer responseTimer;
        private CTimer heartbeatTimer;
        private CTimer reconnectionTimer;
        /// <summary>
        /// One-shot timer whose callback performs the actual Dequeue; restarting it delays the next
        /// send.
        /// </summary>
        private CTimer dequeuePacerTimer;

        private ICommUtil listener;

        private CCriticalSection myLock;

        /// <summary>
        /// Number of response timeouts in a row with no reply; it is capped at 3, and reaching 3
        /// stops the channel.
        /// </summary>
        private int strikecount;

        public bool AutoInitialize { get; set; }

        private ushort _retryFailCount = 3;
        /// <summary>
        /// Number of error replies to the message in flight, compared with RetryFailCount.
        /// </summary>
        private int retrycount;

        /// <summary>
        /// Message last handed to the listener, kept so an error reply can give it back to the
        /// queue.
        /// </summary>
        private T LastMessage { get; set; }

        /// <summary>
        /// Delay in milliseconds between a trigger and the next send; 50 is both the default and
        /// the lowest accepted value.
        /// </summary>
        private ushort _pacerTime = 50;

        public ushort RetryFailCount
        {
            get
            {
                return _retryFailCount;
            }
            set
            {
                // Zero is ignored, so at least one send per message is always allowed.
                if (value > 0)
                {
                    _retryFailCount = value;
                }
            }
        }

        public ushort DequeuePacerTime
        {
            get
            {
                return _pacerTime;
            }
            set
            {
                // Values under 50 are ignored, so a setting of 20 leaves the previous delay in
                // place.
                if (value >= 50)
                {
                    _pacerTime = value;
                }
            }
        }

        public PriorityCommUtil(ICommUtil listener)
        {
            this.AutoInitialize = false;
            myQueue = new PriorityQueue<T>();
            this.listener = listener;

            locked = false;

            myLock = new CCriticalSection();

        }

        public PriorityCommUtil(ICommUtil listener, ushort PriorityCount)
        {
            this.AutoInitialize = false;
            // The count is passed straight to the queue; the other constructor leaves the queue at
            // its own default.
            myQueue = new PriorityQueue<T>(PriorityCount);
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
                // Only the first message into an empty, idle queue starts the pacer; with a 50 ms
                // pacer, that message goes out about 50 ms later from the timer callback.
                if (!locked && myQueue.Count == 1)
                {
                    ResetDequeuePacerTimer();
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

        /// <summary>
        /// Adds the item with the given priority to the queue.
        /// </summary>
        /// <param name="msg">Message to be queued</param>
        /// <param name="Priority">priority level</param>
        public void Enqueue(T msg, ushort Priority)
        {
            try
            {
                myLock.Enter();

                myQueue.Enqueue(msg, Priority);
                // Same start rule as the single-argument overload.
                if (!locked && myQueue.Count == 1)
                {
                    ResetDequeuePacerTimer();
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

                // With no listener, the message stays queued and locked stays false.
                if (listener != null)
                {
                    // Marked busy and timed before the listener sees the message, so a reply
                    // handled afterwards finds a timer to stop.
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

        /// <summary>
        /// Clears any messages of the given priority.  Other priorities will still be sent.
        /// </summary>
        /// <param name="Priority">Priority level to be flushed</param>
        public void Clear(ushort Priority)
        {
            try
            {
                myLock.Enter();
                myQueue.Clear(Priority);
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
        /// Returns the total amount of items in the PriorityQueue.
        /// </summary>
        /// <returns>integer count of items</returns>
        public int QueueSize()
        {
            return myQueue.Count;
        }

        /// <summary>
        /// Returns the amount of items in the specified priority of the queue
        /// </summary>
        /// <param name="Priority">Priority Level to evaluate</param>
        /// <returns>integer count of items in the specified level</returns>
        public int QueueSize(ushort Priority)
        {
            return myQueue.QueueCount(Priority);
        }

        #region Response Actions
        /// <summary>
        /// A valid reply clears both counters and the timeout, then schedules the next send one
        /// pacer interval later instead of sending at once.
        /// </summary>
        public void GoodResponse()
        {
            resetStrikeout();
            resetRetryCount();
            stopResponseTimer();
            locked = false;
            ResetDequeuePacerTimer();
        }

        /// <summary>
        /// An error reply counts a retry. While the count is below RetryFailCount, it gives
        /// LastMessage back to the queue through EnqueueFirst, and the next paced Dequeue resends
        /// whatever the queue yields first. Returns whether the message was given back; with the
        /// default of 3, the first two errors return true and the third returns false and resets
        /// the count.
        /// </summary>
        public bool ReceivedErrorSendAgain()
        {
            bool sendmsg = false;

            // Any reply, even an error, shows the device is answering, so the strike count starts
            // over.
            resetStrikeout();

            incrementRetryCount();

            stopResponseTimer();

            if (getRetryCount() < RetryFailCount)
            {
                sendmsg = true;

                try
                {
                    myLock.Enter();
                    myQueue.EnqueueFirst(LastMessage);
                }
                finally
                {
                    myLock.Leave();
                }
            }

            if (!sendmsg)
            {
                resetRetryCount();
            }

            locked = false;

            ResetDequeuePacerTimer();

            return sendmsg;
        }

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
        /// out is dropped. Up to two timeouts in a row only schedule the next paced send; the third
        /// calls Stop, which clears the queue and every timer, and then reports a strikeout.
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
                ResetDequeuePacerTimer();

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
        /// Resets all state through Stop, then starts heartbeats, sending the first one at once.
        /// </summary>
        public void Start()
        {
            Stop();

            StopReconnectionTimer();
            StartHeartbeatTimer();
        }

        /// <summary>
        /// Discards every queued message of every priority and resets the counters and all timers.
        /// </summary>
        public void Stop()
        {
            Clear();
            resetStrikeout();
            resetRetryCount();
            stopResponseTimer();
            StopHeartbeatTimer();
            StopReconnectionTimer();
            // The pacer is stopped too, so no send fires after Stop even if one was scheduled.
            StopDequeuePacerTimer();
            locked = false;
        }

        #region Response Timer
        private void startResponseTimer()
        {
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
                responseTimer = null;
            }
        }

        private void OnResponseTimeout(object callback)
        {
            // The null check drops a timeout that fires after a reply already stopped the timer.
            if (responseTimer != null)
            {
                FailedResponse();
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
            if (heartbeatTimer != null)
            {
                // One-shot timer re-armed on each tick with the listener's current heartbeat
                // period.
                heartbeatTimer.Reset(listener.GetHeartbeatTime());

                if (listener != null)
                    listener.SendHeartbeat();
            }
        }
        #endregion

        #region Reconnect Timer
        /// <summary>
        /// Start does not call this; once started, it calls Reconnect every RECONNECT_TIME until
        /// stopped.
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
                reconnectionTimer.Reset(RECONNECT_TIME);

                if (listener != null)
                    listener.Reconnect();
            }
        }
        #endregion

        #region Dequeue Pacer Timer
        private void StartDequeuePacerTimer()
        {
            if (dequeuePacerTimer == null)
            {
                dequeuePacerTimer = new CTimer(OnDequeuePacerTimeout, DequeuePacerTime);
            }
        }

        private void StopDequeuePacerTimer()
        {
            if (dequeuePacerTimer != null)
            {
                dequeuePacerTimer.Stop();
                dequeuePacerTimer.Dispose();
                dequeuePacerTimer = null;
            }
        }

        /// <summary>
        /// Creates the timer on first use and then restarts its countdown, so each call puts the
        /// next send DequeuePacerTime from now; calls arriving faster than that keep delaying it.
        /// </summary>
        private void ResetDequeuePacerTimer()
        {
            StartDequeuePacerTimer();
            if (dequeuePacerTimer != null)
            {
                dequeuePacerTimer.Reset(DequeuePacerTime);
            }
        }

        /// <summary>
        /// Dequeue itself checks locked and an empty queue, so a tick with nothing to send does
        /// nothing; the timer is re-armed only by the next reset.
        /// </summary>
        private void OnDequeuePacerTimeout(object callback)
        {
            Dequeue();
        }
        #endregion

        public void Dispose()
        {
            //Completely destroy the object.  Stop and null everything possible
            stopResponseTimer();
            StopHeartbeatTimer();
            StopReconnectionTimer();
            StopDequeuePacerTimer();

            // After this, the queue, listener and lock references are null, so no other member is
            // meant to be called; unlike Stop, the queue is not cleared first.
            myQueue = null;
            listener = null;
            myLock = null;
        }
    }
}
