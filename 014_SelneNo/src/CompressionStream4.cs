/*
 * Wraps an lbv coder created in Deflate mode as a forward-only Stream that compresses or
 * decompresses, depending on the direction given. Reads, writes, flushes and setting changes go to
 * the inner lbv object after a disposed check. The static helpers hand WrapStream or
 * WrapStreamWithLevel to lbv so it can build instances of this class for one-shot text and byte
 * conversion. Seeking and setting the length throw NotSupportedException.
 */
using System;
using System.IO;

internal sealed class CompressionStream4 : Stream, IDisposable
{
    internal lbv innerStream;
    private bool disposed;

    /// <summary>
    /// These overloads fill in CompressionStrength.Default and false for any arguments that are
    /// left out.
    /// </summary>
    public CompressionStream4(Stream stream, CompressionDirection stm_type) : this(stream, stm_type, CompressionStrength.Default, false) { }
    public CompressionStream4(Stream stream, CompressionDirection stm_type, CompressionStrength mode) : this(stream, stm_type, mode, false) { }
    public CompressionStream4(Stream stream, CompressionDirection stm_type, Boolean version) : this(stream, stm_type, CompressionStrength.Default, version) { }

    public CompressionStream4(Stream stream, CompressionDirection stm_type, CompressionStrength mode, Boolean version)
    {
        // The inner coder is created with hnu.Deflate as its format, and the members below
        // delegate to it.
        this.innerStream = new lbv(stream, stm_type, mode, hnu.Deflate, version);
    }

    public iim Mode()
    {
        return this.innerStream.cwim;
    }

    public void Mode(iim value)
    {
        if (this.disposed)
            throw new ObjectDisposedException("EpsBinaryStream");

        // The only check before the change is the disposed check.
        this.innerStream.cwim = value;
    }

    public Int32 BufferSize()
    {
        return this.innerStream.cwis;
    }

    public void BufferSize(Int32 value)
    {
        if (this.disposed)
            throw new ObjectDisposedException("EpsBinaryStream");

        // The buffer size can no longer change once the inner cwir buffer exists, so it has to be
        // set before that.
        if (this.innerStream.cwir != null)
            throw new CodecException4("Cannot change buffer size after buffer has been created");

        // Values below 128 are rejected, so 128 is the smallest size accepted.
        if (value < 128)
            throw new CodecException4(String.Format("Buffer size < 128: {0}", value));

        this.innerStream.cwis = value;
    }

    public fpl Context()
    {
        return this.innerStream.cwiv;
    }

    public void Context(fpl value)
    {
        if (this.disposed)
            throw new ObjectDisposedException("EpsBinaryStream");

        this.innerStream.cwiv = value;
    }

    public Int64 InputPosition()
    {
        return this.innerStream.cwik.qdj();
    }

    public Int64 OutputPosition()
    {
        return this.innerStream.cwik.qdr();
    }

    /// <summary>
    /// Close and Dispose both release through ReleaseResources, which closes the inner coder at
    /// most once.
    /// </summary>
    public override void Close()
    {
        this.ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    protected void ReleaseResources(Boolean disposing)
    {
        // The disposed flag turns any repeated Close or Dispose call into a no-op.
        if (!this.disposed)
        {
            // When disposing is false the inner coder is left open, but this object is still
            // marked as disposed.
            if (disposing && this.innerStream != null)
            {
                this.innerStream.Close();
            }
            this.disposed = true;
        }
    }

    public override bool CanRead
    {
        get
        {
            if (this.disposed)
                throw new ObjectDisposedException("EpsBinaryStream");

            return this.innerStream.cwiu.CanRead;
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
            if (this.disposed)
                throw new ObjectDisposedException("EpsBinaryStream");

            return this.innerStream.cwiu.CanWrite;
        }
    }

    public override void Flush()
    {
        if (this.disposed)
            throw new ObjectDisposedException("EpsBinaryStream");

        this.innerStream.Flush();
    }

    public override long Length
    {
        get
        {
            // Length reports the inner qdh count only when cwil equals lbx.Length and is 0
            // otherwise; unlike Read and Write, it has no disposed check.
            return this.innerStream.cwil == lbv.lbx.Length ? this.innerStream.cwik.qdh() : 0;
        }
    }

    public override long Position
    {
        get
        {
            // Which counter Position reports depends on cwil: qdr for lbx.Position, qdj for
            // lbx.Length, and 0 for anything else.
            if (this.innerStream.cwil == lbv.lbx.Position)
                return this.innerStream.cwik.qdr();
            else if (this.innerStream.cwil == lbv.lbx.Length)
                return this.innerStream.cwik.qdj();

            return 0;
        }
        set
        {
            throw new NotSupportedException();
        }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        if (this.disposed)
            throw new ObjectDisposedException("EpsBinaryStream");

        return this.innerStream.Read(buffer, offset, count);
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
            throw new ObjectDisposedException("EpsBinaryStream");

        this.innerStream.Write(buffer, offset, count);
    }

    public static Byte[] CompressText(String stmname)
    {
        // The compression helpers pass WrapStreamWithLevel so that lbv can supply a strength; the
        // decompression helpers pass WrapStream, which uses the default strength.
        return lbv.cwjk(stmname, new lbv.lbw(CompressionStream4.WrapStreamWithLevel));
    }

    public static Byte[] CompressBytes(Byte[] bytes)
    {
        return lbv.cwjm(bytes, new lbv.lbw(CompressionStream4.WrapStreamWithLevel));
    }

    public static String DecompressText(Byte[] bytes)
    {
        return lbv.cwjl(bytes, new lbv.lby(CompressionStream4.WrapStream));
    }

    public static Byte[] DecompressBytes(Byte[] bytes)
    {
        return lbv.cwjn(bytes, new lbv.lby(CompressionStream4.WrapStream));
    }

    internal static Stream WrapStreamWithLevel(Stream stream, CompressionDirection stm_type, CompressionStrength mode)
    {
        return new CompressionStream4(stream, stm_type, mode);
    }

    internal static Stream WrapStream(Stream stream, CompressionDirection stm_type)
    {
        return new CompressionStream4(stream, stm_type);
    }

    /// <summary>
    /// Does the same as Close.
    /// </summary>
    public void Dispose()
    {
        ReleaseResources(true);
        GC.SuppressFinalize(this);
    }
}
