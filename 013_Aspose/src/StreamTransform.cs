/*
 * An abstract byte transform: Transform writes into a caller's array, TransformBlock returns a new
 * array, and Dispose does nothing by default.
 */
using System;

internal abstract class StreamTransform : IDisposable
{
    public abstract int Transform( byte[] input, int inputOffset, int count, byte[] output, int outputOffset );
    public abstract byte[] TransformBlock( byte[] input, int inputOffset, int count );
    protected StreamTransform()
    {
    }
    public virtual void Dispose()
    {
    }
}
