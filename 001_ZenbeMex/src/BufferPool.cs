/*
 * Lends arrays from the shared BufferPool3 pool. Rent wraps one in a PoolLease and Open exposes it
 * as an IStream. Dispose hands the array back once and clears the field, so a later Open throws
 * ObjectDisposed. The pool keeps no state of its own, so its Dispose has nothing to release.
 */
using System;
using System.Diagnostics;

internal sealed class BufferPool<T0> : BufferPool4<T0>
{
    public BufferPool()
    {
    }

    public sealed override int MaxBufferSize
    {
        get { return int.MaxValue; }
    }

    public sealed override IDisposableStore<T0> Rent(int minBufferSize = -1)
    {
        if (minBufferSize == -1)
        {
            // -1 asks for about one 4096-byte block: for a 4-byte T0, 1 + 4095 / 4 = 1024
            // elements.
            minBufferSize = 1 + 4095 / MemoryAccess.SizeOf<T0>();
        }
        else if ((uint)minBufferSize > 2147483647u)
        {
            ThrowHelper2.ThrowArgumentOutOfRange(ExceptionArgument.minimumBufferSize);
        }
        return new PoolLease(minBufferSize);
    }

    protected sealed override void Dispose(bool disposing)
    {
    }

    private sealed class PoolLease : IDisposableStore<T0>, IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T0[] array;

        public PoolLease(int size)
        {
            array = BufferPool3<T0>.Shared().clya(size);
        }

        public IStream<T0> Open()
        {
            T0[] buffer = array;
            if (buffer == null)
            {
                ThrowHelper2.ThrowObjectDisposed();
            }
            return new IStream<T0>(buffer);
        }

        public void Dispose()
        {
            T0[] buffer = array;
            if (buffer != null)
            {
                array = null;
                BufferPool3<T0>.Shared().clyb(buffer, false);
            }
        }
    }
}
