/*
 * A Stream that cannot seek and hands reading, writing and flushing to a DeflateStreamNative,
 * which is always set to the zlib format. It also has static helpers that compress or decompress
 * whole strings or byte arrays. Every constructor leads to the four-argument one, which uses the
 * default strength and leaveOpen false unless these are given. Most members throw
 * ObjectDisposedException once Close or Dispose has run. The getters for cipher settings, buffer
 * size, byte counts and Position skip that check. The static factory methods are passed to
 * DeflateStreamNative as callbacks, so its helpers wrap their streams in this type.
 */
using System;
using System.IO;

internal sealed class CompressionStream : Stream, IDisposable
{
    [MarkerAttribute5]
    internal DeflateStreamNative deflateStreamNative;
    private Boolean isDisposed;

    public CompressionStream(Stream innerStream, CompressionDirection compressionMethod) : this(innerStream, compressionMethod, CompressionStrength.Default, false)
    {
    }

    public CompressionStream(Stream innerStream, CompressionDirection compressionMethod, CompressionStrength compressionLevel) : this(innerStream, compressionMethod, compressionLevel, false)
    {
    }

    public CompressionStream(Stream innerStream, CompressionDirection compressionMethod, bool leaveOpen) : this(innerStream, compressionMethod, CompressionStrength.Default, leaveOpen)
    {
    }

    public CompressionStream(Stream innerStream, CompressionDirection compressionMethod, CompressionStrength compressionLevel, bool leaveOpen)
    {
        // The format is zlib for every instance; only direction, strength and leaveOpen vary.
        deflateStreamNative = new DeflateStreamNative(innerStream, compressionMethod, compressionLevel, DeflateFormat.Zlib, leaveOpen);
    }

    public CipherSettings GetCipherSettings()
    {
        return deflateStreamNative.cipherSettings;
    }

    public void SetCipherSettings(CipherSettings value)
    {
        if (isDisposed)
        {
            throw new ObjectDisposedException(StringTable.GetString(1523556155));
        }

        deflateStreamNative.cipherSettings = value;
    }

    public Int32 GetBufferSize()
    {
        return deflateStreamNative.cachingSize;
    }

    public void SetBufferSize(Int32 cachingSize)
    {
        if (isDisposed)
        {
            throw new ObjectDisposedException(StringTable.GetString(1523556155));
        }
        // Resizing is refused once the native stream has a sourceStream, so the size must be set
        // while that field is still null.
        if (deflateStreamNative.sourceStream != null)
        {
            throw new CodecException4(StringTable.GetString(1523547311));
        }
        // The smallest size allowed is 128 bytes; e.g. 64 is rejected with a formatted message,
        // while 128 is accepted.
        if (cachingSize < 128)
        {
            throw new CodecException4(string.Format(StringTable.GetString(1523556138), cachingSize, 128));
        }

        deflateStreamNative.cachingSize = cachingSize;
    }

    public long GetCompressedBytes()
    {
        return deflateStreamNative.resultStream.GetTotalIn();
    }

    public long GetUncompressedBytes()
    {
        return deflateStreamNative.resultStream.GetTotalOut();
    }

    /// <summary>
    /// Closing marks the stream as disposed. A second Close or Dispose does nothing because Release
    /// checks isDisposed first.
    /// </summary>
    public override void Close()
    {
        Release(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// With disposing false, Release would only set the flag without closing the native stream;
    /// every caller here passes true.
    /// </summary>
    private void Release(bool disposing)
    {
        if (!isDisposed)
        {
            if (disposing && deflateStreamNative != null)
            {
                deflateStreamNative.Close();
            }

            isDisposed = true;
        }
    }

    public override bool CanRead
    {
        get
        {
            if (isDisposed)
            {
                throw new ObjectDisposedException(StringTable.GetString(1523556155));
            }

            return deflateStreamNative.resultDataStream.CanRead;
        }
    }

    public override bool CanSeek
    {
        get
        {
            // Because seeking is unsupported, Length, Seek, SetLength and the Position setter all
            // throw NotSupportedException.
            return false;
        }
    }

    public override bool CanWrite
    {
        get
        {
            if (isDisposed)
            {
                throw new ObjectDisposedException(StringTable.GetString(1523556155));
            }

            return deflateStreamNative.resultDataStream.CanWrite;
        }
    }

    public override void Flush()
    {
        if (isDisposed)
        {
            throw new ObjectDisposedException(StringTable.GetString(1523556155));
        }

        deflateStreamNative.Flush();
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
            // Reports the codec's output total while compressing and its input total while
            // decompressing; any other mode gives 0.
            if (deflateStreamNative.mode == DeflateStreamNative.StreamMode.Compress)
            {
                return deflateStreamNative.resultStream.GetTotalOut();
            }
            else if (deflateStreamNative.mode == DeflateStreamNative.StreamMode.Decompress)
            {
                return deflateStreamNative.resultStream.GetTotalIn();
            }
            else
            {
                return 0L;
            }
        }

        set
        {
            throw new NotSupportedException();
        }
    }

    public override int Read(byte[] array, int startIndex, int length)
    {
        if (isDisposed)
        {
            throw new ObjectDisposedException(StringTable.GetString(1523556155));
        }

        // Returns whatever count the native stream reports; this class adds only the disposal
        // check.
        return deflateStreamNative.Read(array, startIndex, length);
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotSupportedException();
    }

    public override void SetLength(long value)
    {
        throw new NotSupportedException();
    }

    public override void Write(byte[] array, int startIndex, int length)
    {
        if (isDisposed)
        {
            throw new ObjectDisposedException(StringTable.GetString(1523556155));
        }

        deflateStreamNative.Write(array, startIndex, length);
    }

    public void WriteFromSource(TempFileStream2 elem, Int32 dataNumber, Int32 endianness)
    {
        if (isDisposed)
        {
            throw new ObjectDisposedException(StringTable.GetString(1523556155));
        }

        // Forwards the temp-file source, count and endianness unchanged to the native stream's
        // WritePixels.
        deflateStreamNative.WritePixels(elem, dataNumber, endianness);
    }

    public static Byte[] CompressString(string text)
    {
        // CreateCompressStream is the callback DeflateStreamNative uses to wrap its buffer, so the
        // text goes through a CompressionStream.
        return DeflateStreamNative.Compress(text, CreateCompressStream);
    }

    public static Byte[] CompressBytes(Byte[] buffer)
    {
        return DeflateStreamNative.Compress(buffer, CreateCompressStream);
    }

    public static string DecompressToString(Byte[] data)
    {
        return DeflateStreamNative.Decompress(data, CreateDecompressStream);
    }

    public static Byte[] DecompressBytes(Byte[] data)
    {
        return DeflateStreamNative.DecompressBytes(data, CreateDecompressStream);
    }

    /// <summary>
    /// Uses the three-argument constructor, so leaveOpen is false for streams made here.
    /// </summary>
    internal static Stream CreateCompressStream(Stream stream, CompressionDirection method, CompressionStrength level)
    {
        CompressionStream result;

        result = new CompressionStream(stream, method, level);

        return result;
    }

    internal static Stream CreateDecompressStream(Stream stream, CompressionDirection method)
    {
        CompressionStream result;

        result = new CompressionStream(stream, method);

        return result;
    }

    /// <summary>
    /// The new keyword hides Stream.Dispose. A call through a Stream reference runs Stream.Dispose,
    /// which calls the overridden Close, so both paths reach Release.
    /// </summary>
    public new void Dispose()
    {
        Release(true);
        GC.SuppressFinalize(this);
    }
}
