using System;
using System.IO;

/// <summary>
/// This implementation of Stream counts how much data is read or written
/// and can limit the readable length to an override value.
/// </summary>
internal sealed class LengthLimitedStream : Stream
{
    private readonly ByteCounter counter;
    private readonly Stream stream;
    /// <summary>
    /// The -99 sentinel marks "no override"; the public constructors reject negative overrides so a
    /// real limit never matches it.
    /// </summary>
    private readonly long lengthOverride = -99L;
    private bool leaveOpen;
    private static readonly long UnsetLength = -99L;

    public LengthLimitedStream(Stream inputStream)
        : this(true, UnsetLength, inputStream)
    {
    }

    /// <param name="inputStream">input stream</param>
    /// <param name="leaveOpen">If the wrapped stream stays open when this stream closes</param>
    public LengthLimitedStream(Stream inputStream, bool leaveOpen)
        : this(leaveOpen, UnsetLength, inputStream)
    {
    }

    public LengthLimitedStream(Stream inputStream, long lengthOverride)
        : this(true, lengthOverride, inputStream)
    {
        // Runs after the chained constructor has already stored the value, so an exception here
        // still leaves nothing in use.
        if (lengthOverride < 0)
        {
            throw new ArgumentException(StringTable.DecodeString(2109575233));
        }
    }

    public LengthLimitedStream(Stream inputStream, long lengthOverride, bool leaveOpen)
        : this(leaveOpen, lengthOverride, inputStream)
    {
        if (lengthOverride < 0)
        {
            throw new ArgumentException(StringTable.DecodeString(2109575233));
        }
    }

    private LengthLimitedStream(bool leaveOpen, long lengthOverride, Stream inputStream)
    {
        stream = inputStream;
        counter = new ByteCounter();
        this.lengthOverride = lengthOverride;
        this.leaveOpen = leaveOpen;
    }

    /// <summary>
    /// Gets a value indicating whether stream can be read.
    /// </summary>
    /// 
    /// <value>
    /// Value is <b>true</b> if stream can be read; otherwise, <b>false</b>.
    /// </value>
    public override bool CanRead => stream.CanRead;

    /// <summary>
    /// Gets a value indicating whether the stream supports seeking and access to
    /// its length.
    /// </summary>
    /// 
    /// <value>
    /// Value is <b>true</b> if seeking is supported; otherwise, <b>false</b>.
    /// </value>
    public override bool CanSeek => false;

    /// <summary>
    /// Gets a value indicating whether the stream can be written.
    /// </summary>
    /// 
    /// <value>
    /// Value is <b>true</b> if stream can be written; otherwise, <b>false</b>.
    /// </value>
    public override bool CanWrite => stream.CanWrite;
    public int GetTrackedBytes()
    {
        // Counts come from the ByteCounter, which is fed by both Read and Write.
        return counter.GetCount();
    }

    public bool GetLeaveOpen()
    {
        return leaveOpen;
    }

    public void SetLeaveOpen(bool value)
    {
        leaveOpen = value;
    }

    /// <summary>
    /// Gets the length in bytes of the stream.
    /// </summary>
    /// 
    /// <value>
    /// Value is length of stream in bytes.
    /// </value>
    public override long Length
    {
        get
        {
            if (lengthOverride == UnsetLength)
            {
                return stream.Length;
            }

            return lengthOverride;
        }
    }

    /// <summary>Gets the position.</summary>
    /// 
    /// <value>
    /// Value is Position of stream.
    /// </value>
    /// <exception cref="System.NotSupportedException">Setting the position is not supported.</exception>
    public override long Position
    {
        get
        {
            // Position is the running total of bytes read and written rather than the wrapped
            // stream's position, so a stream that already started at an offset still reports 0
            // here.
            return counter.GetTotal();
        }

        set
        {
            throw new NotSupportedException();
        }
    }
    public long GetTrackedPosition()
    {
        return counter.GetTotal();
    }

    /// <summary>
    /// Close the Stream.
    /// <para>If this stream was initialized with leaveOpen = true,
    /// the underlying stream does not get closed.
    /// </para>
    /// </summary>
    public override void Close()
    {
        base.Close();
        // Ownership of the wrapped stream stays with the caller unless leaveOpen is false.
        if (!leaveOpen)
        {
            stream.Close();
        }
    }

    /// <summary>
    /// Clears all buffers for this stream and causes any buffered data to be written to the underlying device.
    /// </summary>
    public override void Flush()
    {
        stream.Flush();
    }

    /// <summary>
    /// Reads a sequence of bytes from the current stream and advances the position within the
    /// stream by the number of bytes read.
    /// </summary>
    /// <param name="buffer">The buffer.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="count">The count.</param>
    /// <returns>
    /// The number of bytes read.
    /// </returns>
    public override int Read(byte[] buffer, int offset, int count)
    {
        var lengthToRead = count;

        if (lengthOverride != UnsetLength)
        {
            // Once the tracked total reaches the limit, reads report end of stream even if the
            // wrapped stream has more data.
            if (counter.GetTotal() >= lengthOverride)
            {
                return 0;
            }

            var left = lengthOverride - counter.GetTotal();
            if (left < count)
            {
                // The cast is bounded because left is smaller than count, which is an int.
                lengthToRead = (int)left;
            }
        }

        int bytesRead = stream.Read(buffer, offset, lengthToRead);
        if (bytesRead > 0)
        {
            counter.Add(buffer, offset, bytesRead);
        }

        return bytesRead;
    }

    /// <summary>
    /// Sets the position within the current stream.
    /// </summary>
    /// <param name="offset">The offset.</param>
    /// <param name="origin">The origin.</param>
    /// <exception cref="System.NotSupportedException">Seeking is not supported.</exception>
    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Sets the length.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <exception cref="System.NotSupportedException">Setting the length is not supported.</exception>
    public override void SetLength(long value)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Writes a sequence of bytes to the current stream and advances the current
    /// position within this stream by the number of bytes written.
    /// </summary>
    /// <param name="buffer">The buffer.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="count">The count.</param>
    public override void Write(byte[] buffer, int offset, int count)
    {
        // Bytes are counted before the wrapped write, so a failing write still adds them to the
        // total.
        if (count > 0)
        {
            counter.Add(buffer, offset, count);
        }

        stream.Write(buffer, offset, count);
    }
}
