/*
 * Progress event data that adds a progress value, a tick count and the processed signature count
 * to Guid and Status.
 */
using System;

namespace GalnoRas.Signature.Handler
{
    public class ProcessProgressEventArgs : ProcessEventArgs
    {
        public int Progress { get; set; }
        /// <summary>
        ///  Number in milliseconds
        /// </summary>
        public Int64 Ticks { get; set; }
        public int ProcessedSignatures { get; set; }
    }
}
