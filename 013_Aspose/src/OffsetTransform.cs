/// <summary>
/// An OffsetBase variant whose InvertPixels leaves the data unchanged and only advances position by
/// step.
/// </summary>
internal sealed class OffsetTransform : OffsetBase
{
    public OffsetTransform( int first, int second, int third, BlockRegion region ) : base( first, second, third, region )
    {
    }
    protected override void InvertPixels( ref int position, byte[] data, int offset, int count, int step )
    {
        position += step;
    }
}
