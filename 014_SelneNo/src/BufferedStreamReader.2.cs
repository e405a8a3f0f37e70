/*
 * Serves reads of exact byte counts from a decode buffer bound to a stream container, refilling
 * the buffer when its cached bytes run out, and disposes the container when the reader is
 * released.
 */
using System;

using SelneNo;

internal sealed class BufferedStreamReader : DisposableObject
{
    private readonly DecodeBuffer buffer;
    /// <summary>
    /// Absolute index into the decode buffer's array of the next unread byte; the unread count is
    /// available minus the distance from the buffer's offset to this index.
    /// </summary>
    private int position;
    private int available;
    private StreamContainer container;

    public BufferedStreamReader(StreamContainer streamContainer)
    {
        container = streamContainer;
        buffer = new DecodeBuffer(streamContainer);
    }

    internal bool HasData()
    {
        return buffer.IsAvailable();
    }

    public void WriteBytes(byte[] data, int offset, int count)
    {
        buffer.Write(data, offset, count);
    }

    /// <summary>
    /// Requests are capped at 8388608, so Prefetch(20000000) asks for 8388608 while Prefetch(4096)
    /// passes through unchanged.
    /// </summary>
    internal void Prefetch(long size)
    {
        long num = (size < 8388608L) ? size : 8388608L;
        this.buffer.Prefetch(num);
    }

    internal void PrefetchDefault()
    {
        this.buffer.Prefetch(8388608L);
    }

    internal byte[] ReadBytes(int count)
    {
        byte[] array = new byte[count];
        this.ReadInto(array, 0, count);
        return array;
    }

    internal void ReadInto(byte[] destination, int offset, int count)
    {
        if (count == 0)
        {
            return;
        }
        // Fast path: the whole request is already cached, so one copy is enough.
        if (this.available - (this.position - this.buffer.GetOffset()) >= count)
        {
            Array.Copy(this.buffer.GetBuffer(), this.position, destination, offset, count);
            this.position += count;
            return;
        }
        int num = this.available - (this.position - this.buffer.GetOffset());
        Array.Copy(this.buffer.GetBuffer(), this.position, destination, offset, num);
        this.position += num;
        while (num < count)
        {
            // Each Fill resets position to the buffer's offset and available to the bytes from
            // there on. A zero result stops the loop and leaves the rest of the destination
            // unwritten, with no error.
            int filled = this.buffer.Fill();
            if (filled == 0)
            {
                break;
            }
            this.position = this.buffer.GetOffset();
            this.available = filled - this.buffer.GetOffset();
            if (this.available + num >= count)
            {
                Array.Copy(this.buffer.GetBuffer(), this.position, destination, offset + num, count - num);
                this.position += count - num;
                return;
            }
            Array.Copy(this.buffer.GetBuffer(), this.position, destination, offset + num, this.available);
            this.position += this.available;
            num += this.available;
        }
    }

    protected override void ReleaseManagedResources()
    {
        // Nulling the container makes a second release skip the Dispose call.
        if (this.container != null)
        {
            this.container.Dispose();
            this.container = null;
        }
        base.ReleaseManagedResources();
    }
}
