/*
 * Static helpers for working with streams: reading a whole stream into an array, copying one
 * stream into another, comparing two streams, overwriting and disposing a stream, and checking
 * that input and output streams are usable. The reading, copying and comparing helpers work in
 * fixed-size chunks until Read returns zero. The validators throw ArgumentNullException or
 * ArgumentException before any data is touched.
 */
using System;
using System.IO;

internal static class StreamGuard
{
    internal static byte[] ReadAllBytes(Stream sourceStream, bool fromBeginning)
    {
        if (sourceStream == null)
            throw new ArgumentNullException("sourceStream");
        if (!sourceStream.CanRead)
            throw new ArgumentException("Input stream should be readable", "sourceStream");
        // Rewinding requires seeking. Without fromBeginning, only the bytes from the current
        // position to the end are returned.
        if (fromBeginning)
        {
            if (!sourceStream.CanSeek)
                throw new ArgumentException("Input stream should be seekable", "sourceStream");
            sourceStream.Seek(0, SeekOrigin.Begin);
        }

        byte[] buffer = new byte[32768];
        using (var memoryStream = new MemoryStream())
        {
            int read;
            while ((read = sourceStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                memoryStream.Write(buffer, 0, read);
            }
            return memoryStream.ToArray();
        }
    }

    internal static void CopyStream(Stream source, Stream destination, bool rewindSource)
    {
        if (rewindSource)
            source.Position = 0;
        // The destination is rewound before writing, so the copy overwrites it from the start. Any
        // existing bytes beyond the copied length remain in place.
        destination.Position = 0;

        byte[] buffer = new byte[8192];
        int read = source.Read(buffer, 0, buffer.Length);
        while (read > 0)
        {
            destination.Write(buffer, 0, read);
            read = source.Read(buffer, 0, buffer.Length);
        }

        // Afterwards the destination, and the source too when rewindSource is set, sits at
        // position 0, ready to be read.
        if (rewindSource)
            source.Position = 0;
        destination.Position = 0;
    }

    internal static bool StreamsEqual(Stream first, Stream second, bool restorePositions)
    {
        // The same reference, including two nulls, counts as equal. Lengths are compared before
        // readability and seekability are checked, so streams of different lengths return false
        // without that validation.
        if (first == second)
            return true;
        if (first == null)
            return false;
        if (second == null)
            return false;
        if (first.Length != second.Length)
            return false;
        if (!first.CanRead)
            throw new ArgumentException("First stream should be readable", "first");
        if (!second.CanRead)
            throw new ArgumentException("Second stream should be readable", "second");
        if (!first.CanSeek)
            throw new ArgumentException("First stream should be seekable", "first");
        if (!second.CanSeek)
            throw new ArgumentException("Second stream should be seekable", "second");

        // The positions are saved so they can be restored, and the comparison always starts from
        // position 0.
        long firstPosition = first.Position;
        long secondPosition = second.Position;
        first.Position = 0;
        second.Position = 0;

        byte[] firstBuffer = new byte[4096];
        byte[] secondBuffer = new byte[4096];
        bool equal = true;
        while (true)
        {
            int firstRead = first.Read(firstBuffer, 0, 4096);
            int secondRead = second.Read(secondBuffer, 0, 4096);
            // Different read counts end the loop as unequal. Both counts being zero means both
            // streams ended together, which counts as equal.
            if (firstRead != secondRead)
            {
                equal = false;
            }
            else if (firstRead == 0 && secondRead == 0)
            {
                equal = true;
            }
            else
            {
                // The buffers are compared eight bytes at a time: a full read of 4096 bytes gives
                // 512 comparisons, and a read of 10 bytes gives Ceiling(10/8) = 2.
                int chunkCount = (int)Math.Ceiling(firstRead / 8d);
                for (int i = 0; i < chunkCount; i++)
                {
                    if (BitConverter.ToInt64(firstBuffer, i * 8) != BitConverter.ToInt64(secondBuffer, i * 8))
                    {
                        equal = false;
                        break;
                    }
                }
                // A matching chunk continues with the next read, while a mismatch falls through to
                // the break.
                if (equal)
                    continue;
            }
            break;
        }

        if (restorePositions)
        {
            first.Position = firstPosition;
            second.Position = secondPosition;
        }
        return equal;
    }

    internal static void WipeAndDispose(Stream stream)
    {
        try
        {
            // Writes alternating bytes from the current position to the end: even positions get 0
            // and odd positions get 1. Failures while writing, flushing or disposing are swallowed
            // separately, so flushing and disposal are still attempted.
            for (long position = stream.Position; position < stream.Length; position++)
            {
                stream.WriteByte(position % 2 == 0 ? (byte)0 : (byte)1);
            }
        }
        catch
        {
        }

        try
        {
            stream.Flush();
        }
        catch
        {
        }

        try
        {
            stream.Dispose();
        }
        catch
        {
        }
    }

    public static void ValidateReadableStream(Stream stream, bool requireSeekable)
    {
        if (stream == null)
            throw new ArgumentNullException("stream", "Input stream should not be NULL");
        // Stream.Null is rejected by reference because it has no backing store.
        if (stream == Stream.Null)
            throw new ArgumentException("Input stream cannot be a null-stream (with no backing store)", "stream");
        if (!stream.CanRead)
            throw new ArgumentException("Input stream should be readable", "stream");
        // The length and position checks apply only to seekable streams. For example, position 10
        // in a 10-byte stream is rejected, while a non-seekable stream fails only when
        // requireSeekable is set.
        if (stream.CanSeek && stream.Length < 1)
            throw new ArgumentException(string.Format("Input stream has a zero length. CanRead: {0}; CanSeek: {1}; CanWrite: {2}", stream.CanRead, stream.CanSeek, stream.CanWrite), "stream");
        if (stream.CanSeek && stream.Position >= stream.Length)
            throw new ArgumentException(string.Format("Position in the input stream ({0}) points to the last byte", stream.Position), "stream");
        if (requireSeekable && !stream.CanSeek)
            throw new ArgumentException("Input stream should be seekable", "stream");
    }

    public static void ValidateWritableStream(Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException("stream", "Output stream should not be NULL");
        if (stream == Stream.Null)
            throw new ArgumentException("Output stream cannot be a null-stream (with no backing store)", "stream");
        if (!stream.CanWrite)
            throw new ArgumentException("Output stream should be writable", "stream");
        // Unlike input streams, output streams must always be seekable.
        if (!stream.CanSeek)
            throw new ArgumentException("Output stream should be seekable", "stream");
    }
}
