/// <summary>
/// Keeps a blend header with a start offset and length; all three are fixed at construction.
/// </summary>
internal sealed class BoundedSource : IByteTransformer
{
    private readonly LayerBlendHeader header;

    private readonly int start;

    private readonly int length;

    public BoundedSource(LayerBlendHeader header, int start, int length)
    {
        this.header = header;
        this.start = start;
        this.length = length;
    }
}
