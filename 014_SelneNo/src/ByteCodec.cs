using System;

internal sealed class ByteCodec
{
    public static byte[] Decompress(byte[] data)
    {
        // Null is rejected before any decoder is created.
        if (data == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312651903));
        }

        // A new decoder is made per call, so no state carries between calls.
        var decompressor = new Inflater();
        return decompressor.brnt(data);
    }

    public static byte[] Compress(byte[] source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312651890));
        }

        var compressor = new LzMatchEncoder();
        return compressor.Encode(source);
    }

    /// <summary>
    /// Compresses a block using a specific buffer size.
    /// </summary>
    /// <param name="source">The block to compress.</param>
    /// <param name="tokenBufferSize">The size of the buffer. Must be greater than 0.</param>
    /// <returns>An array containing the compressed source bytes.</returns>
    /// <exception cref="ArgumentNullException "><paramref name="source"/> is null.</exception>
    /// <exception cref="ArgumentException "><paramref name="tokenBufferSize"/> is less than 1.</exception>
    public static byte[] Compress(byte[] source, int tokenBufferSize)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312651785));
        }

        // The buffer size must be at least 1; zero and negative sizes are rejected.
        if (tokenBufferSize < 1)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312651804), StringDecoder.DecodeString(312651827));
        }

        // Same as Compress(byte[]) except the encoder gets the given buffer size.
        var compressor = new LzMatchEncoder(tokenBufferSize);
        return compressor.Encode(source);
    }
}
