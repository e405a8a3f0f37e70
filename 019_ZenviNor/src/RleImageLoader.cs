/*
 * Factory that reports RLE compression; each CreateLoader call wraps the container, offset, header
 * and blitter in a new SpillBuffer.
 */
using ZenviNor;

internal sealed class RleImageLoader : IBlockFactory
{
    public CompressionType3 CompressionMethod
    {
        get { return CompressionType3.RLE; }
    }

    public BlockResult CreateLoader(StreamContainer container, long offset, PsdHeader header, IPixelBlitter blitter)
    {
        return new SpillBuffer(container, offset, header, blitter);
    }
}
