/*
 * Pairs a rectangle with a byte array. The fields cannot be reassigned, but holders of the array
 * can still change its contents.
 */
using SelneNo;

internal struct PixelBlock
{
    private readonly Rectangle bounds;

    private readonly byte[] data;

    public PixelBlock(Rectangle bounds, byte[] data)
    {
        this.bounds = bounds;
        this.data = data;
    }

    public readonly Rectangle GetBounds()
    {
        return bounds;
    }

    public readonly byte[] GetData()
    {
        return data;
    }
}
