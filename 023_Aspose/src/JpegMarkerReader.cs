/*
 * Reads JPEG bytes from a ByteSource through a MemoryStream window of up to 4096 bytes. The
 * absolute position is always baseOffset plus the window position. FillBuffer moves baseOffset
 * past the current window and refills from there. Skips that reach beyond the window move
 * baseOffset forward and empty the window, so the next fill starts at the new offset. Marker
 * reading scans for 0xFF, collapses fill bytes and can skip stuffed 0xFF 0x00 pairs. A pushed-back
 * pending byte is returned before anything else.
 */
using System;
using System.IO;
using System.Text;

internal class JpegMarkerReader : ReaderBase3
{
    protected readonly MemoryStream buffer;
    public readonly ByteSource source;

    private int baseOffset;
    private readonly MarkerCode[] markerCodes;
    private readonly byte[] scratch;
    private int pendingByte;

    public JpegMarkerReader(ByteSource byteSource)
    {
        buffer = new MemoryStream(4096);
        markerCodes = Enum.GetValues(typeof(MarkerCode)) as MarkerCode[];
        scratch = new byte[2];
        source = byteSource;
        baseOffset = (int)byteSource.KziFd();
    }

    public object Source
    {
        get { return source.Source; }
    }

    /// <summary>
    /// For example, baseOffset 8192 with window position 10 gives 8202.
    /// </summary>
    public int GetPosition()
    {
        return (int)(baseOffset + buffer.Position);
    }

    /// <summary>
    /// Emptying the window makes the next read call FillBuffer. Because FillBuffer adds the window
    /// length, now 0, to baseOffset, the refill starts exactly at offset.
    /// </summary>
    public void SetBaseOffset(int offset)
    {
        baseOffset = offset;
        buffer.SetLength(0L);
    }

    public int GetPendingByte()
    {
        return pendingByte;
    }

    public void SetPendingByte(int value)
    {
        pendingByte = value;
    }

    /// <summary>
    /// RST0 to RST7 occupy codes 208 to 215 (0xD0 to 0xD7).
    /// </summary>
    public static bool IsRstMarker(int marker)
    {
        return (marker >= 208) && !(marker > 215);
    }

    public void SetPendingFill()
    {
        this.SkipSegment((MarkerCode)0xFF);
    }

    /// <summary>
    /// SOI, EOI and RST markers carry no length, so the method returns false without reading.
    /// Otherwise the two-byte length counts itself, hence length - 2: a length of 16 skips 14
    /// bytes. A length below 2 makes SkipBytes throw.
    /// </summary>
    public bool SkipSegment(MarkerCode marker)
    {
        if ((marker == MarkerCode.Soi) || (marker == MarkerCode.NotAMarker) || (marker == MarkerCode.Eoi) || IsRstMarker((int)(byte)marker))
        {
            return false;
        }

        int length;
        if (this.ReadMarkerLength(out length))
        {
            this.SkipBytes(length - 2);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Consumes what is left in the window first, then skips any remainder by moving baseOffset
    /// without reading. For example, with 100 bytes left and count 300, the window advances 100 and
    /// the base becomes the current position plus 200.
    /// </summary>
    public void SkipBytes(int count)
    {
        if (count < 0)
        {
            throw new ArgumentException(count.ToString(), ResourceStrings.GetString(-1405870524));
        }

        long available = buffer.Length - buffer.Position;
        long skipped = Math.Min(count, available);
        buffer.Position += skipped;
        if (skipped < count)
        {
            this.SetBaseOffset(this.GetPosition() + (int)(count - skipped));
        }
    }

    public bool HasMoreData()
    {
        return ((buffer.Length - buffer.Position) > 0L) || FillBuffer();
    }

    /// <summary>
    /// The lock on source.Source serialises the positioning and reading with any other code that
    /// locks the same object. The length is set to 4096 so that GetBuffer exposes a full array,
    /// then trimmed to the bytes actually read. Returns false when nothing was read.
    /// </summary>
    protected virtual bool FillBuffer()
    {
        ByteSource src = source;
        MemoryStream stream = buffer;
        lock (src.Source)
        {
            baseOffset += (int)stream.Length;
            stream.SetLength(4096L);
            src.KziFd(baseOffset);
            int read = src.KziFd(stream.GetBuffer(), 0, 4096);
            stream.SetLength(read);
            stream.Position = 0L;
        }

        return stream.Length != 0L;
    }

    public bool ReadMarkerLength(out int length)
    {
        int read = this.ReadBytes(scratch, 0, 2);
        // The length is big-endian, so bytes 0x00 0x10 give 16. On a short read the length is -1
        // and the consumed byte is not put back.
        length = (read == 2) ? (scratch[0] << 8 | scratch[1]) : -1;
        return read == 2;
    }

    public bool ReadMarkerByte(out int value)
    {
        int read = this.ReadBytes(scratch, 0, 1);
        int result;
        if (read != 1)
        {
            result = -1;
        }
        else
        {
            result = scratch[0];
        }

        value = result;
        return read == 1;
    }

    /// <summary>
    /// Loops across refills until count bytes are copied or no data remains. Returns the number
    /// actually copied, which can be less than count.
    /// </summary>
    public int ReadBytes(byte[] target, int offset, int count)
    {
        int remaining = count;
        while (remaining > 0)
        {
            int read = buffer.Read(target, offset, remaining);
            if ((read == 0) && !FillBuffer())
            {
                break;
            }

            offset += read;
            remaining -= read;
        }

        return count - remaining;
    }

    /// <summary>
    /// A pending byte is returned first and cleared. Zero means no pending byte, so a pending 0
    /// cannot be held.
    /// </summary>
    public MarkerCode ReadMarker(bool skipStuffedBytes)
    {
        if (this.GetPendingByte() != 0)
        {
            byte pending = (byte)this.GetPendingByte();
            this.SetPendingByte(0);
            return (MarkerCode)pending;
        }

        int value;
        // Bytes other than 0xFF are discarded while searching. A run of 0xFF is treated as fill,
        // and the first other byte is the marker code. With skipStuffedBytes, 0xFF 0x00 resumes
        // the search. Running out of data at any point yields Eoi.
        while (true)
        {
            if (!this.ReadMarkerByte(out value))
            {
                return MarkerCode.Eoi;
            }

            if (value == 0xFF)
            {
                while (value == 0xFF)
                {
                    if (!this.ReadMarkerByte(out value))
                    {
                        return MarkerCode.Eoi;
                    }
                }

                if (!skipStuffedBytes || (value != 0x00))
                {
                    break;
                }
            }
        }

        return (MarkerCode)(byte)value;
    }

    /// <summary>
    /// Sets the offset to 0 and empties the window, so the next fill passes 0 to KziFd.
    /// </summary>
    public void Reset()
    {
        this.SetBaseOffset(0);
    }
}
