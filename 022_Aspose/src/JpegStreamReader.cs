/*
 * Reads a JPEG byte stream through a 4096-byte buffer over a shared StreamContainer and locates
 * markers. streamPosition is the container offset where the buffer begins and bytesRead is the
 * size of the current buffer. bufferPosition and bufferRemaining form the cursor inside the
 * buffer, and Position() adds bufferPosition to streamPosition. FillBuffer seeks the container to
 * the next window under the container's lock before each read, so other users of the container may
 * move it between fills.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Jpeg.Constants;

internal class JpegStreamReader : ISynchronizable
{
    protected byte[] buffer;
    protected int bufferPosition;
    protected int bufferRemaining;
    public readonly StreamContainer streamContainer;

    private bool hasReachedEnd;
    private int pendingMarker;
    private int streamPosition;
    private int bytesRead;

    private readonly object syncRoot = new object();

    public JpegStreamReader(StreamContainer container)
    {
        // Reading starts at the container's current position; with bytesRead at 0, the first
        // FillBuffer reads from exactly there.
        lock (container.SyncRoot)
        {
            this.streamContainer = container;
            this.streamPosition = (int)container.Position;
            this.bytesRead = 0;
        }

        this.buffer = new byte[4096];
    }

    public object SyncRoot
    {
        get
        {
            return this.streamContainer == null ? this.syncRoot : this.streamContainer.SyncRoot;
        }
    }

    public int Position()
    {
        return this.streamPosition + this.bufferPosition;
    }

    public bool HasReachedEnd()
    {
        return this.hasReachedEnd;
    }

    public void SetHasReachedEnd(bool value)
    {
        this.hasReachedEnd = value;
    }

    public int PendingMarker()
    {
        return this.pendingMarker;
    }

    public void SetPendingMarker(int value)
    {
        this.pendingMarker = value;
    }

    /// <summary>
    /// Advances past count bytes, refilling as needed, and stops quietly if the stream ends. A zero
    /// or negative count goes straight to the cursor, so a negative count moves back only within
    /// the current buffer.
    /// </summary>
    public void Skip(int count)
    {
        if (count > 0)
        {
            while (count > this.bufferRemaining)
            {
                count -= this.bufferRemaining;
                if (!this.FillBuffer())
                    return;
            }
        }

        this.bufferPosition += count;
        this.bufferRemaining -= count;
    }

    public bool EnsureBuffered()
    {
        return this.bufferRemaining != 0 || this.FillBuffer();
    }

    public virtual bool FillBuffer()
    {
        lock (this.streamContainer.SyncRoot)
        {
            // Adding the previous window size gives the offset just after the last buffered byte.
            this.streamPosition += this.bytesRead;
            this.streamContainer.Position = this.streamPosition;
            this.bytesRead = this.streamContainer.Read(this.buffer, 0, 4096);
        }


        if (this.bytesRead <= 0)
        {
            this.bufferRemaining = 0;
            this.bufferPosition = 0;
            return false;
        }

        this.bufferRemaining = this.bytesRead;
        this.bufferPosition = 0;
        return true;
    }

    /// <summary>
    /// Reads big-endian, so bytes 0x12 then 0x34 give 0x1234. If only the first byte is available,
    /// it returns false and value holds that byte shifted left by 8.
    /// </summary>
    public bool ReadUInt16(out int value)
    {
        if (!this.EnsureBuffered())
        {
            value = 0;
            return false;
        }
        this.bufferRemaining--;
        value = this.buffer[this.bufferPosition++] << 8;
        if (!this.EnsureBuffered())
        {
            return false;
        }
        this.bufferRemaining--;
        value += this.buffer[this.bufferPosition++];
        return true;
    }

    public bool ReadByte(out int value)
    {
        if (!this.EnsureBuffered())
        {
            value = 0;
            return false;
        }
        this.bufferRemaining--;
        value = this.buffer[this.bufferPosition++];
        return true;
    }

    /// <summary>
    /// Returns how many bytes were copied. That is fewer than count only when the stream ends, and
    /// 0 when nothing is left.
    /// </summary>
    public int Read(byte[] destination, int offset, int count)
    {
        if (this.bufferRemaining == 0 && !this.FillBuffer())
        {
            return 0;
        }
        var remaining = count;
        while (remaining > this.bufferRemaining)
        {
            Array.Copy(this.buffer, this.bufferPosition, destination, offset, this.bufferRemaining);
            offset += this.bufferRemaining;
            remaining -= this.bufferRemaining;
            if (!this.FillBuffer())
            {
                return count - remaining;
            }
        }
        Array.Copy(this.buffer, this.bufferPosition, destination, offset, remaining);
        this.bufferPosition += remaining;
        this.bufferRemaining -= remaining;
        return count;
    }

    /// <summary>
    /// A marker stored with SetPendingMarker is returned first and cleared. Otherwise it scans to
    /// the next 0xFF, skips any further 0xFF fill bytes, and returns the following byte if it is a
    /// JpegMarkers value, else NotAMarker. With no data left at all it returns Eoi.
    /// </summary>
    public JpegMarkers ReadMarker()
    {
        if (this.pendingMarker != 0)
        {
            JpegMarkers marker = (JpegMarkers)(byte)this.pendingMarker;
            this.pendingMarker = 0;
            return marker;
        }
        if (!this.EnsureBuffered())
        {
            return JpegMarkers.Eoi;
        }
        int value;
        if (!this.ReadByte(out value))
        {
            return JpegMarkers.NotAMarker;
        }
        while (value != 255)
        {
            if (!this.ReadByte(out value))
            {
                return JpegMarkers.NotAMarker;
            }
        }
        do
        {
            if (!this.ReadByte(out value))
            {
                return JpegMarkers.NotAMarker;
            }
        }
        while (value == 255);
        return Enum.IsDefined(typeof(JpegMarkers), (byte)value) ? (JpegMarkers)(byte)value : JpegMarkers.NotAMarker;
    }

    /// <summary>
    /// Seeks the container to its start and empties the buffer, so the next read refills from
    /// offset 0.
    /// </summary>
    public void Rewind()
    {
        lock (this.streamContainer.SyncRoot)
        {
            this.streamContainer.SeekBegin();
            this.streamPosition = 0;
            this.bytesRead = 0;
        }


        this.bufferRemaining = 0;
        this.bufferPosition = 0;
    }
}
