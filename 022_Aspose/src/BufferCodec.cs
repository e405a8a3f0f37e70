/*
 * Static entry points that reject a null buffer with ArgumentNullException and then pass it to a
 * new LzDecoder or LzCompressor, returning that codec's output. A fresh codec is built on every
 * call, so no state is kept between calls.
 */
using System;

internal sealed class BufferCodec
{
    public static byte[] Decompress(byte[] binaryOrPem)
    {
        var array = StringTable.DecodeString(2109486116);
        if (binaryOrPem == null) throw new ArgumentNullException(array);
        LzDecoder md = new LzDecoder();
        return md.Decompress(binaryOrPem);
    }

    public static byte[] Compress(byte[] binaryOrPem)
    {
        var array = StringTable.DecodeString(2109486163);
        if (binaryOrPem == null)
        {
            throw new ArgumentNullException(array);
        }
        LzCompressor hmac = new LzCompressor();
        return hmac.Compress(binaryOrPem);
    }

    public static byte[] CompressWithWindow(byte[] binaryOrPem, int sizeInBits)
    {
        var array = StringTable.DecodeString(2109486174);
        var msg = StringTable.DecodeString(2109486149);
        var text = StringTable.DecodeString(2109475728);
        if (binaryOrPem == null) throw new ArgumentNullException(array);
        // Only values below 1 are rejected here; this method checks no upper bound.
        if (sizeInBits < 1)
            throw new ArgumentException(msg, text);
        LzCompressor hmac = new LzCompressor(sizeInBits);
        var result = hmac.Compress(binaryOrPem);
        return result;
    }
}
