/*
 * Abstract base for a transform that takes data in blocks and yields a final result. Subclasses
 * supply ProcessBlock, FinishBlock and Reset, and ProcessAll runs one block and then the finish
 * step. Disposing, directly or through Close, zeroes and drops the shared Buffer.
 */
using System;

internal abstract class BufferedTransform : IDisposable
{
    protected int Offset;

    protected internal byte[] Buffer;

    private bool disposed;

    protected abstract void ProcessBlock(byte[] data, int offset, int count);

    protected abstract byte[] FinishBlock();

    internal abstract void Reset();

    internal void Close()
    {
        ((IDisposable)this).Dispose();
    }

    /// <summary>
    /// Feeds the whole array as a single block, then returns what FinishBlock produces; an empty
    /// array still reaches FinishBlock.
    /// </summary>
    internal byte[] ProcessAll(byte[] data)
    {
        ProcessBlock(data, 0, data.Length);
        return FinishBlock();
    }

    /// <summary>
    /// Runs once, and only for explicit disposal; Buffer is zeroed before the reference is dropped,
    /// so its bytes do not linger in the array.
    /// </summary>
    protected virtual void ReleaseResources(bool disposing)
    {
        if (!disposed && disposing)
        {
            if (Buffer != null)
            {
                Array.Clear(Buffer, 0, Buffer.Length);
            }
            Buffer = null;
            disposed = true;
        }
    }

    void IDisposable.Dispose()
    {
        ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Returns a clone, so callers can change the copy without touching Buffer.
    /// </summary>
    internal virtual byte[] GetBufferCopy()
    {
        return (byte[])Buffer.Clone();
    }

    internal virtual int GetOffset()
    {
        return Offset;
    }
}
