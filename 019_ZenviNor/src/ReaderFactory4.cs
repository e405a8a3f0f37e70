/*
 * Reports the raw compression type and, on each request, builds a new SectionReader6 over the
 * given stream, position, header and blitter.
 */
using ZenviNor;

/// <summary>
/// Creates readers for raw sections.
/// </summary>
internal sealed class ReaderFactory4 : IBlockFactory
{
    public CompressionType3 GetCompression()
    {
        return CompressionType3.Raw;
    }

    public BlockResult CreateReader(StreamContainer container, long pos, PsdHeader header, IPixelBlitter blitter)
    {
        return new SectionReader6(container, pos, header, blitter);
    }
}
