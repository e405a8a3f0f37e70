/*
 * Reads a JPEG byte stream through a 4096-byte MemoryStream window. bufferOffset holds the
 * absolute stream position of the window's first byte. All reads go through ReadBytes, which
 * refills the window from the shared StreamContainer whenever it runs empty. Marker helpers build
 * on this: ReadMarker finds the next marker and SkipSegment skips a segment using its length
 * field. FoundMarker lets a caller store one marker for the next ReadMarker call to return.
 */
using System;
using System.IO;
using SelneNo;

internal class JpegStreamReader : ISynchronized
{
    protected readonly MemoryStream buffer;
    public readonly StreamContainer dataStream;
    private int bufferOffset;
    private readonly JpegMarker[] markers;
    private readonly byte[] readBuffer;
    private int foundMarker;

    public object SyncRoot => dataStream.SyncRoot;

    /// <summary>
    /// The getter gives the absolute position. The setter moves there by emptying the window, so
    /// the next FillBuffer reads from the new offset.
    /// </summary>
    public int StreamPosition
    {
        get => (int)(bufferOffset + buffer.Position);
        set
        {
            bufferOffset = value;
            buffer.SetLength(0);
        }
    }

    public int FoundMarker
    {
        get => foundMarker;
        set => foundMarker = value;
    }

    public static bool IsRstMarker(int marker)
    {
        // 208 to 215 are the restart markers RST0 to RST7.
        return marker >= 208 && marker <= 215;
    }

    public void SkipSegment()
    {
        SkipSegment(JpegMarker.Invalid);
    }

    public bool SkipSegment(JpegMarker marker)
    {
        // SOI, EOI and restart markers carry no length field, so they are not skipped and the
        // method returns false.
        if (marker == JpegMarker.Soi || marker == JpegMarker.NotAMarker || marker == JpegMarker.Eoi || IsRstMarker((int) marker))
            return false;

        if (TryReadMarker(out int num))
        {
            // The 16-bit big-endian length counts its own two bytes, so only length − 2 bytes of
            // the segment body remain.
            SkipBytes(num - 2);
            return true;
        }

        return false;
    }

    public void SkipBytes(int length)
    {
        if (length < 0)
            throw new ArgumentException(length.ToString(), StringDecoder.DecodeString(312993647));

        // Bytes still in the window are used up first, and the rest are skipped by moving
        // StreamPosition. For example, with 100 bytes left, skipping 300 moves 100 inside the
        // window and then moves the offset on by 200.
        long num = buffer.Length - buffer.Position;
        long num2 = Math.Min(length, num);
        buffer.Position += num2;

        if (num2 < length)
            StreamPosition += (int)(length - (int)num2);
    }

    public bool HasMoreData()
    {
        if (buffer.Length - buffer.Position <= 0)
            return FillBuffer();

        return true;
    }

    protected virtual bool FillBuffer()
    {
        var stream = dataStream;
        var memoryStream = buffer;

        // The position of the shared stream is set and then read, so the lock keeps another reader
        // on the same container from moving it in between.
        lock (stream.SyncRoot)
        {
            // Adding the old window length moves the offset to just past the bytes already read;
            // after StreamPosition is set the length is 0, so the offset stays where it was put.
            bufferOffset += (int)memoryStream.Length;
            memoryStream.SetLength(0x1000);
            stream.Position = bufferOffset;
            // The stream reads straight into the MemoryStream's own array, and the length is then
            // trimmed to the number of bytes actually read.
            int count = stream.Read(memoryStream.GetBuffer(), 0, 0x1000);
            memoryStream.SetLength(count);
            memoryStream.Position = 0L;
        }

        return memoryStream.Length > 0;
    }

    public bool TryReadMarker(out int value)
    {
        int num = ReadBytes(readBuffer, 0, 2);
        value = num == 2 ? (readBuffer[0] << 8) | readBuffer[1] : -1;
        return num == 2;
    }

    public bool TryReadByte(out int value)
    {
        int num = ReadBytes(readBuffer, 0, 1);
        value = num == 1 ? readBuffer[0] : -1;
        return num == 1;
    }

    public int ReadBytes(byte[] buffer, int offset, int count)
    {
        int remaining = count;
        while (remaining > 0)
        {
            int bytesRead = this.buffer.Read(buffer, offset, remaining);
            // Reading stops early only when a refill returns no data, so a return value below
            // count means the end of the stream.
            if (bytesRead == 0 && !FillBuffer())
            {
                break;
            }
            offset += bytesRead;
            remaining -= bytesRead;
        }

        return count - remaining;
    }

    public JpegMarker ReadMarker(bool scanning)
    {
        // A stored marker takes priority and is returned only once.
        if (FoundMarker != 0)
        {
            byte num = (byte)FoundMarker;
            FoundMarker = 0;
            return (JpegMarker)num;
        }

        int value;
        while (true)
        {
            // Running out of data is reported as EOI, so callers stop as if the image had ended.
            if (!TryReadByte(out value))
                return JpegMarker.Eoi;

            if (value == 255)
            {
                // Repeated 0xFF fill bytes before a marker code are skipped.
                while (value == 255)
                {
                    if (!TryReadByte(out value))
                        return JpegMarker.Eoi;
                }

                // In scan data, 0xFF followed by 0x00 is a stuffed byte and not a marker, so the
                // search goes on.
                if (scanning && value == 0)
                    continue;

                break;
            }
        }

        return (JpegMarker)(byte)value;
    }

    public void Reset()
    {
        StreamPosition = 0;
    }
}
