/// <summary>
/// Keeps a layer blend header and a buffer size, both set once by the constructor and never
/// changed.
/// </summary>
internal sealed class SimpleHalfFilter : IByteTransformer
{
    private readonly LayerBlendHeader fileSourceImpl;
    private readonly int bufferSize;

    public SimpleHalfFilter(LayerBlendHeader source, int bufferSize)
    {
        this.fileSourceImpl = source;
        this.bufferSize = bufferSize;
    }
}
