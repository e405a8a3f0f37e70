using System.IO;

internal static class StreamCompression
{
    /// <summary>
    /// Decompress GZip stream into a temporary location
    /// </summary>
    /// <param name="gzip_stream">Input stream</param>
    /// <returns>Output stream</returns>
    public static Stream DecompressToTempFile(Stream gzip_stream)
    {
        string tmp_decompressed_file_name = Path.GetRandomFileName();
        FileStream tmp_decompressed_file_stream = new FileStream(tmp_decompressed_file_name, FileMode.Append, FileAccess.Write);
        try
        {
            using (GzipFilterStream stream = new GzipFilterStream(gzip_stream, CompressionMode4.Decompress, true))
            {
                CopyStream(stream, tmp_decompressed_file_stream);
            }
        }
        catch
        {
            if (tmp_decompressed_file_stream.Length == 0)
            {
                tmp_decompressed_file_stream.Close();
                File.Delete(tmp_decompressed_file_name);

                return null;
            }
        }
        finally
        {
            tmp_decompressed_file_stream.Dispose();
        }

        return new FileStream(tmp_decompressed_file_name, FileMode.Open, FileAccess.ReadWrite);
    }

    /// <summary>
    /// Compress GZip stream content into a temporary location
    /// </summary>
    /// <param name="src_content">Source stream</param>
    /// <param name="tmp_compressed_file_name">Temp file name to compress into</param>
    public static void Compress(Stream src_content, Stream output_file_stream, string tmp_compressed_file_name)
    {
        using (GzipFilterStream stream = new GzipFilterStream(output_file_stream, CompressionMode4.Compress, true))
        {
            stream.SetFileName(tmp_compressed_file_name);
            CopyStream(src_content, stream);
        }
    }

    /// <summary>
    /// Copy content from one stream to another
    /// </summary>
    public static void CopyStream(Stream streamIn, Stream streamOut)
    {
        byte[] buffer = new byte[8192];
        int len;

        while ((len = streamIn.Read(buffer, 0, 8192)) > 0)
        {
            streamOut.Write(buffer, 0, len);
        }
    }
}
