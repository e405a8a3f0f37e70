using System;

namespace Aspose.PSD.Multithreading
{
    /// <summary>
    /// Lets a long operation be interrupted from another thread; the operation checks IsInterrupted as it goes.
    /// </summary>
    public class InterruptMonitor
    {
        [ThreadStatic]
        private static InterruptMonitor threadLocalInstance;

        private volatile bool isInterrupted;

        /// <summary>
        /// Gets the monitor of the current thread's operation, or null.
        /// </summary>
        public static InterruptMonitor ThreadLocalInstance
        {
            get { return threadLocalInstance; }
        }

        /// <summary>
        /// Gets a value indicating whether the operation was interrupted.
        /// </summary>
        public bool IsInterrupted
        {
            get { return this.isInterrupted; }
        }

        /// <summary>
        /// Asks the operation to stop.
        /// </summary>
        public void Interrupt()
        {
            this.isInterrupted = true;
        }
    }
}
