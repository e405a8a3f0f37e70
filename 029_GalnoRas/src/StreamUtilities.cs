using System;
using System.IO;

static class StreamUtilities
{
    /// <summary>
    /// Reads from the current position to the end unless resetPosition rewinds to the start first.
    /// An empty remainder yields an empty array.
    /// </summary>
    internal static byte[] ReadAllBytes(Stream source, bool resetPosition)
    {
        if (source == null)
            throw new ArgumentNullException("source");
        if (!source.CanRead)
            throw new ArgumentException("", "source");
        // Rewinding needs seek support, so a forward-only stream with resetPosition set is
        // rejected before anything is read.
        if (resetPosition)
        {
            if (!source.CanSeek)
                throw new ArgumentException("", "source");
            source.Seek(0, SeekOrigin.Begin);
        }

        // allocate a 32k buffer which means that it read in 32k chunks
        byte[] buffer = new byte[32768];

        int read;
        byte[] data;
        using (MemoryStream ms = new MemoryStream())
        {
            // Only a Read returning 0 ends the loop; short reads are appended and reading goes on.
            while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                ms.Write(buffer, 0, read);
            data = ms.ToArray();
        }
        return data;
    }

    /// <summary>
    /// Copies from the source's current position to its end and leaves the destination positioned
    /// after the written bytes. Neither argument is checked for null.
    /// </summary>
    internal static void CopyStream(Stream source, Stream destination, bool resetPosition)
    {
        // save the position where the stream was before this method was called
        long position = source.CanSeek ? source.Position : 0;

        byte[] buffer = new byte[1024 * 8];

        int read = source.Read(buffer, 0, buffer.Length);
        while (read > 0)
        {
            destination.Write(buffer, 0, read);
            read = source.Read(buffer, 0, buffer.Length);
        }

        // restore the position of the stream
        if (resetPosition && source.CanSeek) 
            source.Position = position;
    }

    /// <summary>
    /// The same instance, including two nulls, compares equal. Different lengths give false before
    /// any reading. Both streams must be readable and seekable because both are rewound to 0 for
    /// the comparison.
    /// </summary>
    internal static bool StreamsEqual(Stream stream, Stream other, bool resetPosition)
    {
        if (stream == other)
            return true;

        if (stream == null)
            return false;

        if (other == null)
            return false;

        if (stream.Length != other.Length)
            return false;

        if (!stream.CanRead)
            throw new ArgumentException("", "stream");

        if (!other.CanRead)
            throw new ArgumentException("", "other");

        if (!stream.CanSeek)
            throw new ArgumentException("", "stream");

        if (!other.CanSeek)
            throw new ArgumentException("", "other");

        // Positions are captured before rewinding so they can be restored. Without resetPosition
        // both streams stay where the comparison stopped.
        long positionAtBegin = stream.Position;
        long otherPositionAtBegin = other.Position;
        stream.Position = 0;
        other.Position = 0;

        var buf1 = new byte[4096];
        var buf2 = new byte[4096];
        bool equal = true;

        do
        {
            int count1 = stream.Read(buf1, 0, 4096);
            int count2 = other.Read(buf2, 0, 4096);
            if (count1 != count2)
            {
                equal = false;
                break;
            }

            if (count1 == 0 && count2 == 0)
            {
                equal = true;
                break;
            }

            // Compares 8 bytes per step, so a full 4096-byte block takes 512 comparisons.
            int longCount = (int) Math.Ceiling(count1/8.0);
            for (int s = 0; s < longCount; ++s)
            {
                long int1 = BitConverter.ToInt64(buf1, s*8);
                long int2 = BitConverter.ToInt64(buf2, s*8);
                if (int1 != int2)
                {
                    // This break only leaves the inner loop; equal being false ends the outer loop
                    // as well.
                    equal = false;
                    break;
                }
            }
        } while (equal);

        if (resetPosition)
        {
            stream.Position = positionAtBegin;
            other.Position = otherPositionAtBegin;
        }

        return equal;
    }

    /// <summary>
    /// Writes from the current position to the end, choosing each byte by its absolute offset: even
    /// offsets get 0 and odd offsets get 1. Bytes before the current position are left as they are.
    /// </summary>
    internal static void OverwriteAndClose(Stream stream)
    {
        // Any failure while writing stops the overwrite without an exception.
        try
        {
            for (long i = stream.Position; i < stream.Length; i++)
            {
                var b = (byte) (i % 2 != 0 ? 1 : 0);
                stream.WriteByte(b);
            }
        }
        catch
        {
        }

        // Failures here are swallowed too, so the caller cannot tell whether the overwrite or the
        // dispose finished.
        try
        {
            stream.Flush();
            stream.Dispose();
        }
        catch
        {
        }
    }

    /// <summary>
    ///     Checks if <paramref name="stream" /> is a valid input stream and throws exceptions if not.
    /// </summary>
    /// <param name="stream">Input stream to be checked.</param>
    /// <param name="mandatorySeek">
    ///     Flags if method should check for random seek support or not.
    ///     If <b>false</b> seek support can be <b>true</b> or <b>false</b>.
    ///     If <b>true</b> seek support must be <b>true</b>.
    /// </param>
    /// <exception cref="System.ArgumentNullException">If <paramref name="stream" /> is <b>null</b>.</exception>
    /// <exception cref="System.ArgumentException">If <paramref name="stream" /> cannot be a valid input stream.</exception>
    public static void ValidateReadable(Stream stream, bool mandatorySeek)
    {
        // Checks run in this order, so a null, Stream.Null or unreadable stream is reported before
        // Length is read. A seekable stream that is empty or already at its end is rejected.
        if (stream == null) throw new ArgumentNullException("stream");
        if (Stream.Null == stream) throw new ArgumentException(@"Input stream cannot be a Stream.Null instance.", "stream");
        string name = stream.GetType().Name;
        if (!stream.CanRead) throw new ArgumentException(string.Format(@"{0} is not a valid readable input stream.", name), "stream");
        if (stream.CanSeek && stream.Length < 1) throw new ArgumentException(string.Format("{0} is not a valid sized input stream.\n" +
                                                                         "CanRead:{1} CanSeek:{2} CanWrite:{3}",
                                                             name, stream.CanRead, stream.CanSeek,
                                                             stream.CanWrite), "stream");
        if (stream.CanSeek && stream.Position >= stream.Length) throw new ArgumentException(string.Format("{0} does not have any bytes to read from. Position:{1}", name, stream.Position), "stream");
        if (mandatorySeek && !stream.CanSeek) throw new ArgumentException(string.Format(@"{0} does not support random seek.", name), "stream");
    }

    /// <summary>
    ///     Checks if <paramref name="stream" /> is a valid output stream and throws exceptions if not.
    /// </summary>
    /// <param name="stream">Output stream to be checked.</param>
    /// <exception cref="System.ArgumentNullException">If <paramref name="stream" /> is <b>null</b>.</exception>
    /// <exception cref="System.ArgumentException">If <paramref name="stream" /> cannot be a valid output stream.</exception>
    public static void ValidateWritable(Stream stream)
    {
        if (stream == null) throw new ArgumentNullException("stream");
        if (Stream.Null == stream) throw new ArgumentException(@"Output stream cannot be a Stream.Null instance.", "stream");
        if (!stream.CanWrite) throw new ArgumentException(@"Stream is not a valid writable output stream.", "stream");
        // An output stream must be seekable as well as writable.
        if (!stream.CanSeek) throw new ArgumentException(@"Stream is not a valid random seek output stream.", "stream");
    }
}
