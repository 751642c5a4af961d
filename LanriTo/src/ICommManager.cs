/*
 * Declares a contract for a communication manager of messages of type T. It covers queueing, lock
 * and readiness checks, start and stop, heartbeat and reconnection timers, and handling good
 * responses, heartbeats and resending after errors.
 */
using Crestron.SimplSharp;
using LanriTo.Debugger;

namespace LanriTo
{
    interface ICommManager<T>
    {
        bool AutoInitialize
        {
            get;
            set;
        }

        void Clear();

        void Dequeue();

        void Enqueue(T msg);

        void GoodResponse();

        bool Islocked();

        bool IsReady();

        void ReceivedHeartbeat();

        void Start();

        void StartHeartbeatTimer();

        void StartReconnectionTimer();

        void Stop();

        void StopHeartbeatTimer();

        void StopReconnectionTimer();
        
        bool ReceivedErrorSendAgain();
    }
}
