// Stand-in for the Crestron SIMPL# sockets (Crestron.SimplSharp.CrestronSockets), over real .NET
// sockets. Only the members the project calls.
using System;
using System.Net.Sockets;

namespace Crestron.SimplSharp.CrestronSockets
{
    /// <summary>
    /// Only three statuses exist here. The real enum also has failure states, such as connect
    /// failed and broken remotely or locally, which this class reports as SOCKET_STATUS_NO_CONNECT.
    /// </summary>
    public enum SocketStatus
    {
        SOCKET_STATUS_NO_CONNECT = 0,
        SOCKET_STATUS_WAITING = 1,
        SOCKET_STATUS_CONNECTED = 2
    }

    public delegate void TCPClientSocketStatusChangeEventHandler(TCPClient myTCPClient, SocketStatus clientSocketStatus);
    public delegate void TCPClientConnectCallback(TCPClient myTCPClient);
    public delegate void TCPClientReceiveCallback(TCPClient myTCPClient, int numberOfBytesReceived);

    public class TCPClient : IDisposable
    {
        private readonly string host;
        private readonly int port;
        private TcpClient client;

        public event TCPClientSocketStatusChangeEventHandler SocketStatusChange;

        public TCPClient(string addressToConnectTo, int portNumber, int bufferSize)
        {
            host = addressToConnectTo;
            port = portNumber;
            IncomingDataBuffer = new byte[bufferSize];
            ClientStatus = SocketStatus.SOCKET_STATUS_NO_CONNECT;
        }

        public byte[] IncomingDataBuffer { get; private set; }

        public SocketStatus ClientStatus { get; private set; }

        public void ConnectToServerAsync(TCPClientConnectCallback callback)
        {
            ClientStatus = SocketStatus.SOCKET_STATUS_WAITING;
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    client = new TcpClient();
                    client.Connect(host, port);
                }
                catch (Exception)
                {
                    setStatus(SocketStatus.SOCKET_STATUS_NO_CONNECT);
                    return;
                }
                setStatus(SocketStatus.SOCKET_STATUS_CONNECTED);
                callback(this);
            });
        }

        /// <summary>
        /// Returns nothing here, whereas the real SendData returns an error code. A failed write
        /// shows only as a status change.
        /// </summary>
        public void SendData(byte[] data, int length)
        {
            try
            {
                client.GetStream().Write(data, 0, length);
            }
            catch (Exception)
            {
                lost();
            }
        }

        /// <summary>Reads once into IncomingDataBuffer and calls back with the count, 0 when the peer closed.</summary>
        public void ReceiveDataAsync(TCPClientReceiveCallback callback)
        {
            TcpClient current = client;
            System.Threading.Tasks.Task.Run(() =>
            {
                int count = 0;
                try
                {
                    count = current.GetStream().Read(IncomingDataBuffer, 0, IncomingDataBuffer.Length);
                }
                catch (Exception)
                {
                }
                if (count == 0 && current == client)
                    lost();
                callback(this, count);
            });
        }

        public void DisconnectFromServer()
        {
            TcpClient current = client;
            client = null;
            if (current != null)
            {
                current.Close();
                setStatus(SocketStatus.SOCKET_STATUS_NO_CONNECT);
            }
        }

        public void Dispose()
        {
            DisconnectFromServer();
        }

        private void lost()
        {
            if (ClientStatus == SocketStatus.SOCKET_STATUS_CONNECTED)
                setStatus(SocketStatus.SOCKET_STATUS_NO_CONNECT);
        }

        private void setStatus(SocketStatus status)
        {
            ClientStatus = status;
            TCPClientSocketStatusChangeEventHandler handler = SocketStatusChange;
            if (handler != null) handler(this, status);
        }
    }

    /// <summary>
    /// Sends datagrams from the local port given; 0 lets the system pick one.
    /// </summary>
    public class UDPServer : IDisposable
    {
        private UdpClient udp;

        public void EnableUDPServer(IPAddress addressToAcceptConnectionFrom, int remotePortNumber, int localPortNumber)
        {
            // The address and the remote port are ignored here; only the local port is bound,
            // unlike the real server, which also uses them.
            udp = new UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Any, localPortNumber));
        }

        public void SendData(byte[] data, int dataLength, IPEndPoint endPoint)
        {
            if (udp != null) udp.Send(data, dataLength, endPoint.EndPoint);
        }

        public void Dispose()
        {
            if (udp != null) udp.Dispose();
            udp = null;
        }
    }
}
