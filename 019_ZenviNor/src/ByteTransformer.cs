/*
 * Turns plain bytes into transformed bytes by writing them through an EncryptingStream built from
 * the stored key and length. Each call starts a new transform at offset zero.
 */
using System.IO;

internal sealed class ByteTransformer
{
    private readonly byte[] key;
    private readonly int length;

    internal ByteTransformer(byte[] key, int length)
    {
        this.key = key;
        this.length = length;
    }

    internal byte[] TransformToArray(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            // The result is whatever the wrapping stream has written into the memory stream when
            // ToArray runs.
            CreateTransform(stream).Write(data, 0, data.Length);
            return stream.ToArray();
        }
    }

    internal EncryptingStream CreateTransform(Stream stream)
    {
        return new EncryptingStream(stream, key, 0, length);
    }
}
