/*
 * Offers stream helpers for reading a whole stream into bytes, copying between streams and
 * comparing two streams by content. It also pads out and closes a stream and checks an input
 * document stream before use. Each helper works directly on the Stream passed in and moves its
 * position. AreStreamsEqual can restore the original positions on request. CopyStream always
 * leaves the destination at zero.
 */
using System;
using System.IO;

internal static class StreamUtilities
{
    /// <summary>
    /// Reads from the current position unless seekToBegin is set, which requires a seekable stream.
    /// Data is read in 32 KB chunks until Read returns 0.
    /// </summary>
    internal static byte[] ReadAllBytes(Stream sourceStream, bool seekToBegin)
    {
        if (sourceStream == null)
        {
            throw new ArgumentNullException("sourceStream");
        }
        if (!sourceStream.CanRead)
        {
            throw new ArgumentException("Input stream should be readable", "sourceStream");
        }
        if (seekToBegin)
        {
            if (!sourceStream.CanSeek)
            {
                throw new ArgumentException("Input stream should be seekable", "sourceStream");
            }
            sourceStream.Seek(0L, SeekOrigin.Begin);
        }
        byte[] buffer = new byte[32768];
        using (MemoryStream output = new MemoryStream())
        {
            int read;
            while ((read = sourceStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, read);
            }
            return output.ToArray();
        }
    }

    /// <summary>
    /// The destination is written from position 0, so existing bytes are overwritten, and bytes
    /// beyond the copied length are left as they were. Both streams are rewound afterwards when
    /// rewindSource is set. The destination is rewound in every case.
    /// </summary>
    internal static void CopyStream(Stream source, Stream destination, bool rewindSource)
    {
        if (rewindSource)
        {
            source.Position = 0L;
        }
        destination.Position = 0L;
        byte[] buffer = new byte[8192];
        int read = source.Read(buffer, 0, buffer.Length);
        while (read > 0)
        {
            destination.Write(buffer, 0, read);
            read = source.Read(buffer, 0, buffer.Length);
        }
        if (rewindSource)
        {
            source.Position = 0L;
        }
        destination.Position = 0L;
    }

    internal static bool AreStreamsEqual(Stream first, Stream second, bool restorePositions)
    {
        // The same reference, including two nulls, counts as equal, while one null or differing
        // lengths count as unequal. These checks all run before the readable and seekable checks.
        if (first == second)
        {
            return true;
        }
        if (first == null)
        {
            return false;
        }
        if (second == null)
        {
            return false;
        }
        if (first.Length != second.Length)
        {
            return false;
        }
        if (!first.CanRead)
        {
            throw new ArgumentException("First stream should be readable", "first");
        }
        if (!second.CanRead)
        {
            throw new ArgumentException("Second stream should be readable", "second");
        }
        if (!first.CanSeek)
        {
            throw new ArgumentException("First stream should be seekable", "first");
        }
        if (!second.CanSeek)
        {
            throw new ArgumentException("Second stream should be seekable", "second");
        }
        long firstPosition = first.Position;
        long secondPosition = second.Position;
        first.Position = 0L;
        second.Position = 0L;
        byte[] firstBuffer = new byte[4096];
        byte[] secondBuffer = new byte[4096];
        bool equal = true;
        // Reads both streams from the start in 4 KB chunks. It stops with false when the chunk
        // sizes differ or any 8-byte word differs. It stops with true when both streams reach the
        // end together.
        while (true)
        {
            int firstRead = first.Read(firstBuffer, 0, 4096);
            int secondRead = second.Read(secondBuffer, 0, 4096);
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
                // Compares eight bytes at a time, rounding up a partial word. For example, a full
                // 4096-byte chunk takes 512 comparisons, and a 10-byte chunk takes 2.
                int blocks = (int)Math.Ceiling(firstRead / 8d);
                for (int i = 0; i < blocks; i++)
                {
                    long firstValue = BitConverter.ToInt64(firstBuffer, i * 8);
                    long secondValue = BitConverter.ToInt64(secondBuffer, i * 8);
                    if (firstValue != secondValue)
                    {
                        equal = false;
                        break;
                    }
                }
                if (equal)
                {
                    continue;
                }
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

    /// <summary>
    /// Fills the stream from its current position to its end with bytes alternating by position
    /// parity, then flushes and disposes it. Errors in either step are swallowed. For example,
    /// position 5 and length 8 write 1, 0, 1.
    /// </summary>
    internal static void FinalizeStream(Stream stream)
    {
        try
        {
            long position = stream.Position;
            while (position < stream.Length)
            {
                stream.WriteByte(position % 2L == 0L ? (byte)0 : (byte)1);
                position++;
            }
        }
        catch
        {
        }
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
    /// Checks run in order: null, Stream.Null, empty, position, readable, then seekable if
    /// required. The position check demands at least two unread bytes. With length 10, position 8
    /// is rejected and position 7 passes.
    /// </summary>
    internal static void ValidateInputStream(Stream inputDocument, bool requireSeekable)
    {
        if (inputDocument == null)
        {
            throw new ArgumentNullException("inputDocument", "Input document stream should not be NULL");
        }
        if (inputDocument == Stream.Null)
        {
            throw new ArgumentException("Input document stream cannot be a null-stream (with no backing store)", "inputDocument");
        }
        if (inputDocument.Length < 1L)
        {
            throw new ArgumentException("Input document stream has a zero length", "inputDocument");
        }
        if (inputDocument.Position >= inputDocument.Length - 1L)
        {
            throw new ArgumentException("Position in the input document stream points to the last byte", "inputDocument");
        }
        if (!inputDocument.CanRead)
        {
            throw new ArgumentException("Input document stream should be readable", "inputDocument");
        }
        if (requireSeekable && !inputDocument.CanSeek)
        {
            throw new ArgumentException("Input document stream should be seekable", "inputDocument");
        }
    }
}
