/*
 * Start event data that adds the start time and the total signature count.
 */
using System;

namespace GalnoRas.Signature.Handler
{
    public class ProcessStartEventArgs : ProcessEventArgs
    {
        public DateTime Started { get; set; }
        public int TotalSignatures { get; set; }
    }
}
