/// <summary>
/// Adapts a block codec to a stream source: the base stream is wrapped in a buffered stream built
/// with the codec in two roles, and both size queries simply forward to the codec.
/// </summary>
internal sealed class ReaderAdapter : IStreamSource
{
    private readonly IBlockCodec codec;
    private readonly BufferedStream stream;

    public ReaderAdapter(IBlockCodec codec, System.IO.Stream baseStream)
    {
        this.codec = codec;
        stream = new BufferedStream(baseStream, codec, codec);
    }

    public int ReadValue(int n)
    {
        return codec.GetOutputSize(n);
    }

    public int Seek(int n)
    {
        return codec.ComputeSize(n);
    }

    public System.IO.Stream BaseStream()
    {
        return stream;
    }
}
