using ZenviNor;
using ZenviNor.FileFormats.Jpeg;
using System;

/// <summary>
/// Marker Reader
/// </summary>
internal class JpegSegmentReader : ISyncLocked
{
    #region Members

    /// <summary>
    /// Buffer
    /// </summary>
    protected byte[] buffer;

    /// <summary>
    /// Position
    /// </summary>
    protected int offset;

    /// <summary>
    /// Length
    /// </summary>
    protected int remaining;

    /// <summary>
    /// Base Stream
    /// </summary>
    public readonly StreamContainer Source;

    private bool endReached;

    private int pendingMarker;
    /// <summary>
    /// streamPosition is the stream offset of the current buffer's start, and bytesRead is that
    /// buffer's size. GetStreamPosition adds offset to the buffer start.
    /// </summary>
    private int streamPosition, bytesRead;//variables used for stream position
    private readonly object syncRoot = new object();

    #endregion

    #region ctor

    /// <summary>
    /// Initializes a new instance of the <see cref = "JpegSegmentReader" /> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    public JpegSegmentReader(StreamContainer stream)
    {
        // The reader starts at the stream's current position rather than at zero.
        lock (stream.SyncRoot)
        {
            this.Source = stream;
            this.streamPosition = (int)stream.Position;
            this.bytesRead = 0;
        }
        this.buffer = new byte[4096];
    }

    /// <summary>
    /// Gets an object that can be used to synchronize access to the <see cref="JpegSegmentReader"/>.
    /// </summary>
    public object SyncRoot => this.Source == null
                                  ? this.syncRoot
                                  : this.Source.SyncRoot;
    #endregion


    /// <summary>
    /// Gets the position.
    /// </summary>
    /// <returns></returns>
    public int GetStreamPosition()
    {
        return this.streamPosition + this.offset;
    }

    /// <summary>
    /// Gets a value indicating whether the end is reached.
    /// </summary>
    /// <value>
    /// <c>true</c> if the end is reached; otherwise, <c>false</c>.
    /// </value>
    public bool IsEndReached()
    {
        return this.endReached;
    }

    /// <summary>
    /// Sets a value indicating whether the end is reached.
    /// </summary>
    public void SetEndReached(bool value)
    {
        this.endReached = value;
    }

    /// <summary>
    /// Gets the pending marker.
    /// </summary>
    /// <returns></returns>
    public int GetPendingMarker()
    {
        return this.pendingMarker;
    }

    /// <summary>
    /// Sets the pending marker.
    /// </summary>
    /// <returns></returns>
    public void SetPendingMarker(int value)
    {
        this.pendingMarker = value;
    }

    /// <summary>
    /// Skips the specified count of bytes.
    /// </summary>
    /// <param name="count"></param>
    public void Skip(int count)
    {
        if (count > 0)
        {
            // The jump may cross several buffers; at end of data the rest of the skip is dropped
            // and the position stays at end.
            while (count > this.remaining)// position out of buffer range
            {
                count -= this.remaining;
                if (!this.FillBuffer())//load next buffer data
                    return;
            }
        }
        this.offset += count;
        this.remaining -= count;
    }

    /// <summary>
    /// Determines whether this instance has more data.
    /// </summary>
    /// <returns></returns>
    public bool EnsureBuffered()
    {
        return this.remaining != 0 || this.FillBuffer();
    }

    /// <summary>
    /// Reads next buffer.
    /// </summary>
    /// <returns></returns>
    public virtual bool FillBuffer()
    {
        lock (this.Source.SyncRoot)
        {
            // Moves to just past the previous buffer. Source.Position is set again because other
            // users of the shared stream may have moved it.
            this.streamPosition += this.bytesRead;
            this.Source.Position = this.streamPosition;
            this.bytesRead = this.Source.Read(this.buffer, 0, 4096);
        }
        // At end of stream the buffer start already sits at the end, so the offset is cleared and
        // the reported position stays at the end.
        if (this.bytesRead <= 0)
        {
            this.remaining = 0;
            this.offset = 0;
            return false;
        }
        this.remaining = this.bytesRead;
        this.offset = 0;
        return true;
    }

    /// <summary>
    /// Reads the two-bytes value.
    /// </summary>
    /// <param name="output"></param>
    /// <returns></returns>
    public bool ReadWord(out int output)
    {
        if (!this.EnsureBuffered())
        {
            output = 0;
            return false;
        }
        this.remaining--;
        output = this.buffer[this.offset++] << 8;
        // If the second byte is missing, false is returned with only the high byte in output.
        if (!this.EnsureBuffered())
            return false;
        this.remaining--;
        output += this.buffer[this.offset++];
        return true;
    }

    /// <summary>
    /// Reads the byte value.
    /// </summary>
    /// <param name="output"></param>
    /// <returns></returns>
    public bool ReadByte(out int output)
    {
        if (!this.EnsureBuffered())
        {
            output = 0;
            return false;
        }
        this.remaining--;
        output = this.buffer[this.offset++];
        return true;
    }

    /// <summary>
    /// Reads the specified number of bytes into an array and advances the position within the
    /// stream by the number of bytes read.
    /// </summary>
    /// <param name="buffer">Storage.</param>
    /// <param name="offset">Offset in the array.</param>
    /// <param name="count">count.</param>
    /// <returns>the total number of bytes read into the buffer</returns>
    public int Read(byte[] buffer, int offset, int count)
    {
        // Returns 0 only when no data at all is left; a short count means the stream ended
        // partway.
        if (this.remaining == 0)
            if (!this.FillBuffer())
                return 0;

        int num = count;
        while (num > this.remaining)
        {
            // Each full buffer is drained before the next one is loaded.
            Array.Copy(this.buffer, this.offset, buffer, offset, this.remaining);
            offset += this.remaining;
            num -= this.remaining;
            if (!this.FillBuffer())
                return count - num;
        }
        Array.Copy(this.buffer, this.offset, buffer, offset, num);
        this.offset += num;
        this.remaining -= num;
        return count;
    }

    /// <summary>
    /// Reads the marker value.
    /// </summary>
    /// <returns></returns>
    public JpegMarker ReadMarker()
    {
        // A pushed-back marker is returned first and then cleared; 0 means none is pending.
        if (pendingMarker != 0) // for current marker segment
        {
            var output = (byte)this.pendingMarker;
            this.pendingMarker = 0;
            return (JpegMarker)output;
        }
        // Running out of data before any byte counts as end of image.
        if (!this.EnsureBuffered()) // no more data 
            return JpegMarker.Eoi;
        int rawMarkerValue;
        if (!ReadByte(out rawMarkerValue))
            return JpegMarker.NotAMarker;
        // Bytes before an 0xFF are skipped; only the byte after an 0xFF can be a marker code.
        while (rawMarkerValue != 0xff)
        {
            if (!ReadByte(out rawMarkerValue))
                return JpegMarker.NotAMarker;
        }
        // Runs of 0xFF are fill bytes, so the marker code is the first byte after them that is not
        // 0xFF.
        do
        {
            if (!ReadByte(out rawMarkerValue))
                return JpegMarker.NotAMarker;
        } while (rawMarkerValue == 0xff);
        // Codes that are not defined in JpegMarker become NotAMarker.
        return Enum.IsDefined(typeof(JpegMarker), (byte)rawMarkerValue) ? (JpegMarker)(byte)rawMarkerValue : JpegMarker.NotAMarker;
    }

    /// <summary>
    /// Moves to the beginning.
    /// </summary>
    public void Reset()
    {
        lock (this.Source.SyncRoot)
        {
            // Rewinds the stream to zero, not to the position given at construction.
            this.Source.SeekBegin();
            this.streamPosition = 0;
            this.bytesRead = 0;
        }
        this.remaining = 0;
        this.offset = 0;
    }
}
