using System;
using System.IO;

/// <summary>
/// Each method takes any object but only works with a Stream. Anything else, including null, throws
/// ArgumentException.
/// </summary>
internal sealed class StreamAccessor
{
    /// <exception cref="ArgumentException"><paramref name="objStream"/> is not a stream.</exception>
    public int ReadBytes(object objStream, byte[] buf, int offset, int count)
    {
        Stream stream = objStream as Stream;

        if (!(objStream is Stream))
            throw new ArgumentException("Unsupported type for read stream");

        // Returns the number of bytes actually read. This can be less than count, and it is 0 at
        // the end of the stream.
        return stream.Read(buf, offset, count);
    }

    /// <exception cref="ArgumentException"><paramref name="objStream"/> is not a stream.</exception>
    public void WriteBytes(object objStream, byte[] buf, int offset, int count)
    {
        Stream stream = objStream as Stream;

        if (!(objStream is Stream))
            throw new ArgumentException("Unsupported type for write stream");

        stream.Write(buf, offset, count);
    }

    /// <exception cref="ArgumentException"><paramref name="objStream"/> is not a stream.</exception>
    public long SeekStream(object objStream, long offset, SeekOrigin origin)
    {
        Stream stream = objStream as Stream;

        if (!(objStream is Stream))
            throw new ArgumentException("Unsupported type for read stream");

        // An offset of -1 from the beginning returns -1 without seeking.
        if (offset == -1 && origin == SeekOrigin.Begin)
            return -1;

        return stream.Seek(offset, origin);
    }

    /// <exception cref="ArgumentException"><paramref name="objStream"/> is not a stream.</exception>
    public void CloseStream(object objStream)
    {
        Stream stream = objStream as Stream;

        if (!(objStream is Stream))
            throw new ArgumentException("Unsupported type for read stream");

        stream.Close();
    }

    /// <exception cref="ArgumentException"><paramref name="objStream"/> is not a stream.</exception>
    public long GetLength(object objStream)
    {
        Stream stream = objStream as Stream;

        if (!(objStream is Stream))
            throw new ArgumentException("Unsupported type for read stream");

        // Length throws NotSupportedException on streams that cannot seek.
        return stream.Length;
    }
}
