/*
 * Runs a byte buffer through a stream wrapper built from the stored verifier bytes and key size,
 * collecting what the wrapper writes in memory and returning it as an array.
 */
using System.IO;

internal sealed class ByteStreamFactory
{
    private readonly byte[] encodingVerifier;
    private readonly int keySize;

    internal ByteStreamFactory(byte[] encodingVerifier, int keySize)
    {
        this.encodingVerifier = encodingVerifier;
        this.keySize = keySize;
    }

    internal byte[] ProcessBytes(byte[] buffer)
    {
        byte[] decoded = null;
        using (var stream = new MemoryStream())
        {
            // The whole buffer goes through in one write; the result holds only what the wrapper
            // has passed on by the time ToArray runs.
            this.WrapStream(stream).Write(buffer, 0, buffer.Length);
            var temp = stream.ToArray();
            decoded = temp;
        }
        return decoded;
    }

    internal EncryptingStream WrapStream(Stream inputStream)
    {
        return new EncryptingStream(inputStream, this.encodingVerifier, 0, this.keySize);
    }
}
