/*
 * Gives a gzip view of another stream by handing compression and decompression to a
 * CompressingStream created in GZip format. On the first Write it emits the gzip header itself
 * from the stored file name, comment and modification time, then passes data to the engine. On the
 * first Read it copies the file name and comment that the engine reports. Closing or disposing
 * closes the engine once and captures its CRC-32, and the static helpers run whole byte arrays or
 * UTF-8 strings through an in-memory stream.
 */
using System;
using System.IO;

internal sealed partial class GzipFilterStream : Stream, IDisposable
{
    /// <summary>
    /// Number of header bytes written by WriteHeader, added to Position while writing because the
    /// engine's output count does not include them.
    /// </summary>
    private int _counterDeflate;
    internal CompressingStream Engine;
    private bool _disposed;
    private bool _activelyCompressingStream;
    private string _fileName;
    private string _fileComments;
    /// <summary>
    /// Set only by ReleaseResources, so GetChecksum returns 0 until the stream has been closed.
    /// </summary>
    private int _crcValue;
    /// <summary>
    /// DateTime.MinValue means "not set"; WriteHeader replaces it with the current UTC time and
    /// stores that.
    /// </summary>
    private DateTime _mtime = DateTime.MinValue;

    public GzipFilterStream(Stream stream, CompressionMode4 mode, CompressionLevel level, bool leaveOpen)
    {
        this.Engine = new CompressingStream(stream, mode, level, CompressionFormat.GZip, leaveOpen);
    }

    internal static DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, System.Globalization.CultureInfo.InvariantCulture.Calendar);
    internal static System.Text.Encoding HeaderEncoding = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923320664));

    public string GetComment()
    {
        return this._fileComments;
    }

    public void SetComment(string value)
    {
        if (this._disposed)
            throw new ObjectDisposedException(ResourceStrings2.GetString(-922975251));
        this._fileComments = value;
    }

    public string GetFileName()
    {
        return this._fileName;
    }

    public void SetFileName(string value)
    {
        if (this._disposed)
            throw new ObjectDisposedException(ResourceStrings2.GetString(-922975251));
        this._fileName = value;
        if (this._fileName == null)
            return;
        // The name is normalized: occurrences of the resource separator string become the platform
        // directory separator, a name ending in a separator is rejected, and only the last segment
        // is kept, so with '/' as the separator "a/b/c.txt" is stored as "c.txt".
        if (this._fileName.IndexOf(ResourceStrings2.GetString(-923309299)) != -1)
        {
            string str = this._fileName;
            string oldValue = ResourceStrings2.GetString(-923309299);
            char ch = Path.DirectorySeparatorChar;
            string newValue = ch.ToString();
            this._fileName = str.Replace(oldValue, newValue);
        }
        if (this._fileName.EndsWith(Path.DirectorySeparatorChar.ToString()))
            throw new InvalidOperationException(ResourceStrings2.GetString(-922975236));
        if (this._fileName.IndexOf(Path.DirectorySeparatorChar) != -1)
            this._fileName = Path.GetFileName(this._fileName);
    }

    public int GetChecksum()
    {
        return this._crcValue;
    }

    public FlushMode GetFormat()
    {
        return this.Engine.FlushMode;
    }

    public void SetFormat(FlushMode value)
    {
        if (this._disposed)
            throw new ObjectDisposedException(ResourceStrings2.GetString(-922975251));
        this.Engine.FlushMode = value;
    }

    public int GetBufferSize()
    {
        return this.Engine.BufferSize;
    }

    public void SetBufferSize(int value)
    {
        if (this._disposed)
            throw new ObjectDisposedException(ResourceStrings2.GetString(-922975251));
        // The size can change only before the engine has allocated its work buffer, and it must be
        // at least 128 bytes.
        if (this.Engine.WorkBuffer != null)
            throw new CompressionException(ResourceStrings2.GetString(-923383268));
        if (value < 128)
            throw new CompressionException(string.Format(ResourceStrings2.GetString(-923382845), (object)value));
        this.Engine.BufferSize = value;
    }

    public long GetInputCount()
    {
        return this.Engine.Codec.GetTotalBytesIn();
    }

    public long GetOutputCount()
    {
        return this.Engine.Codec.GetTotalBytesOut();
    }

    public override void Close()
    {
        this.ReleaseResources(true);
        GC.SuppressFinalize((object)this);
    }

    protected void ReleaseResources(bool disposing)
    {
        // Repeated calls do nothing. With disposing false the engine is not closed and the
        // checksum is not captured, but the object is still marked disposed.
        if (this._disposed)
            return;
        if (disposing && this.Engine != null)
        {
            this.Engine.Close();
            this._crcValue = this.Engine.GetCrc32();
        }
        this._disposed = true;
    }

    public override bool CanRead
    {
        get
        {
            if (this._disposed)
                throw new ObjectDisposedException(ResourceStrings2.GetString(-922975251));
            return this.Engine.BaseStream.CanRead;
        }
    }

    public override bool CanSeek
    {
        get { return false; }
    }

    public override bool CanWrite
    {
        get
        {
            if (this._disposed)
                throw new ObjectDisposedException(ResourceStrings2.GetString(-922975251));
            return this.Engine.BaseStream.CanWrite;
        }
    }

    public override void Flush()
    {
        if (this._disposed)
            throw new ObjectDisposedException(ResourceStrings2.GetString(-922975251));
        this.Engine.Flush();
    }

    public override long Length
    {
        get { throw new NotSupportedException(); }
    }

    public override long Position
    {
        get
        {
            // Example: a 10-byte header followed by 500 compressed bytes gives a Position of 510
            // while writing. While reading, the engine's input count and its header byte count are
            // added instead, and an undefined mode reports 0.
            if (this.Engine.Mode == CompressingStream.CompressionMode2.Writer)
                return this.Engine.Codec.GetTotalBytesOut() + this._counterDeflate;
            if (this.Engine.Mode == CompressingStream.CompressionMode2.Reader)
                return this.Engine.Codec.GetTotalBytesIn() + this.Engine.HeaderByteCount;
            return 0L;
        }
        set { throw new NotSupportedException(); }
    }

    public DateTime GetModifiedTime()
    {
        return this._mtime;
    }

    public void SetModifiedTime(DateTime value)
    {
        this._mtime = value;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        if (this._disposed)
            throw new ObjectDisposedException(ResourceStrings2.GetString(-922975251));
        int num = this.Engine.Read(buffer, offset, count);
        // The copy goes through SetFileName, so a name read from the stream is normalized in the
        // same way as one set by the caller.
        if (!this._activelyCompressingStream)
        {
            this._activelyCompressingStream = true;
            this.SetFileName(this.Engine.FileName);
            this.SetComment(this.Engine.Comment);
        }

        return num;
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
        if (this._disposed)
            throw new ObjectDisposedException(ResourceStrings2.GetString(-922975251));
        // The header is written only while the engine's mode is still Undefined; if the engine
        // does not want compression at that point, the write is refused with
        // InvalidOperationException.
        if (this.Engine.Mode == CompressingStream.CompressionMode2.Undefined)
        {
            if (this.Engine.WantsCompression())
                this._counterDeflate = this.WriteHeader();
            else
                throw new InvalidOperationException();
        }
        this.Engine.Write(buffer, offset, count);
    }

    private int WriteHeader()
    {
        byte[] bytes1 = this.GetComment() == null ? null : HeaderEncoding.GetBytes(this.GetComment());
        byte[] bytes2 = this.GetFileName() == null ? null : HeaderEncoding.GetBytes(this.GetFileName());
        int length1 = bytes1 == null ? 0 : bytes1.Length + 1;
        int length2 = bytes2 == null ? 0 : bytes2.Length + 1;
        // The size is 10 fixed bytes plus each present string and its zero terminator, so a file
        // name "a.txt" with no comment gives 10 + 6 = 16 bytes.
        byte[] numArray = new byte[10 + length1 + length2];
        int index = 0;
        // The two gzip identification bytes 31 and 139 come first, then 8 for the deflate method.
        numArray[index++] = 31;
        numArray[index++] = 139;
        numArray[index++] = 8;
        // Flag bit 16 announces a comment and bit 8 a file name; because flags starts at 0, the
        // XOR has the same effect as setting the bit.
        byte flags = 0;
        if (this.GetComment() != null)
            flags ^= 16;
        if (this.GetFileName() != null)
            flags ^= 8;
        numArray[index++] = flags;
        if (this.GetModifiedTime() == DateTime.MinValue)
            this.SetModifiedTime(DateTime.UtcNow);
        // The timestamp is whole seconds since UnixEpoch, cast to a 32-bit int and laid out by
        // BitConverter in the machine's byte order.
        Array.Copy(BitConverter.GetBytes((int)(this.GetModifiedTime() - UnixEpoch).TotalSeconds), 0, numArray, index, 4);
        index += 4;
        // The extra-flags byte is 0, followed by 255 in the operating-system byte, which gzip uses
        // for "unknown".
        numArray[index++] = 0;
        numArray[index++] = byte.MaxValue;
        // The file name goes before the comment, which is the order gzip uses for these optional
        // fields, and each one ends with a zero byte.
        if (length2 != 0)
        {
            Array.Copy(bytes2, 0, numArray, index, length2 - 1);
            index += length2 - 1;
            numArray[index++] = 0;
        }

        if (length1 != 0)
        {
            Array.Copy(bytes1, 0, numArray, index, length1 - 1);
            index += length1 - 1;
            numArray[index] = 0;
        }

        this.Engine.BaseStream.Write(numArray, 0, numArray.Length);
        return numArray.Length;
    }

    public static byte[] CompressString(string s)
    {
        System.Text.Encoding uTf8 = System.Text.Encoding.UTF8;
        return GzipFilterStream.Compress(uTf8.GetBytes(s));
    }

    public static byte[] Compress(byte[] b)
    {
        // The gzip stream is disposed before ToArray so that the engine has finished writing;
        // ToArray still works if the MemoryStream was closed along with it.
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (Stream stream = new GzipFilterStream(memoryStream, CompressionMode4.Compress, CompressionLevel.BestCompression))
            {
                stream.Write(b, 0, b.Length);
            }

            return memoryStream.ToArray();
        }
    }

    public static string DecompressToString(byte[] compressed)
    {
        byte[] bytes = GzipFilterStream.Decompress(compressed);
        return System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
    }

    public static byte[] Decompress(byte[] compressed)
    {
        byte[] buffer = new byte[1024];
        using (MemoryStream memoryStream1 = new MemoryStream())
        {
            using (MemoryStream memoryStream2 = new MemoryStream(compressed))
            {
                using (Stream input = new GzipFilterStream(memoryStream2, CompressionMode4.Decompress))
                {
                    int count;
                    while ((count = input.Read(buffer, 0, buffer.Length)) != 0)
                        memoryStream1.Write(buffer, 0, count);
                }

                return memoryStream1.ToArray();
            }
        }
    }

    /// <summary>
    /// This hides Stream.Dispose rather than overriding it. A call made through a Stream reference
    /// reaches Stream.Dispose, which calls the overridden Close, so both routes end in
    /// ReleaseResources.
    /// </summary>
    public new void Dispose()
    {
        this.ReleaseResources(true);
        GC.SuppressFinalize((object)this);
    }
}
