/*
 * Holds four corner points and serializes them into a fixed 36-byte chunk payload.
 */
using Aspose.PSD;

internal sealed class WarpControlRecord : ChunkBase
{
    private Point corner1;
    private Point corner2;
    private Point corner3;
    private Point corner4;

    public WarpControlRecord()
    {
    }

    public Point Corner1()
    {
        return this.corner1;
    }

    public void Corner1(Point value)
    {
        this.corner1 = value;
    }

    public Point Corner2()
    {
        return this.corner2;
    }

    public void Corner2(Point value)
    {
        this.corner2 = value;
    }

    public Point Corner3()
    {
        return this.corner3;
    }

    public void Corner3(Point value)
    {
        this.corner3 = value;
    }

    public Point Corner4()
    {
        return this.corner4;
    }

    public void Corner4(Point value)
    {
        this.corner4 = value;
    }

    protected override byte[] BuildPayload()
    {
        // Layout: a 4-byte constant tag at offset 0, then the corners in reverse order (4, 3, 2,
        // 1). Each corner is X then Y as big-endian 32-bit values, 8 bytes per corner: 4 + 4 × 8 =
        // 36. Corner 4's X lands at offset 4 and corner 1's Y at offset 32.
        byte[] payload = new byte[36];
        BigEndianConverter.WriteBytes(0x6348524Du, payload, 0L);
        BigEndianConverter.WriteBytes((uint)this.corner4.X, payload, 4L);
        BigEndianConverter.WriteBytes((uint)this.corner4.Y, payload, 8L);
        BigEndianConverter.WriteBytes((uint)this.corner3.X, payload, 12L);
        BigEndianConverter.WriteBytes((uint)this.corner3.Y, payload, 16L);
        BigEndianConverter.WriteBytes((uint)this.corner2.X, payload, 20L);
        BigEndianConverter.WriteBytes((uint)this.corner2.Y, payload, 24L);
        BigEndianConverter.WriteBytes((uint)this.corner1.X, payload, 28L);
        BigEndianConverter.WriteBytes((uint)this.corner1.Y, payload, 32L);
        return payload;
    }
}
