/*
 * Stream helpers for merging: copying with rewinds, wrapping bytes, checking and rewinding
 * streams, and detecting a stream's format. The parse methods all end in
 * ParseDocumentWithPassword, which runs FileFormatDetector, rejects an undefined result and maps
 * the detected format to DocumentFormat through FileTypeMapper2.
 */
using System;
using System.IO;
using GalnoRas.Merger.Exceptions;

internal static class StreamUtilities2
{
    internal static void CopyStreamContents(Stream source, Stream destination)
    {
        // Both streams are rewound before and after the copy, so both must be seekable. The copy
        // writes from the start of destination without truncating it, so older content longer than
        // the copied bytes stays after them.
        source.Position = 0L;
        destination.Position = 0L;
        byte[] buffer = new byte[8192];
        int read = source.Read(buffer, 0, buffer.Length);
        while (read > 0)
        {
            destination.Write(buffer, 0, read);
            read = source.Read(buffer, 0, buffer.Length);
        }
        source.Position = 0L;
        destination.Position = 0L;
    }

    internal static byte[] ReadStreamBytes(Stream stream)
    {
        return FileFormatRegistry.ReadAllBytes(stream);
    }

    internal static MemoryStream WrapBytes(byte[] data)
    {
        // Null and empty input both give null, not an empty stream.
        if (data == null || data.Length == 0)
        {
            return null;
        }
        return new MemoryStream(data);
    }

    internal static DocumentFormat ParseStreamDocument(ref Stream stream)
    {
        return ParseStreamWithPassword(ref stream, null);
    }

    internal static DocumentFormat ParseDocument(ref StreamSource source)
    {
        return ParseDocumentWithPassword(ref source, null);
    }

    internal static DocumentFormat ParseStreamWithPassword(ref Stream stream, string password)
    {
        var source = new StreamSource(stream);
        return ParseDocumentWithPassword(ref source, password);
    }

    internal static DocumentFormat ParseDocumentWithPassword(ref StreamSource source, string password)
    {
        var detector = new FileFormatDetector();
        DocumentFormat2 format = detector.DetectWithPassword(source, password);
        if (format == DocumentFormat2.Undefined)
        {
            // An undefined detection throws, with a message suggesting a password may be needed.
            throw new FileTypeNotSupportedException("File type undefined. Probably it is need to specify password.");
        }
        DocumentFormat result = FileTypeMapper2.MapFormat(format);
        // The source is rewound after detection so the caller can read it from the start.
        source.Position = 0L;
        return result;
    }

    internal static void ValidateStream(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException("documentStream");
        }
        // A zero-length stream is rejected as well as null; reading Length requires a stream that
        // supports seeking.
        if (stream.Length <= 0L)
        {
            throw new ArgumentException("documentStream length is zero");
        }
    }

    internal static void ResetPosition(Stream stream)
    {
        // Rewinds only when the position is past zero.
        if (stream.Length >= 0L && stream.Position > 0L)
        {
            stream.Position = 0L;
        }
    }

    internal static void SeekToStart(Stream stream)
    {
        if (stream.CanSeek)
        {
            stream.Seek(0L, SeekOrigin.Begin);
        }
    }

    internal static void DisposeSafely(ref MemoryStream stream)
    {
        try
        {
            // Rewinds the stream; if it is already disposed, the ref variable is replaced with a
            // new open MemoryStream holding the same bytes at position 0, which works because
            // MemoryStream.ToArray still works after disposal.
            SeekToStart(stream);
            ResetPosition(stream);
        }
        catch (ObjectDisposedException)
        {
            stream = new MemoryStream(stream.ToArray());
        }
    }
}
