/*
 * Progress event data: a progress value, tick count and processed signature count, plus a writable
 * Cancel flag a handler can set.
 */
using System.Runtime.InteropServices;

namespace GalnoRas.Signature;

[ComVisible(false)]
public class ProcessProgressEventArgs : ProcessEventArgs
{
    public int Progress { get; set; }

    public long Ticks { get; set; }

    public int ProcessedSignatures { get; set; }

    public bool Cancel { get; set; }
}
