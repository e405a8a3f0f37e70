/*
 * Reports a finished process: Canceled is fixed by the internal constructor, while Completed,
 * Ticks and TotalSignatures stay settable after creation.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature;

[ComVisible(false)]
public class ProcessCompleteEventArgs : ProcessEventArgs
{
    internal ProcessCompleteEventArgs(bool canceled)
    {
        Canceled = canceled;
    }

    public DateTime Completed { get; set; }

    public long Ticks { get; set; }

    public int TotalSignatures { get; set; }

    public bool Canceled { get; }
}
