/*
 * Declares what a communication helper offers: sending messages and heartbeats, timing values,
 * initialization, reconnecting, tracing and failure handling.
 */
using Crestron.SimplSharp;

namespace LanriTo
{
    public interface ICommUtil
    {
        void SendMessage(object msg);

        void SendHeartbeat();

        int GetResponseTime();

        int GetHeartbeatTime();

        bool IsInitialized();

        void GetInitialized();

        void Strikeout();

        void Reconnect();

        void sendTrace(string msg);

        void FailedResponse();
    }
}
