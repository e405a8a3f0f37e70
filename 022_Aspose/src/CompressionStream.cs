using System;
using System.IO;

/// <summary>
/// A stream that compresses or decompresses data through the underlying codec.
/// </summary>
internal sealed class CompressionStream : System.IO.Stream
{
    /// <summary>
    /// Stream wrapper over the bcn codec, created in ZLIB format. All stream work is delegated to
    /// compressor.
    /// </summary>
    internal bcn compressor;
    internal System.IO.Stream baseStream;
    bool isDisposed;

    /// <summary>
    /// Create a stream using the specified CompressionMode.
    /// </summary>
    /// <param name="stream">The stream which will be read or written.</param>
    /// <param name="mode">Indicates whether the stream will compress or decompress.</param>
    public CompressionStream(System.IO.Stream stream, bdo mode)
        : this(stream, mode, SourceStream.Default, false)
    {
    }

    /// <summary>
    /// Create a stream using the specified CompressionMode and
    /// the specified CompressionLevel.
    /// </summary>
    ///
    /// <remarks>
    /// <para>
    /// When mode is <c>CompressionMode.Decompress</c>, the level parameter is ignored.
    /// </para>
    /// </remarks>
    ///
    /// <param name="stream">The stream to be read or written while deflating or inflating.</param>
    /// <param name="mode">Indicates whether the stream will compress or decompress.</param>
    /// <param name="level">A tuning knob to trade speed for effectiveness.</param>
    public CompressionStream(System.IO.Stream stream, bdo mode, SourceStream level)
        : this(stream, mode, level, false)
    {
    }

    /// <summary>
    /// Create a stream using the specified CompressionMode, and explicitly
    /// specify whether the stream should be left open after Deflation or Inflation.
    /// </summary>
    ///
    /// <param name="stream">The stream to be read or written while deflating or inflating.</param>
    /// <param name="mode">Indicates whether the stream will compress or decompress.</param>
    /// <param name="leaveOpen">true if the application would like the stream to remain open after inflation/deflation.</param>
    public CompressionStream(System.IO.Stream stream, bdo mode, bool leaveOpen)
        : this(stream, mode, SourceStream.Default, leaveOpen)
    {
    }

    /// <summary>
    /// Create a stream using the specified CompressionMode and the specified CompressionLevel,
    /// and explicitly specify whether the stream should be left open after Deflation or Inflation.
    /// </summary>
    ///
    /// <remarks>
    /// <para>
    /// When mode is <c>CompressionMode.Decompress</c>, the level parameter is ignored.
    /// </para>
    /// </remarks>
    ///
    /// <param name="stream">The stream to be read or written while deflating or inflating.</param>
    /// <param name="mode">Indicates whether the stream will compress or decompress.</param>
    /// <param name="level">A tuning knob to trade speed for effectiveness.</param>
    /// <param name="leaveOpen">true if the application would like the stream to remain open after inflation/deflation.</param>
    public CompressionStream(System.IO.Stream stream, bdo mode, SourceStream level, bool leaveOpen)
    {
        this.baseStream = stream;
        // baseStream is kept alongside the codec, and the codec receives leaveOpen so it can
        // decide whether to close it.
        this.compressor = new bcn(stream, mode, level, cdk.ZLIB, leaveOpen);
    }

    /// <summary>
    /// This property sets the flush behavior on the stream.
    /// Sorry, though, not sure exactly how to describe all the various settings.
    /// </summary>
    public eme GetOptions()
    {
        return this.compressor.pxr;
    }
    /// <summary>
    /// This property sets the flush behavior on the stream.
    /// Sorry, though, not sure exactly how to describe all the various settings.
    /// </summary>
    public void SetOptions(eme value)
    {
        // Every member that touches the codec checks isDisposed first and throws
        // ObjectDisposedException once Dispose has run.
        if (this.isDisposed)
        {
            throw new System.ObjectDisposedException(StringTable.DecodeString(2109704609));
        }
        this.compressor.pxr = value;
    }

    /// <summary>
    /// The size of the working buffer for the compression codec.
    /// </summary>
    ///
    /// <remarks>
    /// <para>
    /// The working buffer is used for all stream operations.  The minimum
    /// size is 1024 bytes.  You may get better performance with a larger
    /// buffer.  Then again, you might not.  You will have to test it.
    /// </para>
    ///
    /// <para>
    /// Set this before the first call to Read() or Write() on the
    /// stream. If you try to set it afterwards, it will throw.
    /// </para>
    /// </remarks>
    public int GetBufferSize()
    {
        return this.compressor.pxx;
    }
    /// <summary>
    /// The size of the working buffer for the compression codec.
    /// </summary>
    ///
    /// <remarks>
    /// <para>
    /// The working buffer is used for all stream operations.  The minimum
    /// size is 1024 bytes.  You may get better performance with a larger
    /// buffer.  Then again, you might not.  You will have to test it.
    /// </para>
    ///
    /// <para>
    /// Set this before the first call to Read() or Write() on the
    /// stream. If you try to set it afterwards, it will throw.
    /// </para>
    /// </remarks>
    public void SetBufferSize(int value)
    {
        if (this.isDisposed) throw new System.ObjectDisposedException(StringTable.DecodeString(2109704609));
        // The working buffer can be resized only before the codec allocates it in pxw. After that,
        // the call throws.
        if (this.compressor.pxw != null)
            throw new PsdLoadException(StringTable.DecodeString(2109704661));

        // Sizes below 1024 are rejected, and the message reports both the value and the minimum.
        if (value < 1024)
            throw new PsdLoadException(String.Format(StringTable.DecodeString(2109241405), value, 1024));

        this.compressor.pxx = value;
    }

    /// <summary>
    /// The ZLIB strategy to be used during compression.
    /// </summary>
    ///
    public StreamSource2 GetDictionary()
    {
        return this.compressor.pya;
    }
    /// <summary>
    /// The ZLIB strategy to be used during compression.
    /// </summary>
    ///
    public void SetDictionary(StreamSource2 value)
    {
        if (this.isDisposed)
        {
            throw new System.ObjectDisposedException(StringTable.DecodeString(2109704609));
        }
        this.compressor.pya = value;
    }

    /// <summary>
    ///   Returns the total number of bytes input so far.
    /// </summary>
    public long GetBytesRead()
    {
        return this.compressor.pxp.wwe;
    }

    /// <summary>
    ///   Returns the total number of bytes output so far.
    /// </summary>
    public long GetBytesWritten()
    {
        return this.compressor.pxp.wwi;
    }

    /// <summary>
    /// Closes the codec only on an explicit dispose and only once. base.Dispose runs even if Close
    /// throws.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (!this.isDisposed)
            {
                if (disposing && (this.compressor != null))
                {
                    this.compressor.Close();
                }
                this.isDisposed = true;
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Indicates whether the stream can be read.
    /// </summary>
    public override bool CanRead
    {
        get
        {
            if (this.isDisposed)
            {
                throw new System.ObjectDisposedException(StringTable.DecodeString(2109704609));
            }
            return this.compressor.pxz.CanRead;
        }
    }

    /// <summary>
    /// Indicates whether the stream supports Seek operations.
    /// </summary>
    /// <remarks>
    /// Always returns false.
    /// </remarks>
    public override bool CanSeek
    {
        // Compressed output has no random access, so seeking, setting length and reading Length
        // all throw.
        get { return false; }
    }

    /// <summary>
    /// Indicates whether the stream can be written.
    /// </summary>
    public override bool CanWrite
    {
        get
        {
            if (this.isDisposed)
            {
                throw new System.ObjectDisposedException(StringTable.DecodeString(2109704609));
            }
            return this.compressor.pxz.CanWrite;
        }
    }

    /// <summary>
    /// Flush the stream.
    /// </summary>
    public override void Flush()
    {
        if (this.isDisposed)
        {
            throw new System.ObjectDisposedException(StringTable.DecodeString(2109704609));
        }
        this.compressor.Flush();
    }

    /// <summary>
    /// Reading this property always throws a <see cref="System.NotSupportedException"/>.
    /// </summary>
    public override long Length
    {
        get { throw new System.NotSupportedException(); }
    }

    /// <summary>
    /// The position of the stream pointer.
    /// </summary>
    ///
    /// <remarks>
    /// Writing this property always throws a <see
    /// cref="System.NotSupportedException"/>. Reading will return the total
    /// number of bytes written out, if the stream is currently being
    /// written, or of bytes read in, if the stream is currently being
    /// read.
    /// </remarks>
    public override long Position
    {
        // Position reports the codec's running total: bytes out when writing, bytes in when
        // reading, and 0 before either has started.
        get
        {
            if (this.compressor.pxq == bcn.bco.Writer)
                return this.compressor.pxp.wwi;
            if (this.compressor.pxq == bcn.bco.Reader)
                return this.compressor.pxp.wwe;
            return 0;
        }

        set { throw new System.NotSupportedException(); }
    }

    /// <summary>
    /// Read data from the stream.
    /// </summary>
    ///
    /// <remarks>
    /// <para>
    /// A <c>CompressionStream</c> created with <c>CompressionMode.Compress</c>
    /// compresses the data as it is read; one created with
    /// <c>CompressionMode.Decompress</c> decompresses the data as it is read.
    /// </para>
    ///
    /// <para>
    /// A <c>CompressionStream</c> can be used for <c>Read()</c> or <c>Write()</c>, but
    /// not both.
    /// </para>
    /// </remarks>
    /// <param name="buffer">The buffer into which the read data should be placed.</param>
    /// <param name="offset">
    /// the offset within that data array to put the first byte read.
    /// </param>
    /// <param name="count">the number of bytes to read.</param>
    public override int Read(byte[] buffer, int offset, int count)
    {
        if (this.isDisposed)
        {
            throw new System.ObjectDisposedException(StringTable.DecodeString(2109704609));
        }
        return this.compressor.Read(buffer, offset, count);
    }

    /// <summary>
    /// Calling this method always throws a <see cref="System.NotSupportedException"/>.
    /// </summary>
    /// <param name="offset">this is irrelevant, since it will always throw!</param>
    /// <param name="origin">this is irrelevant, since it will always throw!</param>
    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// Calling this method always throws a <see cref="System.NotSupportedException"/>.
    /// </summary>
    /// <param name="value">this is irrelevant, since it will always throw!</param>
    public override void SetLength(long value)
    {
        throw new System.NotSupportedException();
    }

    /// <summary>
    /// Write data to the stream.
    /// </summary>
    ///
    /// <remarks>
    /// <para>
    /// A <c>CompressionStream</c> created with <c>CompressionMode.Compress</c>
    /// sends the compressed form of the written data to the output stream; one
    /// created with <c>CompressionMode.Decompress</c> sends the decompressed form.
    /// </para>
    ///
    /// <para>
    /// A <c>CompressionStream</c> can be used for <c>Read()</c> or <c>Write()</c>, but not
    /// both.
    /// </para>
    /// </remarks>
    /// <param name="buffer">The buffer holding data to write to the stream.</param>
    /// <param name="offset">the offset within that data array to find the first byte to write.</param>
    /// <param name="count">the number of bytes to write.</param>
    public override void Write(byte[] buffer, int offset, int count)
    {
        if (this.isDisposed)
        {
            throw new System.ObjectDisposedException(StringTable.DecodeString(2109704609));
        }
        this.compressor.Write(buffer, offset, count);
    }

    /// <summary>
    /// Compress a string into a byte array using ZLIB.
    /// </summary>
    ///
    /// <remarks>
    /// Uncompress it with <see cref="CompressionStream.DecompressToString(byte[])"/>.
    /// </remarks>
    ///
    /// <seealso cref="CompressionStream.DecompressToString(byte[])"/>
    /// <seealso cref="CompressionStream.CompressBytes(byte[])"/>
    ///
    /// <param name="s">
    /// A string to compress.
    /// </param>
    ///
    /// <returns>The string in compressed form</returns>
    public static byte[] CompressString(string s)
    {
        // The result is taken from the memory stream as filled by bcn.pyh, using best compression.
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
        {
            Stream compressor = new CompressionStream(ms, bdo.Compress, SourceStream.BestCompression);
            bcn.pyh(s, compressor);
            return ms.ToArray();
        }
    }


    /// <summary>
    /// Compress a byte array into a new byte array using ZLIB.
    /// </summary>
    ///
    /// <remarks>
    /// Uncompress it with <see cref="CompressionStream.DecompressBytes(byte[])"/>.
    /// </remarks>
    ///
    /// <seealso cref="CompressionStream.CompressString(string)"/>
    /// <seealso cref="CompressionStream.DecompressBytes(byte[])"/>
    ///
    /// <param name="b">
    /// A buffer to compress.
    /// </param>
    ///
    /// <returns>The data in compressed form</returns>
    public static byte[] CompressBytes(byte[] b)
    {
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
        {
            Stream compressor = new CompressionStream(ms, bdo.Compress, SourceStream.BestCompression);
            bcn.pyh(b, compressor);
            return ms.ToArray();
        }
    }


    /// <summary>
    /// Uncompress a ZLIB-compressed byte array into a string.
    /// </summary>
    ///
    /// <remarks>
    /// <para>
    /// Uncompress a byte array that was previously compressed with
    /// <see cref="CompressString(String)"/>.
    /// </para>
    /// </remarks>
    ///
    /// <seealso cref="CompressionStream.DecompressBytes(byte[])"/>
    /// <seealso cref="CompressionStream.CompressString(string)"/>
    ///
    /// <param name="compressed">
    /// A buffer containing ZLIB-compressed data.
    /// </param>
    ///
    /// <returns>The uncompressed string</returns>
    public static string DecompressToString(byte[] compressed)
    {
        // The memory stream wraps the input array directly, so the decompressor reads from the
        // caller's buffer.
        using (System.IO.MemoryStream input = new System.IO.MemoryStream(compressed))
        {
            Stream decompressor = new CompressionStream(input, bdo.Decompress);
            return bcn.aqug(compressed, decompressor);
        }
    }


    /// <summary>
    /// Uncompress a ZLIB-compressed byte array into a byte array.
    /// </summary>
    ///
    /// <remarks>
    /// <para>
    /// Uncompress a byte array that was previously compressed with
    /// <see cref="CompressBytes(byte[])"/>.
    /// </para>
    /// </remarks>
    ///
    /// <seealso cref="CompressionStream.CompressBytes(byte[])"/>
    /// <seealso cref="CompressionStream.DecompressToString(byte[])"/>
    ///
    /// <param name="compressed">
    /// A buffer containing ZLIB-compressed data.
    /// </param>
    ///
    /// <returns>The data in uncompressed form</returns>
    public static byte[] DecompressBytes(byte[] compressed)
    {
        using (System.IO.MemoryStream input = new System.IO.MemoryStream(compressed))
        {
            Stream decompressor = new CompressionStream(input, bdo.Decompress);
            return bcn.aquh(compressed, decompressor);
        }
    }
}
