using System.IO;

internal static class ZlibCodec
{
    /// <summary>
    /// Decompress input buffer bytes.
    /// </summary>
    /// <param name="rBytes">Input compressed bytes.</param>
    /// <returns>Decompressed bytes.</returns>
    public static byte[] Decompress(byte[] rBytes)
    {
        return cem.usa(rBytes, 0, rBytes.Length, (byte[])null);
    }

    /// <summary>
    /// Decompress input buffer bytes.
    /// </summary>
    /// <param name="rBytes">Input compressed bytes.</param>
    /// <param name="rExpectedSize">The expected size.</param>
    /// <returns>Decompressed bytes.</returns>
    public static byte[] DecompressWithLength(byte[] rBytes, int rExpectedSize)
    {
        return cem.usa(rBytes, 0, rExpectedSize, -1, -1, (byte[])null);
    }

    /// <summary>
    /// Compresses input bytes using Deflate compression algorithm.
    /// </summary>
    /// <param name="rBytes">Input data.</param>
    /// <returns>Compressed data.</returns>
    public static byte[] Compress(byte[] rBytes)
    {
        using (var msCompressed = new MemoryStream())
        {
            using (Stream dfStream = new fxg(msCompressed, bdo.Compress, SourceStream.BestCompression))
                dfStream.Write(rBytes, 0, rBytes.Length);

            return msCompressed.ToArray();
        }
    }

    /// <summary>
    /// Uncompresses compressed bytes.
    /// </summary>
    public static byte[] Inflate(byte[] rBytes)
    {
        return fxg.aiye(rBytes);
    }
}
