/*
 * Reads a JPEG byte stream through an in-memory window of up to 4096 bytes over a DataSource.
 * streamPos holds the source offset where the window starts, so the logical offset is streamPos
 * plus the window position. ReadBuffered and the TryRead helpers consume the window and call
 * FillBuffer when it runs out. FillBuffer slides the window forward by its current length and
 * reads the next chunk. NextMarker scans for 0xFF-prefixed marker codes, and SkipSegment reads a
 * segment's big-endian length and jumps over it. A nonzero pending byte is returned by the next
 * NextMarker call in place of reading.
 */
using System;
using System.IO;
using p = System.Byte;
using px = System.Int32;

internal class JpegSegmentReader : IValueSource
{
    #region Data Fields

    protected readonly MemoryStream bufferStream;
    public readonly DataSource Source;
    private int streamPos;

    private readonly MarkerType[] standardMarkers = Enum.GetValues(typeof(MarkerType)) as MarkerType[];
    /// <summary>
    /// Two-byte scratch space reused by TryReadUInt16 and TryReadByte.
    /// </summary>
    private readonly byte[] buffer = new byte[2];
    private int _lastPos;

    #endregion

    #region Constructors

    public JpegSegmentReader(DataSource imageInputStream)
    {
        bufferStream = new MemoryStream(4096);

        Source = imageInputStream;
        // The window starts empty, so the first FillBuffer reads from this starting offset.
        streamPos = (int)imageInputStream.oziFd();
    }

    #endregion

    public object Produce()
    {
        return Source.Produce();
    }

    #region I/O

    public int GetOffset()
    {
        // For example, streamPos 8192 with the window at position 100 gives 8292.
        return (int)(streamPos + bufferStream.Position);
    }

    public void SetOffset(int pos)
    {
        streamPos = pos;
        // Emptying the window matters: FillBuffer advances streamPos by the window length, which
        // is now zero, so the next read starts exactly at pos.
        bufferStream.SetLength(0);
    }

    public int GetPendingByte()
    {
        return _lastPos;
    }

    public void SetPendingByte(int to)
    {
        _lastPos = to;
    }

    #endregion

    #region Specific Image Data Reader Implementations
    #region JPG

    public static bool IsRestartMarker(int marker)
    {
        // True for RST0 to RST7 (0xD0 to 0xD7).
        return marker >= 0xD0 && !(marker > 0xD7);
    }

    #endregion
    #endregion

    #region Generic Image Data Reader Implementations

    public void ResetMarker()
    {
        SkipSegment(MarkerType.Fill);
    }

    public bool SkipSegment(MarkerType markerType)
    {
        // These markers stand alone and carry no length field, so there is nothing to skip.
        if (markerType == MarkerType.Soi || markerType == MarkerType.NotAMarker || markerType == MarkerType.Eoi
            || IsRestartMarker((p)markerType))
        {
            return false;
        }

        px length;
        if (TryReadUInt16(out length))
        {
            // The length counts its own two bytes; 0x0010 skips 14 more. A length below 2 makes
            // SkipBytes throw.
            SkipBytes(length - 2);
            return true;
        }

        return false;
    }

    public void SkipBytes(px skipBytes)
    {
        if (skipBytes < 0)
        {
            throw new ArgumentException(skipBytes.ToString(), "Cannot skip negative amount of bytes");
        }

        // Skips within the window first and moves the offset for the rest. For example, at
        // position 4000 of a 4096-byte window, skipping 300 consumes 96 bytes here, then moves 204
        // bytes past the window's end.
        var bytesLeftInBuffer = bufferStream.Length - bufferStream.Position;
        var bytesPossibleToSkip = Math.Min(skipBytes, bytesLeftInBuffer);
        bufferStream.Position += bytesPossibleToSkip;
        if (bytesPossibleToSkip < skipBytes)
        {
            SetOffset(GetOffset() + (skipBytes - (int)bytesPossibleToSkip));
        }
    }

    public bool HasMoreData()
    {
        return bufferStream.Length - bufferStream.Position > 0 || FillBuffer();
    }

    protected virtual bool FillBuffer()
    {
        var iis = Source;
        var rb = bufferStream;

        // The seek and read run under a lock on the object Source.Produce returns, so they are not
        // interleaved with other code that locks the same object.
        lock (iis.Produce())
        {
            streamPos += (int)rb.Length;
            rb.SetLength(4096);
            iis.oziFd(streamPos);
            // n can be under 4096 near the end; the window is trimmed to n, and zero means no more
            // data.
            var n = iis.oziFd(rb.GetBuffer(), 0, 4096);
            rb.SetLength(n);
            rb.Position = 0;
        }

        return rb.Length != 0;
    }

    public bool TryReadUInt16(out px length)
    {
        var bytesRead = ReadBuffered(buffer, 0, 2);
        // Big-endian: bytes 0x01 0x2C give 300. On a short read the length is -1 and any byte
        // already consumed is not restored.
        length = bytesRead == 2 ? (buffer[0] << 8) | buffer[1] : -1;
        return bytesRead == 2;
    }

    public bool TryReadByte(out px b)
    {
        var bytesRead = ReadBuffered(buffer, 0, 1);
        b = bytesRead != 1 ? -1 : buffer[0];
        return bytesRead == 1;
    }

    public px ReadBuffered(byte[] buf, px offset, px length)
    {
        var restLen = length;
        while (restLen > 0)
        {
            var readLen = bufferStream.Read(buf, offset, restLen);
            if (readLen == 0)
            {
                // When the window is empty, readLen is 0, so after a successful refill the loop
                // retries with offset and restLen unchanged.
                if (!FillBuffer())
                {
                    break;
                }
            }

            offset += readLen;
            restLen -= readLen;
        }

        // Returns the number of bytes actually copied, which is fewer than length when data ends.
        return length - restLen;
    }

    public MarkerType NextMarker(bool skipStuffedBytes)
    {
        // Zero means no pending byte, so a marker value of 0 cannot be pushed back.
        if (GetPendingByte() != 0)
        {
            p toRet = (p)GetPendingByte();
            SetPendingByte(0);
            return (MarkerType)toRet;
        }

        px current;
        do
        {
            if (!TryReadByte(out current))
            {
                // Running out of data is reported as Eoi.
                return MarkerType.Eoi;
            }

            if (current == 0xFF)
            {
                // Consumes any run of 0xFF fill bytes before the marker code.
                while (current == 0xFF)
                {
                    if (!TryReadByte(out current))
                    {
                        return MarkerType.Eoi;
                    }
                }

                // 0xFF 0x00 is a stuffed data byte, not a marker. When skipStuffedBytes is false,
                // the 0 is returned as the marker. Bytes that are not 0xFF are passed over by the
                // outer loop.
                if (skipStuffedBytes && current == 0)
                {
                    continue;
                }

                break;
            }
        } while (true);

        return (MarkerType)(p)current;
    }

    #endregion

    public void RewindOffset()
    {
        // Empties the window and moves back to offset 0.
        SetOffset(0);
    }
}
