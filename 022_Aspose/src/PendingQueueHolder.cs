/*
 * Pairs a ReaderBase host with a non-generic Queue that starts empty.
 */
using System.Collections;

internal sealed class PendingQueueHolder
{
    protected ReaderBase host;

    protected Queue pending = new Queue();

    public PendingQueueHolder(ReaderBase host)
    {
        this.host = host;
    }
}
