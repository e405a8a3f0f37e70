/*
 * Wraps an output stream in a CipherOutputStream, passing one codec as both of its codec
 * arguments, and forwards integer values to that codec's two process methods.
 */
using System.IO;

internal sealed class EncodedStream : IStreamSource4
{
    private readonly IStreamCodec codec;
    private readonly CipherOutputStream stream;

    public EncodedStream(IStreamCodec codec, Stream output)
    {
        this.codec = codec;
        this.stream = new CipherOutputStream(output, codec, codec);
    }

    public int ReadSegment(int value)
    {
        return this.codec.Process(value);
    }

    public int ReadOffset(int value)
    {
        return this.codec.Process2(value);
    }

    public Stream Stream() { return stream; }
}
