/*
 * Wraps a deflate engine set up for gzip framing. On the write side it adds the gzip member
 * header; on the read side it captures the file name and comment. On the first Write the header
 * goes straight to the base stream, and all data then passes to the engine. When reading, the
 * engine parses the header, and the name and comment are copied here after the first Read. Name,
 * comment, strategy and buffer size must be set before data flows, and closing records the
 * engine's checksum. Static helpers compress and decompress whole byte arrays or UTF-8 strings.
 */
using System;
using System.IO;
using System.Text;

internal sealed class GzipCompressionStream : Stream, IDisposable
{
    /// <summary>
    /// Size of the header this stream wrote; in write mode it is added to the compressed byte count
    /// to give Position.
    /// </summary>
    private int headerBytesWritten;
    internal DeflateStreamWrapper deflateEngine;
    private bool disposed;
    /// <summary>
    /// Set after the first Read so the engine's parsed name and comment are copied only once.
    /// </summary>
    private bool headerRead;
    private string fileName;
    private string comment;
    private int checksum;
    /// <summary>
    /// MinValue means unset; EmitHeader replaces it with the current UTC time.
    /// </summary>
    private DateTime modifiedTime = DateTime.MinValue;
    /// <summary>
    /// Reference point for the header's modification time, which is stored as whole seconds counted
    /// from this instant.
    /// </summary>
    internal static DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, System.Globalization.CultureInfo.InvariantCulture.Calendar);
    internal static Encoding headerEncoding = EncodingHelper.GetEncodingByName(StringTable.GetString(1522677852));
    public GzipCompressionStream(Stream stream, CompressionDirection direction) : this(stream, direction, CompressionStrength.Default, false)
    {
    }

    public GzipCompressionStream(Stream stream, CompressionDirection direction, CompressionStrength strength) : this(stream, direction, strength, false)
    {
    }

    public GzipCompressionStream(Stream stream, CompressionDirection direction, bool leaveOpen) : this(stream, direction, CompressionStrength.Default, leaveOpen)
    {
    }

    public GzipCompressionStream(Stream stream, CompressionDirection direction, CompressionStrength strength, bool leaveOpen)
    {
        deflateEngine = new DeflateStreamWrapper(stream, direction, strength, CodecOptions2.Gzip, leaveOpen);
    }

    public string GetComment()
    {
        return comment;
    }

    public void SetComment(string value)
    {
        if (disposed)
        {
            throw new ObjectDisposedException(StringTable.GetString(1523547983));
        }

        comment = value;
    }

    public string GetFileName()
    {
        return fileName;
    }

    public void SetFileName(string value)
    {
        if (disposed)
        {
            throw new ObjectDisposedException(StringTable.GetString(1523547983));
        }

        fileName = value;
        if (fileName == null)
        {
            return;
        }

        // If the name contains the first marker string, forward slashes become backslashes before
        // the checks below.
        if (fileName.IndexOf(StringTable.GetString(1522870010)) != -1)
        {
            fileName = fileName.Replace('/', '\\');
        }

        // A name that ends in the second marker has no file part to keep, so it is rejected. A
        // name that only contains the marker is cut down to its last path component with
        // Path.GetFileName.
        if (fileName.EndsWith(StringTable.GetString(1522944738)))
        {
            throw new InvalidOperationException(StringTable.GetString(1523547966));
        }

        if (fileName.IndexOf(StringTable.GetString(1522944738)) != -1)
        {
            fileName = Path.GetFileName(fileName);
        }
    }

    public int GetChecksum()
    {
        return checksum;
    }

    public CompressionStrategy GetCompressionLevel()
    {
        return deflateEngine.strategy;
    }

    public void SetCompressionLevel(CompressionStrategy value)
    {
        if (disposed)
        {
            throw new ObjectDisposedException(StringTable.GetString(1523547983));
        }

        deflateEngine.strategy = value;
    }

    public int GetBufferSize()
    {
        return deflateEngine.bufferSize;
    }

    public void SetBufferSize(int size)
    {
        if (disposed)
        {
            throw new ObjectDisposedException(StringTable.GetString(1523547983));
        }

        // The size can change only before the engine has allocated its working buffer, and it must
        // be at least 128; for example, 64 throws and 128 is accepted.
        if (deflateEngine.workingBuffer != null)
        {
            throw new CodecException4(StringTable.GetString(1523547311));
        }
        else if (size < 128)
        {
            throw new CodecException4(string.Format(StringTable.GetString(1523548022), size));
        }

        deflateEngine.bufferSize = size;
    }

    public long GetTotalBytesIn()
    {
        return deflateEngine.deflater.GetTotalIn();
    }

    public long GetTotalBytesOut()
    {
        return deflateEngine.deflater.GetTotalOut();
    }

    public override void Close()
    {
        ReleaseResources(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Runs only once, and later calls return at once. The checksum is read after the engine is
    /// closed, so it covers all the data that passed through.
    /// </summary>
    protected void ReleaseResources(bool disposing)
    {
        if (disposed)
        {
            return;
        }

        if (disposing && deflateEngine != null)
        {
            deflateEngine.Close();
            checksum = deflateEngine.GetChecksum();
        }

        disposed = true;
    }

    public override bool CanRead
    {
        get
        {
            if (disposed)
            {
                throw new ObjectDisposedException(StringTable.GetString(1523547983));
            }

            return deflateEngine.baseStream.CanRead;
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
            if (disposed)
            {
                throw new ObjectDisposedException(StringTable.GetString(1523547983));
            }

            return deflateEngine.baseStream.CanWrite;
        }
    }

    public override void Flush()
    {
        if (disposed)
        {
            throw new ObjectDisposedException(StringTable.GetString(1523547983));
        }

        deflateEngine.Flush();
    }

    public override long Length
    {
        get
        {
            throw new NotSupportedException();
        }
    }

    public override long Position
    {
        get
        {
            // In write mode, Position counts output bytes plus this stream's header. In read mode
            // it counts input consumed plus the header length the engine parsed. Before any data
            // moves, Position is 0.
            switch (deflateEngine.state)
            {
                case DeflateStreamWrapper.StreamState.Writer:
                    return deflateEngine.deflater.GetTotalOut() + headerBytesWritten;
                case DeflateStreamWrapper.StreamState.Reader:
                    return deflateEngine.deflater.GetTotalIn() + deflateEngine.headerLength;
                default:
                    return 0;
            }
        }

        set
        {
            throw new NotSupportedException();
        }
    }

    public DateTime GetModifiedTime()
    {
        return modifiedTime;
    }

    public void SetModifiedTime(DateTime value)
    {
        modifiedTime = value;
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        if (disposed)
        {
            throw new ObjectDisposedException(StringTable.GetString(1523547983));
        }

        int bytesRead = deflateEngine.Read(buffer, offset, count);
        // By the time the first Read returns, the engine has parsed the header, so its name and
        // comment are copied then. They go through the setters, so the same name rules apply.
        if (!headerRead)
        {
            headerRead = true;
            SetFileName(deflateEngine.fileName);
            SetComment(deflateEngine.comment);
        }

        return bytesRead;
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
        if (disposed)
        {
            throw new ObjectDisposedException(StringTable.GetString(1523547983));
        }

        // On the first Write the engine's state is still undefined. The header must reach the base
        // stream before any compressed bytes, and writing to a stream opened for decompression
        // throws.
        if (deflateEngine.state == DeflateStreamWrapper.StreamState.Undefined)
        {
            if (deflateEngine.IsCompressMode())
            {
                headerBytesWritten = EmitHeader();
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        deflateEngine.Write(buffer, offset, count);
    }

    private int EmitHeader()
    {
        // Each optional field takes its encoded length plus one byte for the zero terminator.
        byte[] commentBytes = GetComment() == null ? null : headerEncoding.GetBytes(GetComment());
        byte[] fileNameBytes = GetFileName() == null ? null : headerEncoding.GetBytes(GetFileName());
        int commentLength = commentBytes == null ? 0 : (commentBytes.Length + 1);
        int fileNameLength = fileNameBytes == null ? 0 : (fileNameBytes.Length + 1);
        // Ten fixed bytes plus the optional fields; a 5-byte file name and no comment give 10 + 6
        // = 16 bytes.
        byte[] header = new byte[10 + commentLength + fileNameLength];
        int position = 0;
        header[position++] = 31;
        header[position++] = 139;
        header[position++] = (byte)8;
        byte flags = (byte)0;
        // Bit 16 marks a comment and bit 8 a file name; since flags starts at zero, XOR simply
        // sets each bit.
        if (GetComment() != null)
        {
            flags = (byte)(flags ^ (byte)16);
        }

        if (GetFileName() != null)
        {
            flags = (byte)(flags ^ (byte)8);
        }

        header[position++] = flags;
        // An unset time is filled in here, so afterwards the stored modified time matches what was
        // written.
        if (GetModifiedTime() == DateTime.MinValue)
        {
            SetModifiedTime(DateTime.UtcNow);
        }

        // Seconds since UnixEpoch, truncated to int and written as four bytes in BitConverter's
        // byte order.
        Array.Copy(BitConverter.GetBytes((int)(GetModifiedTime() - UnixEpoch).TotalSeconds), 0, header, position, 4);
        position += 4;
        header[position++] = (byte)0;
        header[position++] = (byte)255;
        //// filename
        if (fileNameLength != 0)
        {
            // The file name comes before the comment, and each is followed by a zero byte.
            Array.Copy(fileNameBytes, 0, header, position, fileNameLength - 1);
            position += fileNameLength - 1;
            header[position++] = 0;
        }

        //// comment
        if (commentLength != 0)
        {
            Array.Copy(commentBytes, 0, header, position, commentLength - 1);
            position += commentLength - 1;
            // This is the last byte of the array, so no increment is needed because nothing
            // follows.
            header[position] = 0;
        }

        // Written straight to the base stream, bypassing the deflater, and counted separately for
        // Position.
        deflateEngine.baseStream.Write(header, 0, header.Length);
        return header.Length;
    }

    public static byte[] CompressString(string text)
    {
        return CompressBytes(Encoding.UTF8.GetBytes(text));
    }

    public static byte[] CompressBytes(byte[] data)
    {
        using (var output = new MemoryStream())
        {
            // The inner using must end before ToArray, because disposing the compressor closes its
            // engine before the output is read.
            using (var compressor = new GzipCompressionStream(output, CompressionDirection.Compress, CompressionStrength.BestCompression))
            {
                compressor.Write(data, 0, data.Length);
            }

            return output.ToArray();
        }
    }

    public static string DecompressToString(byte[] data)
    {
        byte[] bytes = DecompressBytes(data);
        return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
    }

    public static byte[] DecompressBytes(byte[] data)
    {
        // Reads in 1024-byte chunks until Read returns 0, appending each chunk to the output.
        byte[] buffer = new byte[1024];
        using (var output = new MemoryStream())
        {
            using (var input = new MemoryStream(data))
            {
                using (var decompressor = new GzipCompressionStream(input, CompressionDirection.Decompress))
                {
                    int bytesRead;
                    while ((bytesRead = decompressor.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        output.Write(buffer, 0, bytesRead);
                    }
                }

                return output.ToArray();
            }
        }
    }

    public void Dispose()
    {
        ReleaseResources(true);
        GC.SuppressFinalize(this);
    }
}
