/*
 * Feeds the whole data array through an RleEncoder set up for the region's width and height, and
 * returns the buffer that the BufferCopyProcessor collected.
 */
using SelneNo;

internal static class RegionDecoder
{
    public static byte[] DecodeRegion( byte[] data, Rectangle region )
    {
        int size = RleEncoder.DoubleProduct( region.Width, region.Height );
        BufferCopyProcessor output = new BufferCopyProcessor();
        NullBufferProcessor nullProcessor = new NullBufferProcessor();
        RleEncoder encoder = new RleEncoder( size, region.Width, region.Height, region.Height, output, nullProcessor, false );
        encoder.Encode( data, 0, data.Length );
        return output.GetBuffer();
    }
}
