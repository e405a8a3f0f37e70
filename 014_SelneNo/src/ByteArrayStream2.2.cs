/*
 * Wraps a byte array as a seekable stream whose cursor lives in currentPosition. Reads check
 * CanReadAhead or MapOrdinal before touching the array and then advance the cursor, while PeekByte
 * and TryReadString read without moving it. Subclasses can use the protected constructor and call
 * SetBuffer later, which also rewinds the cursor to zero.
 */
using System;
using System.IO;

#nullable enable

internal class ByteArrayStream2 : ByteStreamBase
{
    /// <summary>
    /// Null until SetBuffer runs, and Length reports 0 in that state.
    /// </summary>
    private byte[]? data;

    private long currentPosition;

    public ByteArrayStream2(byte[] buffer)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException("buffer");
        }

        SetBuffer(buffer);
    }

    protected ByteArrayStream2()
    {
    }

    /// <summary>
    /// The setter stores any value without a check; only Seek rejects positions outside 0 to
    /// Length.
    /// </summary>
    public override long Position
    {
        get
        {
            return currentPosition;
        }
        set
        {
            currentPosition = value;
        }
    }

    public override long Length
    {
        get
        {
            return GetBuffer() == null ? 0 : GetBuffer()!.Length;
        }
    }

    protected byte[]? GetBuffer()
    {
        return data;
    }

    protected void SetBuffer(byte[] buffer)
    {
        data = buffer;
        // Rewinding here means a newly supplied buffer is always read from its first byte.
        Position = 0;
    }

    public override bool CanSeek
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Each byte becomes the char with the same code, so byte 200 gives U+00C8; Position is left
    /// unchanged.
    /// </summary>
    public override bool TryReadString(int length, out string data)
    {
        data = null!;
        bool canRead = CanReadAhead(length);
        if (canRead)
        {
            var chars = new char[length];
            for (int i = 0; i < length; i++)
            {
                chars[i] = (char)GetBuffer()![Position + i];
            }
            data = new string(chars);
        }
        return canRead;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        var readBytes = MapOrdinal(count);
        if (readBytes > 0)
        {
            // Copies as many bytes as MapOrdinal returned, starting at the cursor, then moves the
            // cursor past them.
            Array.Copy(GetBuffer()!, Position, buffer, offset, readBytes);
            Position += readBytes;
        }
        return readBytes;
    }

    public override int ReadByte()
    {
        return CanReadAhead(1) ? GetBuffer()![Position++] : -1;
    }

    public override int PeekByte()
    {
        return CanReadAhead(1) ? GetBuffer()![Position] : -1;
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        var length = Length;
        long position;
        switch (origin)
        {
            case SeekOrigin.Begin:
                position = offset;
                break;
            case SeekOrigin.Current:
                position = Position + offset;
                break;
            case SeekOrigin.End:
                // The offset from End is added, so a negative offset moves backwards: Length
                // 100, offset -10 gives 90.
                position = length + offset;
                break;
            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522693607));
        }

        // A position equal to Length is accepted as the end of data. Begin with offset 5 on a
        // 10-byte buffer lands at 5, while Current with offset 3 from position 8 gives 11 and
        // throws.
        if (position < 0 || position > length)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522693608));
        }

        Position = position;

        return position;
    }
}
