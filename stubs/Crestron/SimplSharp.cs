// Stand-in for the Crestron SIMPL# runtime (Crestron.SimplSharp): timers, locks, events, logging
// and name resolution, handed on to .NET. Only the members the project calls.
using System;
using System.Threading;

namespace Crestron.SimplSharp
{
    public delegate void CTimerCallbackFunction(object userSpecific);

    /// <summary>One-shot timer: fires once after dueTime ms; Reset re-arms it.</summary>
    public class CTimer : IDisposable
    {
        private readonly Timer timer;

        public CTimer(CTimerCallbackFunction callbackFunction, long dueTime)
        {
            timer = new Timer(_ => callbackFunction(null), null, dueTime, Timeout.Infinite);
        }

        public void Reset(long dueTime) { timer.Change(dueTime, Timeout.Infinite); }

        public void Stop() { timer.Change(Timeout.Infinite, Timeout.Infinite); }

        public void Dispose() { timer.Dispose(); }
    }

    /// <summary>Re-entrant lock.</summary>
    public class CCriticalSection
    {
        private readonly object sync = new object();

        public void Enter() { Monitor.Enter(sync); }

        public void Leave() { if (Monitor.IsEntered(sync)) Monitor.Exit(sync); }
    }

    public class CEvent
    {
        private readonly AutoResetEvent handle = new AutoResetEvent(false);

        public void Close() { handle.Close(); }

        public bool Reset() { return handle.Reset(); }

        public bool Set() { return handle.Set(); }

        public bool Wait(int timeOutInMs) { return handle.WaitOne(timeOutInMs); }
    }

    public class CMutex
    {
        private readonly Mutex mutex = new Mutex();

        public void Close() { mutex.Close(); }

        public void ReleaseMutex() { mutex.ReleaseMutex(); }

        public bool WaitForMutex() { return mutex.WaitOne(); }
    }

    /// <summary>The control system's error log, written to standard error.</summary>
    public static class ErrorLog
    {
        public static void Error(string format, params object[] args)
        {
            Console.Error.WriteLine("Error: " + string.Format(format, args));
        }

        public static void Exception(string message, Exception ex)
        {
            Console.Error.WriteLine("Exception: {0} {1}", message, ex);
        }
    }

    public static class CrestronConsole
    {
        /// <summary>
        /// This stub prints to the process's standard output, while on a control system
        /// CrestronConsole.PrintLine writes to the processor's own text console.
        /// </summary>
        public static void PrintLine(string message) { Console.WriteLine(message); }
    }

    public class IPAddress
    {
        public static readonly IPAddress None = new IPAddress(System.Net.IPAddress.None);
        public static readonly IPAddress Loopback = new IPAddress(System.Net.IPAddress.Loopback);

        public IPAddress(System.Net.IPAddress address) { Address = address; }

        public System.Net.IPAddress Address { get; private set; }

        public override string ToString() { return Address.ToString(); }
    }

    public class IPEndPoint
    {
        public IPEndPoint(IPAddress address, int port) { EndPoint = new System.Net.IPEndPoint(address.Address, port); }

        public System.Net.IPEndPoint EndPoint { get; private set; }
    }

    public class IPHostEntry
    {
        public IPAddress[] AddressList { get; internal set; }
    }

    public static class Dns
    {
        public static IPHostEntry GetHostEntry(string hostName)
        {
            System.Net.IPHostEntry entry = System.Net.Dns.GetHostEntry(hostName);
            return new IPHostEntry { AddressList = Array.ConvertAll(entry.AddressList, a => new IPAddress(a)) };
        }
    }
}
