/*
 * Keeps shared, lock-guarded lists of processors and components. Each Register call adds the
 * object once and restarts the settle timer. A processor later calls GetMyComponents to get the
 * components whose ProcessorId matches its Id. The timer callback copies the processor list under
 * the lock and calls RegistrationFinished on each processor outside it.
 */
using System.Collections.Generic;
using Crestron.SimplSharp;

namespace RALRAREX.DCP555.CommLIB.Registration
{
    /// <summary>
    /// Collects processors and components as they register. Once registrations stop arriving for
    /// SETTLE_TIME ms, every processor is told that registration has finished.
    /// </summary>
    public static class Registrar
    {
        private const int SETTLE_TIME = 500;

        private static List<IProcess> processes = new List<IProcess>();
        private static List<IComponent> components = new List<IComponent>();
        private static CCriticalSection registrationLock = new CCriticalSection();
        private static CTimer settleTimer = null;

        public static void Register(IProcess process)
        {
            registrationLock.Enter();
            try
            {
                // Registering the same object twice adds nothing, but it still restarts the timer.
                if (!processes.Contains(process)) processes.Add(process);
                resetSettleTimer();
            }
            finally { registrationLock.Leave(); }
        }

        public static void Register(IComponent component)
        {
            registrationLock.Enter();
            try
            {
                if (!components.Contains(component)) components.Add(component);
                resetSettleTimer();
            }
            finally { registrationLock.Leave(); }
        }

        /// <summary>
        /// The components whose processor id matches the processor's own.
        /// </summary>
        public static List<IComponent> GetMyComponents(IProcess process)
        {
            registrationLock.Enter();
            try
            {
                // FindAll returns a new list, so the caller can iterate it while others keep
                // registering.
                return components.FindAll(c => c.ProcessorId == process.Id);
            }
            finally { registrationLock.Leave(); }
        }

        private static void resetSettleTimer()
        {
            // The first registration creates the timer, and later ones push its expiry back. A
            // burst of registrations at startup therefore yields a single callback, SETTLE_TIME ms
            // after the last one.
            if (settleTimer == null)
                settleTimer = new CTimer(registrationFinished, SETTLE_TIME);
            else
                settleTimer.Reset(SETTLE_TIME);
        }

        private static void registrationFinished(object sender)
        {
            IProcess[] finished;
            registrationLock.Enter();
            // The list is copied under the lock, and RegistrationFinished is called only after the
            // lock is left, so a processor can call GetMyComponents or Register from there.
            try { finished = processes.ToArray(); }
            finally { registrationLock.Leave(); }

            foreach (IProcess process in finished)
                process.RegistrationFinished();
        }
    }
}
