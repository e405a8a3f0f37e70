/*
 * A Stream wrapper that forwards reads, writes, flushing and settings to a dmn instance built over
 * the given stream with the Rfc1950 option. Every member that uses the encoder checks the disposed
 * flag first, except the getters for mode, block size, byte counts and Position. Seeking, length
 * and setting the position are not supported. The static helpers do one-shot conversions of whole
 * buffers or strings through dmn.
 */
using System;
using System.IO;

internal sealed class CompressedStream : Stream, IDisposable
{
    [ManagedField]
    internal dmn encoder;
    private bool disposed;

    /// <summary>
    /// The shorter constructors fill in fnk.Default for the level and false for leaveOpen, and all
    /// of them chain to the four-argument form.
    /// </summary>
    public CompressedStream(Stream stream, CompressionMode2 mode)
        : this(stream, mode, fnk.Default, false)
    {
    }

    public CompressedStream(Stream stream, CompressionMode2 mode, fnk level)
        : this(stream, mode, level, false)
    {
    }

    public CompressedStream(Stream stream, CompressionMode2 mode, bool leaveOpen)
        : this(stream, mode, fnk.Default, leaveOpen)
    {
    }

    public CompressedStream(Stream stream, CompressionMode2 mode, fnk level, bool leaveOpen)
    {
        this.encoder = new dmn(stream, mode, level, bdk.Rfc1950, leaveOpen);
    }

    public fng GetMode()
    {
        return this.encoder.zxt;
    }

    public void SetMode(fng mode)
    {
        if (this.disposed)
        {
            throw new ObjectDisposedException(StringTable.DecodeString(2109237400));
        }

        this.encoder.zxt = mode;
    }

    public int GetBlockSize()
    {
        return this.encoder.zxz;
    }

    public void SetBlockSize(int size)
    {
        if (this.disposed)
        {
            throw new ObjectDisposedException(StringTable.DecodeString(2109237400));
        }

        // The block size can only be changed while the encoder's zxy is still null, and afterwards
        // this throws. Sizes below 128 are rejected, so 64 throws and 128 is accepted.
        if (this.encoder.zxy != null)
        {
            throw new CodecException(StringTable.DecodeString(2109704661));
        }

        if (size < 128)
        {
            throw new CodecException(string.Format(StringTable.DecodeString(2109704674), size));
        }

        this.encoder.zxz = size;
    }

    public long GetBytesIn()
    {
        return this.encoder.zxr.apdl();
    }

    public long GetBytesOut()
    {
        return this.encoder.zxr.apdo();
    }

    /// <summary>
    /// Close and Dispose both end in ReleaseResources(true). The disposed flag makes any call after
    /// the first do nothing.
    /// </summary>
    public override void Close()
    {
        this.ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    protected void ReleaseResources(bool disposing)
    {
        if (!this.disposed)
        {
            // The encoder is closed only when disposing and not null. The flag is set either way,
            // so every later guarded member throws ObjectDisposedException.
            if (disposing && this.encoder != null)
            {
                this.encoder.Close();
            }

            this.disposed = true;
        }
    }

    public override bool CanRead
    {
        get
        {
            if (this.disposed)
            {
                throw new ObjectDisposedException(StringTable.DecodeString(2109237400));
            }

            // Readability and writability are taken from the encoder's zyb stream.
            return this.encoder.zyb.CanRead;
        }
    }

    public override bool CanSeek
    {
        get
        {
            // This answers false without a disposed check, consistent with Seek, SetLength, Length
            // and the Position setter all throwing NotSupportedException.
            return false;
        }
    }

    public override bool CanWrite
    {
        get
        {
            if (this.disposed)
            {
                throw new ObjectDisposedException(StringTable.DecodeString(2109237400));
            }

            return this.encoder.zyb.CanWrite;
        }
    }

    public override void Flush()
    {
        if (this.disposed)
        {
            throw new ObjectDisposedException(StringTable.DecodeString(2109237400));
        }

        this.encoder.Flush();
    }

    public override long Length
    {
        get { throw new NotSupportedException(); }
    }

    public override long Position
    {
        get
        {
            // The reported position depends on the encoder's zxs state. State zxv returns the apdo
            // counter, the same one GetBytesOut reads. State zxu returns the apdl counter, the one
            // GetBytesIn reads. Any other state returns 0.
            if (this.encoder.zxs == dmn.dmo.zxv)
            {
                return this.encoder.zxr.apdo();
            }

            if (this.encoder.zxs == dmn.dmo.zxu)
            {
                return this.encoder.zxr.apdl();
            }

            return 0;
        }

        set { throw new NotSupportedException(); }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        if (this.disposed)
        {
            throw new ObjectDisposedException(StringTable.DecodeString(2109237400));
        }

        return this.encoder.Read(buffer, offset, count);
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
        if (this.disposed)
        {
            throw new ObjectDisposedException(StringTable.DecodeString(2109237400));
        }

        this.encoder.Write(buffer, offset, count);
    }

    public void WriteRecord(eix record, int offset, int count)
    {
        if (this.disposed)
        {
            throw new ObjectDisposedException(StringTable.DecodeString(2109237400));
        }

        // WriteRecord hands an eix record, rather than a byte array, to the encoder's zyk.
        this.encoder.zyk(record, offset, count);
    }

    public static byte[] EncodeText(string text)
    {
        // The one-shot helpers pass typeof(CompressedStream) to dmn. EncodeText and DecodeToText
        // both call zyj, but with a string and a byte array respectively.
        return dmn.zyj(text, typeof(CompressedStream));
    }

    public static byte[] EncodeBytes(byte[] data)
    {
        return dmn.asrj(data, typeof(CompressedStream));
    }

    public static string DecodeToText(byte[] data)
    {
        return dmn.zyj(data, typeof(CompressedStream));
    }

    public static byte[] DecodeBytes(byte[] data)
    {
        return dmn.zyl(data, typeof(CompressedStream));
    }

    public new void Dispose()
    {
        this.ReleaseResources(true);
        GC.SuppressFinalize(this);
    }
}
