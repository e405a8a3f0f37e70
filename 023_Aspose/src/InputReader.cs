/*
 * Reads a ByteBuffer through a 4096-byte MemoryStream window and pulls JPEG markers and segment
 * lengths from it. offset is the source position of the window's first byte, so Offset() gives the
 * absolute read position. FillBuffer moves the window forward under a lock on the source's sync
 * object. ResetOffset, and SkipBytes past the end of the window, drop the window so the next read
 * refills it from the new offset.
 */
using System;
using System.IO;

internal class InputReader : IBinaryWriter
{
    protected readonly MemoryStream Buffer;
    public readonly ByteBuffer Source;
    private int offset;
    private readonly JpegMarker[] tags;
    private readonly byte[] buff;
    private int pushback;

    public InputReader(ByteBuffer input)
    {
        Buffer = new MemoryStream(4096);
        this.tags = Enum.GetValues(typeof(JpegMarker)) as JpegMarker[];
        this.buff = new byte[2];
        this.Source = input;
        offset = (int)input.sziFd();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public object SyncRoot() => Source.XziFOpA56jOExLI92y0cACAWmu0T5M4();

    public int Offset() => (int)(offset + Buffer.Position);

    public void ResetOffset(int value)
    {
        offset = value;
        // Clearing the buffer makes the next FillBuffer add nothing to offset, so it reads from
        // exactly value.
        Buffer.SetLength(0);
    }

    public int GetPushback() => this.pushback;

    public void SetPushback(int value) => this.pushback = value;

    /// <summary>
    /// Values 208 to 215 are the JPEG restart markers RST0 to RST7, which carry no length field.
    /// </summary>
    public static bool IsRestartMarker(int b) => ((b >= 208) && (b <= 215));

    public void SkipFill() => SkipSegment((JpegMarker)(byte)0xFF);

    public bool SkipSegment(JpegMarker marker)
    {
        // Markers that have no length field return false without consuming any bytes.
        if (marker == JpegMarker.Soi || marker == JpegMarker.NotAMarker
                             || marker == JpegMarker.Eoi
                             || IsRestartMarker((byte)marker))
        {
            return false;
        }

        if (TryReadLength(out int length))
        {
            // The big-endian length counts its own two bytes, so a length of 16 skips 14 more.
            SkipBytes(length - 2);
            return true;
        }

        return false;
    }

    public void SkipBytes(int n)
    {
        if (n < 0)
        {
            throw new ArgumentException(n.ToString(), ResourceCache.Lookup(596829277));
        }

        long avail = Buffer.Length - Buffer.Position;
        long toSkip = Math.Min(n, avail);
        Buffer.Position += toSkip;
        if (toSkip < n)
        {
            // With the window at 1000, Position 4000 of 4096 and n 200, 96 bytes are skipped in
            // the buffer and the offset is then reset to 5096 + 104 = 5200.
            ResetOffset(Offset() + (int)(n - toSkip));
        }
    }

    public bool HasMoreData()
    {
        return (Buffer.Length - Buffer.Position > 0) || FillBuffer();
    }
        
    protected virtual bool FillBuffer()
    {
        var stream = Source;
        var memStream = Buffer;
        lock (stream.XziFOpA56jOExLI92y0cACAWmu0T5M4())
        {
            // offset first moves past the bytes already in the window, which is why ResetOffset
            // must clear Buffer.
            offset += (int)memStream.Length;
            memStream.SetLength(4096);
            stream.sziFd(offset);
            int read = stream.sziFd(memStream.GetBuffer(), 0, 4096);
            memStream.SetLength(read);
            memStream.Position = 0;
        }

        return memStream.Length != 0;
    }

    public bool TryReadLength(out int length)
    {
        int read = ReadBytes(buff, 0, 2);
        // The bytes 0x00 0x10 give 16; a short read gives -1 and returns false.
        length = (read == 2) ? (buff[0] << 8) | buff[1] : -1;
        return read == 2;
    }

    public bool TryReadMarkerByte(out int value)
    {
        int read = ReadBytes(buff, 0, 1);
        value = (read != 1 ? -1 : buff[0]);
        return read == 1;
    }

    public int ReadBytes(byte[] buffer, int start, int length)
    {
        var count = length;
        while (count > 0)
        {
            int read = Buffer.Read(buffer, start, count);
            // The loop stops early only when the window is empty and FillBuffer finds no more
            // data, so the result is the count actually read.
            if ((read == 0) && !FillBuffer())
            {
                break;
            }

            start += read;
            count -= read;
        }

        return length - count;
    }

    public JpegMarker ReadMarker(bool unstuffBytes)
    {
        // A non-zero pushback is returned once and then cleared, so marker value 0 can never be
        // pushed back.
        if (GetPushback() != 0)
        {
            byte value = (byte)GetPushback();
            SetPushback(0);
            return (JpegMarker)value;
        }

        int buff;
        while (true)
        {
            if (!TryReadMarkerByte(out buff))
            {
                // The end of the data is reported as Eoi.
                return JpegMarker.Eoi;
            }

            if (buff == 0xFF)
            {
                while (buff == 0xFF)
                {
                    if (!TryReadMarkerByte(out buff))
                    {
                        return JpegMarker.Eoi;
                    }
                }

                // Runs of 0xFF fill bytes are skipped; with unstuffBytes set, 0xFF followed by
                // 0x00 is stuffed data and the scan goes on.
                if (!unstuffBytes || buff != 0)
                {
                    break;
                }
            }
        }

        return (JpegMarker)(byte)buff;
    }

    public void Reset() => ResetOffset(0);
}
