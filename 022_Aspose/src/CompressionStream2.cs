using System;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// Writes a gzip frame around the deflate output of DeflateStreamCore, and when reading exposes the
/// name and comment from the incoming header. The stream cannot seek, and Length, Seek and
/// SetLength throw.
/// </summary>
internal sealed class CompressionStream2 : Stream, IDisposable
{
    private DateTime lastModified = DateTime.MinValue;

    /// <summary>
    /// The header's MTIME field holds whole seconds since this instant.
    /// </summary>
    internal static DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, CultureInfo.InvariantCulture.Calendar);
    /// <summary>
    /// gzip keeps the name and comment as ISO-8859-1 bytes, one byte per character, each followed
    /// by a zero terminator.
    /// </summary>
    internal static Encoding headerEncoding = EncodingProvider.GetEncodingByName("ISO-8859-1");

    /// <summary>
    /// Initializes a new instance of the <see cref="CompressionStream2"/> class.
    /// </summary>
    /// <param name="stream">Stream object.</param>
    /// <param name="mode">Compress mode.</param>
    public CompressionStream2(Stream stream, CompressionMode2 mode) : this(stream, mode, CompressionLevel.Default, false) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="CompressionStream2"/> class.
    /// </summary>
    /// <param name="stream">Stream object.</param>
    /// <param name="mode">Compress mode.</param>
    /// <param name="level">Compress level.</param>
    public CompressionStream2(Stream stream, CompressionMode2 mode, CompressionLevel level) : this(stream, mode, level, false) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="CompressionStream2"/> class.
    /// </summary>
    /// <param name="stream">Stream object.</param>
    /// <param name="mode">Compress mode.</param>
    /// <param name="leaveOpen">Leave open flag.</param>
    public CompressionStream2(Stream stream, CompressionMode2 mode, bool leaveOpen) : this(stream, mode, CompressionLevel.Default, leaveOpen) { }

    /// <summary>
    /// Every shorter constructor ends here, with CompressionLevel.Default and leaveOpen false as
    /// the defaults.
    /// </summary>
    public CompressionStream2(Stream stream, CompressionMode2 mode, CompressionLevel level, bool leaveOpen)
    {
        core = new DeflateStreamCore(stream, mode, level, StreamBufferSize.Gzip, leaveOpen);
    }

    private int _totalHeaderLen;
    internal DeflateStreamCore core;
    private bool _disposed;
    private bool _firstReadDone;
    private string _FileName;
    private string _Comment;
    /// <summary>
    /// Only ReleaseResources sets this, after the core closes, so it reads 0 until then.
    /// </summary>
    private int _gzipHeaderByteCount;

    /// <summary>
    /// Gets file comment.
    /// </summary>
    /// <returns>File comment.</returns>
    public string GetComment()
    {
        return _Comment;
    }

    /// <summary>
    /// Sets file comment.
    /// </summary>
    /// <param name="value">File comment.</param>
    public void SetComment(string value)
    {
        if (_disposed)
        {
            throw new ObjectDisposedException("XmpPacketWrapper");
        }
        _Comment = value;
    }

    /// <summary>
    /// Gets current filename.
    /// </summary>
    /// <returns>Current filename.</returns>
    public string GetFileName()
    {
        return _FileName;
    }

    /// <summary>
    /// Sets filename.
    /// </summary>
    /// <param name="value">File name.</param>
    public void SetFileName(string value)
    {
        if (_disposed)
        {
            throw new ObjectDisposedException("XmpPacketWrapper");
        }
        _FileName = value;
        // A null name clears the name, and the header then gets neither the name field nor its
        // flag bit.
        if (_FileName == null)
        {
            return;
        }
        // From here on backslash is the only separator, so "dir/sub/a.psd" becomes "dir\sub\a.psd"
        // and then "a.psd" below.
        if (_FileName.IndexOf("/") != -1)
        {
            _FileName = _FileName.Replace('/', '\\');
        }
        // A trailing separator leaves no file name to keep, so it is rejected instead of being
        // stored empty.
        if (_FileName.EndsWith("\\"))
        {
            throw new InvalidOperationException("The path may not end in a fileaaap.");
        }
        if (_FileName.IndexOf("\\") != -1)
        {
            _FileName = Path.GetFileName(_FileName);
        }
    }

    /// <summary>
    /// Gets number of the stream bytes.
    /// </summary>
    /// <returns>Number of the gzip stream bytes.</returns>
    public int GetCompressedLength()
    {
        // This is the count captured at close, and it is 0 before Close or Dispose.
        return _gzipHeaderByteCount;
    }

    /// <summary>
    /// Gets compressed level.
    /// </summary>
    /// <returns>Current level compress.</returns>
    public FlushMode GetCompressionLevel()
    {
        return core._flushMode;
    }

    /// <summary>
    /// Sets compressed level.
    /// </summary>
    /// <param name="value">Compress level.</param>
    public void SetCompressionLevel(FlushMode value)
    {
        if (_disposed)
        {
            throw new ObjectDisposedException("XmpPacketWrapper");
        }
        core._flushMode = value;
    }

    /// <summary>
    /// Gets current buff size.
    /// </summary>
    /// <returns>Current buff size.</returns>
    public int GetWindowSize()
    {
        return core.BufferSize;
    }

    /// <summary>
    /// Sets current buff size.
    /// </summary>
    /// <param name="value">New buffer size.</param>
    public void SetWindowSize(int value)
    {
        if (_disposed)
        {
            throw new ObjectDisposedException("XmpPacketWrapper");
        }
        // The size can change only before the core has allocated its working buffer, and values
        // under 128 are refused.
        if (core._workingBuffer != null)
        {
            throw new CodecException("The buffer is already set");
        }
        if (value < 128)
        {
            throw new CodecException(string.Format("The <{0}> size is invalid. It must be larger than 128 bytes.", value));
        }
        core.BufferSize = value;
    }

    /// <summary>
    /// Gets number of the stream total bytes in.
    /// </summary>
    /// <returns>Number of the stream bytes in.</returns>
    public long GetBytesRead()
    {
        return core._codec.GetTotalBytesIn();
    }

    /// <summary>
    /// Gets number of the stream total bytes out.
    /// </summary>
    /// <returns>Number of the stream bytes out.</returns>
    public long GetBytesWritten()
    {
        return core._codec.GetTotalBytesOut();
    }

    /// <summary>
    /// Closes the file.
    /// </summary>
    public override void Close()
    {
        ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Remove resources method.
    /// </summary>
    /// <param name="disposing">Dispose flag.</param>
    protected void ReleaseResources(bool disposing)
    {
        // Repeat calls are ignored, so Close followed by Dispose closes the core once.
        if (this._disposed)
        {
            return;
        }
        if (disposing && core != null)
        {
            this.core.Close();
            this._gzipHeaderByteCount = this.core.GetGzipHeaderByteCount();
        }
        this._disposed = true;
    }

    /// <summary>
    /// Gets a value indicating whether the current stream supports reading.
    /// </summary>
    public override bool CanRead
    {
        get
        {
            if (this._disposed)
            {
                throw new ObjectDisposedException("XmpPacketWrapper");
            }
            return this.core._stream.CanRead;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the current stream supports seeking.
    /// </summary>
    /// <returns>False.</returns>
    public override bool CanSeek
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the current stream supports writting.
    /// </summary>
    public override bool CanWrite
    {
        get
        {
            if (this._disposed)
            {
                throw new ObjectDisposedException("XmpPacketWrapper");
            }
            return this.core._stream.CanWrite;
        }
    }

    /// <summary>
    /// Flushes the file.
    /// </summary>
    public override void Flush()
    {
        if (_disposed)
        {
            throw new ObjectDisposedException("XmpPacketWrapper");
        }
        core.Flush();
    }

    /// <summary>
    /// Gets stream length.
    /// </summary>
    public override long Length
    {
        get
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Gets current position of the stream.
    /// </summary>
    public override long Position
    {
        get
        {
            // While writing, the position counts the header from SendHeaderBytes plus the
            // compressed bytes out. Before either phase starts it is 0.
            if (this.core._streamMode == DeflateStreamCore.StreamPhase.Writer)
            {
                return this.core._codec.GetTotalBytesOut() + this._totalHeaderLen;
            }
            if (this.core._streamMode == DeflateStreamCore.StreamPhase.Reader)
            {
                // While reading, the position adds the core's NumComprBytes to the codec's input
                // total.
                return this.core._codec.GetTotalBytesIn() + this.core.NumComprBytes;
            }
            return 0L;
        }
        set
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Gets the last modification time of the source file or reflected in the header.
    /// </summary>
    /// <returns>The last modification time.</returns>
    public DateTime GetModificationTime()
    {
        return lastModified;
    }

    /// <summary>
    /// Sets the last modification time of the source file or reflected in the header.
    /// </summary>
    /// <param name="value">The new value of the latest modification time.</param>
    public void SetModificationTime(DateTime value)
    {
        lastModified = value;
    }

    /// <summary>
    /// Reads the specified number of bytes into a byte array  from a  stream, starting at the given position.
    /// </summary>
    /// <param name="buffer">Byte array.</param>
    /// <param name="offset">The position in the stream.</param>
    /// <param name="count">Count of bytes.</param>
    /// <returns>Total number of bytes are read into the buffer.</returns>
    public override int Read(byte[] buffer, int offset, int count)
    {
        if (this._disposed)
        {
            throw new ObjectDisposedException("XmpPacketWrapper");
        }
        int totalBytesRead = this.core.Read(buffer, offset, count);
        // Name and comment are taken from the core once, after the first read returns, and later
        // reads never refresh them. A name that ends in a separator makes SetFileName throw here.
        if (!this._firstReadDone)
        {
            this._firstReadDone = true;
            this.SetFileName(this.core._GzipFileName);
            this.SetComment(this.core._GzipComment);
        }
        return totalBytesRead;
    }

    /// <summary>
    /// The seek method.
    /// </summary>
    /// <param name="offset">The offset.</param>
    /// <param name="origin">The origin.</param>
    /// <returns></returns>
    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Sets the length of the stream.
    /// </summary>
    /// <param name="value">The length to set.</param>
    public override void SetLength(long value)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Writes the specified number of bytes to a stream  using data from a buffer.
    /// </summary>
    /// <param name="buffer">Byte array.</param>
    /// <param name="offset">The position in the stream.</param>
    /// <param name="count">Count of bytes.</param>
    public override void Write(byte[] buffer, int offset, int count)
    {
        if (_disposed)
        {
            throw new ObjectDisposedException("XmpPacketWrapper");
        }
        // The header goes out on the first write only, before any deflate data reaches the wrapped
        // stream. A stream that was not set up to compress cannot be written.
        if (core._streamMode == DeflateStreamCore.StreamPhase.Undefined)
        {
            if (core.WantCompress())
            {
                _totalHeaderLen = this.SendHeaderBytes();
            }
            else
            {
                throw new InvalidOperationException();
            }
        }
        core.Write(buffer, offset, count);
    }

    /// <summary>
    /// Builds and writes the gzip header: ID bytes 0x1F 0x8B, method 8 (deflate), flags, 4-byte
    /// MTIME, extra flags 0 and OS byte 0xFF. The optional zero-terminated name and comment follow,
    /// and the header length is returned.
    /// </summary>
    private int SendHeaderBytes()
    {
        int i;
        byte[] header;
        byte flag;
        int commentLength, fileLength;
        byte[] commentBytes = GetComment() == null ? null : headerEncoding.GetBytes(GetComment());
        byte[] fileByteArray = GetFileName() == null ? null : headerEncoding.GetBytes(GetFileName());
        commentLength = commentBytes == null ? 0 : commentBytes.Length + 1;
        fileLength = fileByteArray == null ? 0 : fileByteArray.Length + 1;
        // Each present field adds its bytes plus one terminator, so the name "a.psd" with no
        // comment gives 10 + 6 = 16 bytes.
        int totalHeaderLen = 10 + commentLength + fileLength;
        header = new byte[totalHeaderLen];
        i = 0;
        header[i++] = 0x1F;
        header[i++] = 0x8B;
        header[i++] = 8;
        flag = 0;
        // Flag bit 0x10 marks a comment and 0x08 a name, and readers rely on these bits to know
        // that the optional fields follow.
        if (GetComment() != null)
        {
            flag ^= 0x10;
        }
        if (GetFileName() != null)
        {
            flag ^= 0x8;
        }
        header[i++] = flag;
        // An unset time becomes the current UTC time and is stored, so GetModificationTime
        // afterwards returns the value that was written.
        if (GetModificationTime() == DateTime.MinValue)
        {
            SetModificationTime(DateTime.UtcNow);
        }
        // Seconds are truncated to int and copied as the four bytes that BitConverter produces.
        int delta = (int)(GetModificationTime() - UnixEpoch).TotalSeconds;
        Array.Copy(BitConverter.GetBytes(delta), 0, header, i, 4);
        i += 4;
        header[i++] = 0;
        header[i++] = 0xFF;
        // gzip readers expect the name to come before the comment.
        if (fileLength != 0)
        {
            Array.Copy(fileByteArray, 0, header, i, fileLength - 1);
            i += fileLength - 1;
            header[i++] = 0; // terminate
        }
        if (commentLength != 0)
        {
            Array.Copy(commentBytes, 0, header, i, commentLength - 1);
            i += commentLength - 1;
            // This is the last byte of the header, so the index is not advanced.
            header[i] = 0; // terminate
        }
        this.core._stream.Write(header, 0, header.Length);
        return header.Length;
    }

    /// <summary>
    /// Compresses the given text.
    /// </summary>
    /// <param name="stringdata">Text to compress.</param>
    /// <returns>Array of bytes.</returns>
    public static byte[] CompressString(string stringdata)
    {
        // The UTF-8 used here pairs with the UTF-8 decode in DecompressToString.
        byte[] data = Encoding.UTF8.GetBytes(stringdata);
        return CompressBytes(data);
    }

    /// <summary>
    /// Compresses the array of bytes given.
    /// </summary>
    /// <param name="data">Byte array.</param>
    /// <returns>Compressed byte array.</returns>
    public static byte[] CompressBytes(byte[] data)
    {
        using (MemoryStream memStreamIn = new MemoryStream())
        {
            // The compressor is disposed before ToArray is called. MemoryStream.ToArray still
            // works even if that dispose closed memStreamIn.
            using (Stream decorator = new CompressionStream2(memStreamIn, CompressionMode2.Compress, CompressionLevel.BestCompression))
            {
                decorator.Write(data, 0, data.Length);
            }

            return memStreamIn.ToArray();
        }
    }

    /// <summary>
    /// Decompresses the array of bytes given.
    /// </summary>
    /// <param name="targetBytes">Array of bytes.</param>
    /// <returns>Decompressed text.</returns>
    public static string DecompressToString(byte[] targetBytes)
    {
        byte[] data = DecompressBytes(targetBytes);
        return Encoding.UTF8.GetString(data, 0, data.Length);
    }

    /// <summary>
    /// Decompresses the array of bytes given.
    /// </summary>
    /// <param name="byteData">Byte array.</param>
    /// <returns>Decompressed byte array.</returns>
    public static byte[] DecompressBytes(byte[] byteData)
    {
        byte[] writeData = new byte[1024];
        using (MemoryStream memStreamOut = new MemoryStream())
        using (MemoryStream memStreamIn = new MemoryStream(byteData))
        using (Stream outFileStream = new CompressionStream2(memStreamIn, CompressionMode2.Decompress))
        {
            int count;
            // Reads 1024-byte chunks until Read returns 0.
            while ((count = outFileStream.Read(writeData, 0, writeData.Length)) != 0)
            {
                memStreamOut.Write(writeData, 0, count);
            }

            return memStreamOut.ToArray();
        }
    }

    /// <summary>
    /// Takes the same path as Close, and ReleaseResources turns a second call into a no-op.
    /// </summary>
    public void Dispose()
    {
        ReleaseResources(true);
        GC.SuppressFinalize(this);
    }
}
