/*
 * Static helpers that throw ArgumentNullException on a null array and otherwise return what a
 * newly created codec object produces from it. Compress delegates to
 * StreamDecompressor.Decompress, and both Decompress overloads delegate to LzCompressor.Compress.
 */
using System;

internal sealed class ByteCompression
{
    public static byte[] Compress(byte[] data)
    {
        if (data == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923719873));
        return new StreamDecompressor().Decompress(data);
    }

    public static byte[] Decompress(byte[] data)
    {
        if (data == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923719932));
        return new LzCompressor().Compress(data);
    }

    public static byte[] Decompress(byte[] data, int windowBits)
    {
        if (data == null)
            throw new ArgumentNullException(ResourceStrings2.GetString(-923719927));
        // A window size below 1 is rejected before it reaches the LzCompressor constructor.
        if (windowBits < 1)
            throw new ArgumentException(ResourceStrings2.GetString(-923719906), ResourceStrings2.GetString(-923715389));
        LzCompressor compressor = new LzCompressor(windowBits);
        byte[] zipBuffer = compressor.Compress(data);
        return zipBuffer;
    }
}
