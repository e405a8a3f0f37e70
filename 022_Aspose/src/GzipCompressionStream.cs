using System;
using System.Text;
using System.IO;

/// <summary>
/// A Stream that reads/writes compressed data and writes the GZIP header.
/// </summary>
internal sealed class GzipCompressionStream : System.IO.Stream
{
    /// <summary>
    /// The modification time written into the header.
    /// </summary>
    public DateTime? LastModified;

    /// <summary>
    /// Create a GzipCompressionStream using the specified mode, with the default level and LeaveOpen=false.
    /// </summary>
    /// <param name="stream">The underlying stream</param>
    /// <param name="mode">Compressed or Decompressed</param>
    public GzipCompressionStream(System.IO.Stream stream, ModeKind2 mode)
        : this(stream, mode, SourceStream.Default)
    { }

    /// <summary>
    /// Create a GzipCompressionStream using the specified mode and level, with LeaveOpen=false.
    /// </summary>
    /// <param name="stream">The underlying stream</param>
    /// <param name="mode">Compressed or Decompressed</param>
    /// <param name="level">The compression level</param>
    public GzipCompressionStream(System.IO.Stream stream, ModeKind2 mode, SourceStream level)
        : this(stream, mode, level, false)
    { }

    /// <summary>
    /// Create a GzipCompressionStream using the specified mode, the default level and the specified LeaveOpen setting.
    /// </summary>
    /// <param name="stream">The underlying stream</param>
    /// <param name="mode">Compressed or Decompressed</param>
    /// <param name="leaveOpen">true to leave the underlying stream open.</param>
    public GzipCompressionStream(System.IO.Stream stream, ModeKind2 mode, bool leaveOpen)
        : this(stream, mode, SourceStream.Default, leaveOpen)
    {
    }

    /// <summary>
    /// Create a GzipCompressionStream using the specified mode, level and LeaveOpen setting.
    /// </summary>
    /// <param name="stream">The underlying stream</param>
    /// <param name="mode">Compressed or Decompressed</param>
    /// <param name="level">The compression level</param>
    /// <param name="leaveOpen">true to leave the underlying stream open.</param>
    public GzipCompressionStream(System.IO.Stream stream, ModeKind2 mode, SourceStream level, bool leaveOpen)
    {
        Core = new DeflateCore(stream, mode, level, BlockSize.Gzip, leaveOpen);
    }

    internal static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    internal static readonly Encoding HeaderEncoding = Encoding.GetEncoding(StringTable.DecodeString(2109704501));

    public string GetComment()
    {
        return _comment;
    }

    public void SetComment(string value)
    {
        if (this._disposed) throw new ObjectDisposedException(StringTable.DecodeString(2109704490));
        _comment = value;
    }

    public string GetFileName()
    {
        return _fileName;
    }

    public void SetFileName(string value)
    {
        if (this._disposed) throw new ObjectDisposedException(StringTable.DecodeString(2109704490));
        _fileName = value;
        if (_fileName == null) return;
        if (_fileName.IndexOf(StringTable.DecodeString(2109493067)) != -1)
            _fileName = _fileName.Replace('/', '\\');
        if (_fileName.EndsWith(StringTable.DecodeString(2109583778)))
            throw new Exception(StringTable.DecodeString(2109704539));
        if (_fileName.IndexOf(StringTable.DecodeString(2109583778)) != -1)
            _fileName = Path.GetFileName(_fileName);
    }

    public int GetCompressedLength()
    {
        return _compressedLength;
    }

    public CompressionStrategy GetCompressionStrategy()
    {
        return this.Core.Strategy;
    }

    public void SetCompressionStrategy(CompressionStrategy value)
    {
        if (this._disposed) throw new ObjectDisposedException(StringTable.DecodeString(2109704490));
        this.Core.Strategy = value;
    }

    public int GetBufferSize()
    {
        return this.Core.BufferSize;
    }

    public void SetBufferSize(int value)
    {
        if (this._disposed) throw new ObjectDisposedException(StringTable.DecodeString(2109704490));
        if (this.Core.WorkingBuffer != null)
            throw new PsdLoadException(StringTable.DecodeString(2109704661));
        if (value < 1024)
            throw new PsdLoadException(string.Format(StringTable.DecodeString(2109241405), value, 1024));
        this.Core.BufferSize = value;
    }

    public long GetInputBytes()
    {
        return this.Core.Codec.TotalBytesIn;
    }

    public long GetOutputBytes()
    {
        return this.Core.Codec.TotalBytesOut;
    }

    /// <summary>
    /// Dispose the stream.  This may or may not close the underlying stream,
    /// depending on the constructor.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if ((!this._disposed) && disposing && (this.Core != null))
            {
                this.Core.Close();
                this._compressedLength = this.Core.GetCompressedLength();
            }
            this._disposed = true;
        }
        finally
        {
            base.Dispose(disposing);
        }
    }


    /// <summary>
    /// Indicates whether the current stream supports reading.
    /// </summary>
    public override bool CanRead
    {
        get
        {
            if (this._disposed) throw new ObjectDisposedException(StringTable.DecodeString(2109704490));
            return this.Core.BaseStream.CanRead;
        }
    }

    /// <summary>
    /// Indicates whether the current stream supports seeking.  
    /// Always returns false.
    /// </summary>
    public override bool CanSeek
    {
        get { return false; }
    }



    /// <summary>
    /// Indicates whether the current stream supports writing.
    /// </summary>
    public override bool CanWrite
    {
        get
        {
            if (this._disposed) throw new ObjectDisposedException(StringTable.DecodeString(2109704490));
            return this.Core.BaseStream.CanWrite;
        }
    }


    /// <summary>
    /// Flush the stream. 
    /// </summary>
    public override void Flush()
    {
        if (this._disposed) throw new ObjectDisposedException(StringTable.DecodeString(2109704490));
        this.Core.Flush();
    }



    /// <summary>
    /// Reading this property always throws a NotImplementedException.
    /// </summary>
    public override long Length
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The number of bytes processed so far; setting it throws.
    /// </summary>
    public override long Position
    {
        get
        {
            if (this.Core.StreamMode == DeflateCoreMode.Writer)
                return this.Core.Codec.TotalBytesOut + this._headerByteCount;
            else if (this.Core.StreamMode == DeflateCoreMode.Reader)
                return this.Core.Codec.TotalBytesIn + this.Core.HeaderByteCount;
            else return 0;
        }
        set { throw new NotImplementedException(); }
    }



    /// <summary>
    /// Read and decompress data from the source stream.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count)
    {
        if (this._disposed) throw new ObjectDisposedException(StringTable.DecodeString(2109704490));

        int n = this.Core.Read(buffer, offset, count);

        if (!this._firstReadDone)
        {
            this._firstReadDone = true;
            this.SetFileName(this.Core.FileName);
            this.SetComment(this.Core.Comment);
        }

        return n;
    }

    /// <summary>
    /// Calling this method always throws a NotImplementedException.
    /// </summary>
    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Calling this method always throws a NotImplementedException.
    /// </summary>
    public override void SetLength(long value)
    {
        throw new NotImplementedException();
    }


    /// <summary>
    /// Write data to the stream; the header is written before the first data.
    /// </summary>
    public override void Write(byte[] buffer, int offset, int count)
    {
        if (this._disposed) throw new ObjectDisposedException(StringTable.DecodeString(2109704490));
        if (this.Core.StreamMode == DeflateCoreMode.Undefined)
        {
            if (!this.Core.IsCompressing()) throw new InvalidOperationException();
            this._headerByteCount = EmitHeader();
        }
        this.Core.Write(buffer, offset, count);
    }


    #region Gzip header
    private int EmitHeader()
    {
        byte[] commentBytes = (this.GetComment() == null) ? null : HeaderEncoding.GetBytes(this.GetComment());
        byte[] fileNameBytes = (this.GetFileName() == null) ? null : HeaderEncoding.GetBytes(this.GetFileName());

        int cbLength = (this.GetComment() == null) ? 0 : commentBytes.Length + 1;
        int fnLength = (this.GetFileName() == null) ? 0 : fileNameBytes.Length + 1;

        int bufferLength = 10 + cbLength + fnLength;
        byte[] header = new byte[bufferLength];
        int i = 0;
        // ID
        header[i++] = 0x1f;
        header[i++] = 0x8b;

        // compression method
        header[i++] = 8;
        byte flag = 0;
        if (this.GetComment() != null)
            flag ^= 0x10;
        if (this.GetFileName() != null)
            flag ^= 0x8;

        // flag
        header[i++] = flag;

        // mtime
        if (!this.LastModified.HasValue) this.LastModified = DateTime.UtcNow;
        System.TimeSpan delta = this.LastModified.Value - UnixEpoch;
        int timet = (int)delta.TotalSeconds;
        Array.Copy(BitConverter.GetBytes(timet), 0, header, i, 4);
        i += 4;

        // xflg
        header[i++] = 0;
        // os
        header[i++] = 0xFF;     // 0xFF == unspecified

        // filename
        if (fnLength != 0)
        {
            Array.Copy(fileNameBytes, 0, header, i, fnLength - 1);
            i += fnLength - 1;
            header[i++] = 0;  // terminate
        }

        // comment
        if (cbLength != 0)
        {
            Array.Copy(commentBytes, 0, header, i, cbLength - 1);
            i += cbLength - 1;
            header[i++] = 0;    // terminate
        }

        this.Core.BaseStream.Write(header, 0, header.Length);
        return header.Length; // bytes written
    }
    #endregion


    #region private fields

    private bool _disposed;
    private bool _firstReadDone = false;
    private string _fileName;
    private string _comment;
    private int _compressedLength;
    private int _headerByteCount;
    internal DeflateCore Core;
    #endregion

    #region Compression method
    /// <summary>
    /// Compress a string into a byte array using GZip.
    /// </summary>
    /// <returns>A compressed byte array.</returns>
    /// <param name="s">A string to compress.</param>
    public static byte[] CompressString(string s)
    {
        using (var ms = new MemoryStream())
        {
            Stream compressor = new GzipCompressionStream(ms, ModeKind2.Compress, SourceStream.BestCompression);
            DeflateCore.CompressString(s, compressor);
            return ms.ToArray();
        }
    }

    /// <summary>
    /// Compress a byte array into a new byte array using GZip.
    /// </summary>
    /// <returns>A compressed byte array.</returns>
    /// <param name="b">A buffer to compress.</param>
    public static byte[] CompressBytes(byte[] b)
    {
        using (var ms = new MemoryStream())
        {
            Stream compressor = new GzipCompressionStream(ms, ModeKind2.Compress, SourceStream.BestCompression);
            DeflateCore.CompressBuffer(b, compressor);
            return ms.ToArray();
        }
    }

    /// <summary>
    /// Uncompress a GZip'ed byte array into a single string.
    /// </summary>
    /// <returns>A decompressed string.</returns>
    /// <param name="compressed">A compressed byte array.</param>
    public static string DecompressToString(byte[] compressed)
    {
        using (var input = new MemoryStream(compressed))
        {
            Stream decompressor = new GzipCompressionStream(input, ModeKind2.Decompress);
            return DeflateCore.DecompressString(compressed, decompressor);
        }
    }

    /// <summary>
    /// Uncompress a GZip'ed byte array into a byte array.
    /// </summary>
    /// <returns>The uncompressed byte array.</returns>
    /// <param name="compressed">A buffer to uncompress.</param>
    public static byte[] DecompressBytes(byte[] compressed)
    {
        using (var input = new MemoryStream(compressed))
        {
            Stream decompressor = new GzipCompressionStream(input, ModeKind2.Decompress);
            return DeflateCore.DecompressBuffer(compressed, decompressor);
        }
    }
    #endregion

}
