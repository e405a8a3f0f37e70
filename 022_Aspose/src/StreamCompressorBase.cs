/*
 * Base for buffer transforms: TransformBuffer pushes a whole array through WriteBlock in one call
 * and returns GetResult, and disposal zeroes and drops the Input buffer.
 */
using System;

internal abstract partial class StreamCompressorBase : IDisposable
{
    protected int DataLength;
    protected internal byte[] Input;
    private bool disposed;

    protected abstract void WriteBlock(byte[] data, int offset, int size);

    protected StreamCompressorBase()
    {
    }

    /// <summary>
    /// Close goes through the explicit IDisposable implementation.
    /// </summary>
    internal void Close()
    {
        ((IDisposable)this).Dispose();
    }

    internal byte[] TransformBuffer(byte[] input)
    {
        this.WriteBlock(input, 0, input.Length);
        return this.GetResult();
    }

    protected virtual void ReleaseBuffers(bool disposing)
    {
        if (disposing)
        {
            // Input is cleared before it is released; afterwards it is null, so CopyOutput would
            // throw NullReferenceException.
            if (this.Input != null)
            {
                Array.Clear(this.Input, 0, this.Input.Length);
            }
            this.Input = null;
            this.disposed = true;
        }
    }

    void IDisposable.Dispose()
    {
        ReleaseBuffers(true);
        GC.SuppressFinalize(this);
    }

    internal virtual byte[] CopyOutput()
    {
        return (byte[])this.Input.Clone();
    }

    internal virtual int GetBytesWritten()
    {
        return this.DataLength;
    }
}
