/*
 * Pairs a name with a stream that is wrapped in a BufferedStream of the given size and then in a
 * BufferedReader, whose reads go through StreamHelpers.ReadBlock.
 */
using System.IO;

internal sealed partial class SignatureResult
{
    private readonly string name;
    private readonly Stream stream;

    public SignatureResult(string name, Stream stream, int bufferSize)
    {
        this.name = name;
        this.stream = new BufferedReader(new BufferedStream(stream, bufferSize));
    }

    public string GetName()
    {
        return this.name;
    }

    public Stream GetStream()
    {
        return this.stream;
    }

    public void Close()
    {
        // Drains the stream before closing it, so the underlying source is read to its end.
        StreamHelpers.DrainStream(this.stream);
        StreamUtil.CloseStream(this.stream);
    }

    private sealed partial class BufferedReader : ForwardingStream
    {
        public override int Read(byte[] buffer, int offset, int count)
        {
            return StreamHelpers.ReadBlock(this.innerStream, buffer, offset, count);
        }
    }
}
