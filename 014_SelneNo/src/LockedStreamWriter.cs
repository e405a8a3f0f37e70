/*
 * Writes each flushed block at its absolute offset while holding the stream container's SyncRoot,
 * so the seek and the write run as one step for every writer that locks that object.
 */
using System.Threading;

internal sealed class LockedStreamWriter : PsdChannelReader2
{
    protected override void FlushBlock(int type, long pos, byte[] data, int size)
    {
        object syncRoot = GetStreamContainer().SyncRoot;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(syncRoot, ref lockTaken);
            GetStreamContainer().Seek(pos, SelneNo.SeekOrigin.Begin);
            GetStreamContainer().Write(data, 0, size);
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(syncRoot);
            }
        }
    }
}
