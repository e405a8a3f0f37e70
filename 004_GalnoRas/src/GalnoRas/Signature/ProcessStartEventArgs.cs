/*
 * Start event data holding the start time and total signature count, both settable after creation.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature;

[ComVisible(false)]
public class ProcessStartEventArgs : ProcessEventArgs
{
    public DateTime Started { get; set; }

    public int TotalSignatures { get; set; }
}
