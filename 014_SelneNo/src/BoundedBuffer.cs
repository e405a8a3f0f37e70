/*
 * Pairs a Rectangle with a byte array and returns both unchanged; the struct keeps the array
 * reference, so later changes to the array show through GetData.
 */
using SelneNo;

internal struct BoundedBuffer
{
    private readonly SelneNo.Rectangle bounds;

    private readonly byte[] data;

    public BoundedBuffer(Rectangle elementSize, byte[] data)
    {
        bounds = elementSize;
        this.data = data;
    }

    public Rectangle GetBounds()
    {
        return bounds;
    }

    public byte[] GetData()
    {
        return data;
    }
}
