using System.IO;

internal static class StreamContainerHelper
{
    /// <summary>
    /// Returns true only when the stream starts with a recognised header and extraction produced a
    /// file. b then holds the file's path; otherwise b is null.
    /// </summary>
    public static bool TryExtractToFile(Stream a, out string b)
    {
        b = null;
        if (a.Length >= 4 && HasCompressedHeader(a))
        {
            b = WriteToTempFile(a);
        }

        return b != null;
    }

    public static string WriteToTempFile(Stream a)
    {
        string fileName = ByteUtilities.CreateTempFile();

        using (FileStream outputStream = new FileStream(fileName, FileMode.Append, FileAccess.Write))
        {
            try
            {
                using (GzipFileStream deflateStream = new GzipFileStream(a, CompressionMode2.Decompress, true))
                {
                    CopyStream(deflateStream, outputStream);
                }
            }
            catch
            {
                // On a decompression error, an empty output file is deleted and null is returned.
                // If some bytes were already written, the partial file is kept and its path is
                // returned.
                if (outputStream.Length == 0)
                {
                    outputStream.Close();
                    File.Delete(fileName);
                    return null;
                }
            }
        }

        return fileName;
    }

    public static void WriteCompressed(Stream a, Stream b, string c)
    {
        using (GzipFileStream deflateStream = new GzipFileStream(b, CompressionMode2.Compress, true))
        {
            deflateStream.SetFileName(c);
            CopyStream(a, deflateStream);
        }
    }

    /// <summary>
    /// Needs a seekable stream of at least four bytes. The first four bytes are read as a
    /// little-endian int and compared with two fixed values, then the caller's position is
    /// restored. The reader is not disposed, so the stream stays open.
    /// </summary>
    public static bool HasCompressedHeader(Stream a)
    {
        long position = a.Position;
        a.Position = 0;
        BinaryReader binaryReader = new BinaryReader(a);
        int num = binaryReader.ReadInt32();
        a.Position = position;
        return num == 134777631 ||
                num == 559903;
    }

    public static void CopyStream(Stream a, Stream b)
    {
        a.CopyTo(b);
    }
}
