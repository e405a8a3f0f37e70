/*
 * Base for transforms that feed a whole byte array to a subclass's ProcessBlock, which fills the
 * shared buffer field, and then hand back a copy of that buffer. Disposing wipes the buffer and
 * drops it.
 */
using System;

internal abstract class BlockTransform : IDisposable
{
    protected int position;

    protected internal byte[] buffer;
    private bool disposed;

    protected abstract void ProcessBlock(byte[] data, int offset, int count);

    protected BlockTransform()
    {
    }

    internal void Close()
    {
        ((IDisposable)this).Dispose();
    }

    internal byte[] Transform(byte[] data)
    {
        this.ProcessBlock(data, 0, data.Length);
        return this.GetBuffer();
    }

    protected virtual void Release(bool disposing)
    {
        if (disposing)
        {
            if (this.buffer != null)
            {
                Array.Clear(this.buffer, 0, this.buffer.Length);
            }

            this.buffer = null;
            this.disposed = true;
        }
    }

    void IDisposable.Dispose()
    {
        this.Release(true);
        GC.SuppressFinalize(this);
    }

    internal virtual byte[] GetBuffer()
    {
        // Callers get a clone, so changing the result never touches the buffer; after disposal the
        // buffer is null and this call throws a NullReferenceException.
        return (byte[])this.buffer.Clone();
    }

    internal virtual int GetPosition()
    {
        return this.position;
    }
}
