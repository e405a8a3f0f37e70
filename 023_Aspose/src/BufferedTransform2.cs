/*
 * Abstract base whose subclasses write bytes into the shared Buffer through WriteCore.
 * TransformBlock runs one write over the whole input and returns CopyBuffer's result, which here
 * is a clone, so later writes do not change the array the caller holds.
 */
using System;

internal abstract class BufferedTransform2 : IDisposable
{
    protected int BytesWritten;
    protected internal byte[] Buffer;
    private bool disposed;
    internal void Close()
    {
        ((IDisposable)this).Dispose();
    }
    internal byte[] TransformBlock(byte[] data)
    {
        this.WriteCore(data, 0, data.Length);
        return this.CopyBuffer();
    }
    protected virtual void ReleaseResources(bool disposing)
    {
        if (disposing)
        {
            if (this.Buffer != null)
            {
                // Zeroing the contents before dropping the reference wipes the bytes instead of
                // leaving them in the array until collection. After this, Buffer is null and
                // CopyBuffer throws NullReferenceException.
                Array.Clear(this.Buffer, 0, this.Buffer.Length);
            }
            this.Buffer = null;
            this.disposed = true;
        }
    }
    void IDisposable.Dispose()
    {
        this.ReleaseResources(true);
        GC.SuppressFinalize(this);
    }
    internal virtual byte[] CopyBuffer()
    {
        return ((byte[])this.Buffer.Clone());
    }
    internal virtual int GetWrittenCount()
    {
        return this.BytesWritten;
    }
    protected abstract void WriteCore(byte[] data, int offset, int count);
}
