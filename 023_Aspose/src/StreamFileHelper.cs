using System.IO;

internal static class StreamFileHelper
{
    /// <summary>
    /// Extracts a gzip stream to a temporary file if the stream has a gzip header.
    /// </summary>
    ///
    /// <param name="source">
    /// The source.
    /// </param>
    ///
    /// <param name="compressed">
    /// The path of the temporary file, or null.
    /// </param>
    ///
    /// <returns>
    /// True if a temporary file was written.
    /// </returns>
    public static bool TryExtractToTempFile(Stream source, out string compressed)
    {
        // The out value is set before anything else so that it is null on every path that writes
        // no file.
        compressed = null;
        if (source.Length >= 4 && HasSignature(source))
        {
            compressed = ExtractToTempFile(source);
        }

        return compressed != null;
    }

    /// <summary>
    /// Decompresses a stream into a temporary file.
    /// </summary>
    ///
    /// <param name="source">
    /// The source.
    /// </param>
    ///
    /// <returns>
    /// The path of the temporary file, or null if nothing could be decompressed.
    /// </returns>
    public static string ExtractToTempFile(Stream source)
    {
        string tempFileName = TempPathProvider.GetTempFileName();
        // Append mode on a newly created temporary file starts writing at offset 0.
        Stream tempStream = new FileStream(tempFileName, FileMode.Append, FileAccess.Write);

        try
        {
            using (Stream destination = new CompressionStream(
                       source,
                       CodecKind.Decompress,
                       true))
            {
                CopyStreamTo(destination, tempStream);
            }
        }
        catch
        {
            // Nothing was written, so the data was not valid compressed data.
            if (tempStream.Length == 0)
            {
                tempStream.Close();
                File.Delete(tempFileName);
                return null;
            }
        }
        finally
        {
            tempStream.Dispose();
        }

        return tempFileName;
    }

    /// <summary>
    /// Compresses a stream into the destination using the passed password.
    /// </summary>
    ///
    /// <param name="source">
    /// Stream to be compressed.
    /// </param>
    ///
    /// <param name="destination">
    /// The destination.
    /// </param>
    ///
    /// <param name="password">
    /// The password used for the compressed data.
    /// </param>
    public static void WriteEncrypted(Stream source, Stream destination, string password)
    {
        using (Stream compressed =
               new CompressionStream(
                   destination,
                   CodecKind.Compress,
                   true))
        {
            ((CompressionStream)compressed).SetPassword(password);
            CopyStreamTo(source, compressed);
        }
    }

    /// <summary>
    /// Checks whether the stream starts with a gzip header.
    /// </summary>
    ///
    /// <param name="stream">
    /// The stream.
    /// </param>
    ///
    /// <returns>
    /// True if the stream starts with a gzip header.
    /// </returns>
    public static bool HasSignature(Stream stream)
    {
        long originalPosition = stream.Position;
        // The check always reads from offset 0, whatever the current position, so the stream must
        // be seekable and at least four bytes long, or ReadInt32 throws.
        stream.Position = 0;
        // The reader is not disposed, because disposing it would close the caller's stream.
        BinaryReader reader = new BinaryReader(stream);
        int val = reader.ReadInt32();
        stream.Position = originalPosition;
        // The value is read as a little-endian 32-bit integer and compared with two fixed header
        // values.
        return val == 134777631 || val == 559903;
    }

    /// <summary>
    /// Copies the source stream to the destination.
    /// </summary>
    ///
    /// <param name="source">
    /// The source.
    /// </param>
    ///
    /// <param name="destination">
    /// The destination.
    /// </param>
    public static void CopyStreamTo(Stream source, Stream destination)
    {
        source.CopyTo(destination);
    }
}
