using System.IO;

/// <summary>
/// Helper methods for streams, byte arrays and files.
/// </summary>
internal static class StreamHelper
{
    /// <summary>
    /// Copies the whole source stream into the destination stream and rewinds both.
    /// </summary>
    internal static void Copy(Stream source, Stream destination)
    {
        // Setting the length first cuts a longer destination down to the source size. Reading
        // Length requires a source that supports seeking.
        destination.SetLength(source.Length);
        RewindIfSeekable(source);
        RewindIfSeekable(destination);
        source.CopyTo(destination);
        // Both streams are left at position 0 so callers can read them from the start.
        RewindIfSeekable(source);
        RewindIfSeekable(destination);
    }

    /// <summary>
    /// Writes the bytes to the stream and rewinds it.
    /// </summary>
    internal static void WriteBytesToStream(byte[] bytes, Stream stream)
    {
        // The bytes are written at the current position, and the stream is then rewound to 0.
        stream.Write(bytes, 0, bytes.Length);
        RewindIfSeekable(stream);
    }

    /// <summary>
    /// Copies the source bytes into the destination array.
    /// </summary>
    internal static void CopyBytes(byte[] source, byte[] destination)
    {
        if (source == null)
        {
            destination = null;
            return;
        }
        if (destination == null || destination.Length != source.Length)
        {
            destination = new byte[source.Length];
        }
        source.CopyTo(destination, 0);
    }

    /// <summary>
    /// Gets a value indicating whether the stream can be read and sought.
    /// </summary>
    internal static bool IsReadable(Stream stream)
    {
        if (stream == null || !stream.CanRead)
        {
            return false;
        }
        // The stream must support both reading and seeking; null gives false.
        return stream.CanSeek;
    }

    /// <summary>
    /// Detects the format of the document in the stream.
    /// </summary>
    internal static DocumentFormat2 ParseFromStream(Stream stream, string password)
    {
        StreamSource source = new StreamSource(stream);
        FileFormatDetector detector = new FileFormatDetector();
        DocumentFormat2 format = detector.DetectWithPassword(source, password);
        // Detection moves the stream position, so the stream is rewound before the caller reads
        // it.
        RewindIfSeekable(stream);
        return format;
    }

    /// <summary>
    /// Moves the stream to its beginning when it can be sought.
    /// </summary>
    internal static void RewindIfSeekable(Stream stream)
    {
        if (stream != null && stream.CanSeek)
        {
            stream.Seek(0L, SeekOrigin.Begin);
        }
    }

    /// <summary>
    /// Disposes the stream and replaces it by an empty memory stream.
    /// </summary>
    internal static void ResetToMemory(ref Stream stream)
    {
        if (stream != null)
        {
            stream.Dispose();
        }
        // The caller's variable now refers to a new stream; the old one is disposed and must not
        // be used.
        stream = new MemoryStream();
    }

    /// <summary>
    /// Reads the whole stream from its beginning.
    /// </summary>
    internal static byte[] ReadAllBytes(Stream stream)
    {
        RewindIfSeekable(stream);
        // The buffer holds the whole stream when its length is known, otherwise 64 KiB. Reading
        // loops until Read returns 0, since one call may return fewer bytes. Example: a 10-byte
        // stream uses a 10-byte buffer.
        byte[] buffer = new byte[stream.Length > 0L ? stream.Length : 65536L];
        using (MemoryStream result = new MemoryStream())
        {
            int read;
            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                result.Write(buffer, 0, read);
            }
            return result.ToArray();
        }
    }

    /// <summary>
    /// Loads the file into a memory stream.
    /// </summary>
    internal static Stream LoadFileToMemory(string path)
    {
        Stream memory = new MemoryStream();
        // The file must already exist. It is closed before returning, and the memory stream is
        // left at position 0.
        using (FileStream file = new FileStream(path, FileMode.Open))
        {
            Copy(file, memory);
            RewindIfSeekable(memory);
        }
        return memory;
    }

    /// <summary>
    /// Creates a memory stream holding the bytes.
    /// </summary>
    internal static MemoryStream ToMemoryStream(byte[] bytes)
    {
        MemoryStream memory = new MemoryStream();
        WriteBytesToStream(bytes, memory);
        RewindIfSeekable(memory);
        return memory;
    }

    /// <summary>
    /// Saves the stream to the file.
    /// </summary>
    internal static void SaveToFile(Stream stream, string path)
    {
        // OpenOrCreate does not truncate, but Copy sets the file length to the source length, so
        // no old bytes remain at the end.
        using (FileStream file = new FileStream(path, FileMode.OpenOrCreate))
        {
            Copy(stream, file);
            RewindIfSeekable(stream);
        }
    }

    /// <summary>
    /// Writes the bytes to the file.
    /// </summary>
    internal static void WriteBytesToFile(byte[] bytes, string path)
    {
        // Create truncates an existing file before writing.
        using (FileStream file = new FileStream(path, FileMode.Create))
        {
            WriteBytesToStream(bytes, file);
        }
    }
}
