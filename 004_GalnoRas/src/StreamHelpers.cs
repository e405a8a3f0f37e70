/*
 * Static helpers that move data between streams, byte arrays and files. Most of them rewind the
 * streams they touch to position 0 afterwards, so callers can read from the start. Rewinding
 * silently skips null or non-seekable streams.
 */
using System;
using System.IO;

internal static class StreamHelpers
{
    internal static void CopyStreamContents(Stream source, Stream destination)
    {
        // Sizing the destination to the source length first trims any longer old content, so
        // nothing stale remains past the copied bytes. Both streams are rewound before the copy
        // and again after it.
        destination.SetLength(source.Length);
        RewindStream(source);
        RewindStream(destination);
        source.CopyTo(destination);
        RewindStream(source);
        RewindStream(destination);
    }

    /// <summary>
    /// Writes at the destination's current position, then rewinds it to 0.
    /// </summary>
    internal static void WriteBytesToStream(byte[] data, Stream destination)
    {
        destination.Write(data, 0, data.Length);
        RewindStream(destination);
    }

    internal static void CopyBytes(byte[] sourceData, byte[] targetData)
    {
        bool isSourceNull = sourceData == null;
        if (isSourceNull)
        {
            targetData = null;
        }
        else
        {
            bool needsNewArray = targetData == null || targetData.Length != sourceData.Length;
            if (needsNewArray)
            {
                targetData = new byte[sourceData.Length];
            }
            sourceData.CopyTo(targetData, 0);
        }
    }

    /// <summary>
    /// True only for a non-null stream that can both read and seek.
    /// </summary>
    internal static bool IsSeekable(Stream stream)
    {
        return stream != null && stream.CanRead && stream.CanSeek;
    }

    internal static void RewindStream(Stream stream)
    {
        // Null or non-seekable streams are left where they are, without an error.
        bool canRewind = stream != null && stream.CanSeek;
        if (canRewind)
        {
            stream.Seek(0L, SeekOrigin.Begin);
        }
    }

    /// <summary>
    /// Disposes the old stream, if any, and hands the caller a new empty MemoryStream through the
    /// ref argument.
    /// </summary>
    internal static void ResetStream(ref Stream stream)
    {
        bool hasStream = stream != null;
        if (hasStream)
        {
            stream.Dispose();
        }
        stream = new MemoryStream();
    }

    internal static byte[] ReadAllBytes(Stream source)
    {
        RewindStream(source);
        // The buffer matches the stream length, or 65536 bytes when the length is 0. A 100-byte
        // stream is read in one pass, and a zero-byte read then ends the loop.
        byte[] buffer = new byte[(source.Length > 0L) ? source.Length : 65536L];
        byte[] result;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            int count;
            while ((count = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                memoryStream.Write(buffer, 0, count);
            }
            result = memoryStream.ToArray();
        }
        return result;
    }

    /// <summary>
    /// The caller owns the returned MemoryStream, positioned at 0. FileMode.Open fails when the
    /// file doesn't exist.
    /// </summary>
    internal static Stream LoadFileToMemory(string path)
    {
        Stream stream = new MemoryStream();
        using (FileStream fileStream = new FileStream(path, FileMode.Open))
        {
            CopyStreamContents(fileStream, stream);
            RewindStream(stream);
        }
        return stream;
    }

    internal static MemoryStream ToMemoryStream(byte[] data)
    {
        MemoryStream memoryStream = new MemoryStream();
        WriteBytesToStream(data, memoryStream);
        RewindStream(memoryStream);
        return memoryStream;
    }

    internal static void SaveStreamToFile(Stream source, string fileName)
    {
        // OpenOrCreate keeps an existing file, but the SetLength in CopyStreamContents resizes it
        // to the source length.
        using (FileStream fileStream = new FileStream(fileName, FileMode.OpenOrCreate))
        {
            CopyStreamContents(source, fileStream);
            RewindStream(source);
        }
    }

    internal static void SaveBytesToFile(byte[] data, string fileName)
    {
        // FileMode.Create truncates an existing file before writing.
        using (FileStream fileStream = new FileStream(fileName, FileMode.Create))
        {
            WriteBytesToStream(data, fileStream);
        }
    }
}
