/*
 * Completion event data that adds a finish time, a tick count and the signature total to Guid and
 * Status.
 */
using System;

namespace GalnoRas.Signature.Handler
{
    public class ProcessCompleteEventArgs : ProcessEventArgs
    {
        public DateTime Completed { get; set; }
        public Int64 Ticks { get; set; }
        public int TotalSignatures { get; set; }
    }
}
