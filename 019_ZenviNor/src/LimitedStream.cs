/*
 * Wraps another stream and passes every byte read or written through the crc helper, which also
 * keeps the running byte count. It can cap how many bytes Read returns, and when it does, Length
 * reports that cap. Seeking, setting Position and SetLength are unsupported, and Position reports
 * the helper's running count.
 */
using System;
using System.IO;

internal sealed class LimitedStream : Stream
{
    private readonly Crc32Calculator crc;
    private readonly Stream baseStream;
    private bool leaveOpen;
    /// <summary>
    /// -99 is the sentinel compared against Unlimited; any other value is a byte cap on reads.
    /// </summary>
    private readonly long maxLength = -99L;
    private LimitedStream(bool leaveOpen, long maxLength, Stream baseStream)
    {
        this.baseStream = baseStream;
        crc = new Crc32Calculator();
        this.maxLength = maxLength;
        this.leaveOpen = leaveOpen;
    }

    private static readonly long Unlimited = -99L;
    public override bool CanRead
    {
        get
        {
            return baseStream.CanRead;
        }
    }

    public override bool CanSeek
    {
        get
        {
            return false;
        }
    }

    public override bool CanWrite
    {
        get
        {
            return baseStream.CanWrite;
        }
    }

    public int GetRecordedCount()
    {
        return crc.GetValue();
    }

    public bool GetLeaveOpen()
    {
        return leaveOpen;
    }

    public void SetLeaveOpen(bool value)
    {
        leaveOpen = value;
    }

    public override long Length
    {
        get
        {
            if (maxLength != Unlimited)
            {
                return maxLength;
            }
            return baseStream.Length;
        }
    }

    public override long Position
    {
        get
        {
            return crc.GetTotalLength();
        }
        set
        {
            throw new NotSupportedException();
        }
    }

    public long GetRecordedPosition()
    {
        return crc.GetTotalLength();
    }

    /// <summary>
    /// The wrapped stream is closed after the base close unless leaveOpen is set, so callers can
    /// keep using it afterwards.
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (!leaveOpen)
        {
            baseStream.Close();
        }
    }

    public override void Flush()
    {
        baseStream.Flush();
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        int num = count;
        // Clamps the request to the bytes left under the cap: with a cap of 100, 90 already
        // counted and count 32, only 10 are requested, and once 100 are counted Read returns 0.
        if (maxLength != Unlimited)
        {
            if (crc.GetTotalLength() >= maxLength)
            {
                return 0;
            }
            long num2 = maxLength - crc.GetTotalLength();
            if (num2 < count)
            {
                num = (int)num2;
            }
        }
        int num3 = baseStream.Read(buffer, offset, num);
        // Only bytes actually returned are fed to the helper, so the count matches what the caller
        // received.
        if (num3 > 0)
        {
            crc.UpdateBytes(buffer, offset, num3);
        }
        return num3;
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotSupportedException();
    }

    public override void SetLength(long value)
    {
        throw new NotSupportedException();
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // Writes are counted too, but maxLength never limits them.
        if (count > 0)
        {
            crc.UpdateBytes(buffer, offset, count);
        }
        baseStream.Write(buffer, offset, count);
    }
}
