/*
 * Stream utilities. TryGetBuffer exposes a MemoryStream's underlying array, and CopyStream copies
 * one stream into another in fixed chunks. CreateStream picks a temp file, a ByteBuffer2 or a
 * MemoryStream by expected size and a flag. CopyStringBuilder writes a StringBuilder's text to a
 * stream in chunks.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal static class StreamHelpers
{
    public static bool TryGetBuffer(Stream stream, out byte[] buffer)
    {
        MemoryStream memoryStream;
        buffer = null;
        var result = false;
        if ((memoryStream = stream as MemoryStream) != null)
        {
            try
            {
                // GetBuffer throws when the stream's buffer is not exposable; the catch turns that
                // into a false result. The array can be longer than the stream's Length.
                buffer = memoryStream.GetBuffer();
                result = true;
            }
            catch { }
        }

        return result;
    }

    public static void CopyStream(Stream readStream, Stream destinationStream)
    {
        // Copies 32768-byte chunks from the current positions until Read returns 0; neither stream
        // is rewound or flushed.
        var readBuffer = new byte[32768];
        int bytesRead;
        while ((bytesRead = readStream.Read(readBuffer, 0, readBuffer.Length)) > 0)
        {
            destinationStream.Write(readBuffer, 0, bytesRead);
        }
    }

    public static Stream CreateStream(long expectedLength, bool useThreadSafeMemoryStreams)
    {
        const long LimitUnmanaged = ((1024 * 1024) * 64);
        // Above 67,108,864 bytes (64 MiB) a temp file is used; exactly 64 MiB still gets a memory
        // stream.
        if (LimitUnmanaged < expectedLength)
        {
            return new TempFileStream();
        }

        if (useThreadSafeMemoryStreams)
        {
            return new ByteBuffer2();
        }

        return new MemoryStream();
    }

    public static void CopyStringBuilder(System.Text.StringBuilder builder, Stream stream)
    {
        // preallocate stream
        stream.SetLength(stream.Length + builder.Length);
        // 32767 / 3 gives 10922 chars per chunk. Example: 25000 chars are written as 10922, 10922
        // and 3156.
        const int bufferCapacity = short.MaxValue/3;
        // The writer is flushed but not disposed, so the stream stays open for the caller.
        StreamWriter writer = new StreamWriter(stream);
        var max = builder.Length;
        // An empty builder gives a zero-length buffer, so the loop is skipped and only Flush runs.
        var buffer = new char[Math.Min(max, bufferCapacity)];
        for (int index = 0; index < max; )
        {
            var count = Math.Min(buffer.Length, max - index);
            builder.CopyTo(index, buffer, 0, count);
            writer.Write(buffer, 0, count);
            index += count;
        }
        writer.Flush();
    }
}
