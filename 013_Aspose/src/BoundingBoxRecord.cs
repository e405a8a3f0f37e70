/// <summary>
/// Holds four ColorBuffer points (left, top, right and bottom) and serializes them into a 36-byte
/// block. The block starts with a fixed 32-bit tag at offset 0, followed by the GetX() and v() of
/// left, top, right and bottom as uint values at offsets 4 through 32. All four points must be set
/// before SerializeBounds runs, and negative coordinates wrap when cast to uint.
/// </summary>
internal sealed class BoundingBoxRecord : BlockSerializerBase
{
    private ColorBuffer _bottom;
    private ColorBuffer _right;
    private ColorBuffer _top;
    private ColorBuffer _left;
    public BoundingBoxRecord()
    {
    }

    public ColorBuffer Bottom()
    {
        return _bottom;
    }

    public void Bottom(ColorBuffer value)
    {
        _bottom = value;
    }

    public ColorBuffer Right()
    {
        return _right;
    }

    public void Right(ColorBuffer value)
    {
        _right = value;
    }

    public ColorBuffer Top()
    {
        return _top;
    }

    public void Top(ColorBuffer value)
    {
        _top = value;
    }

    public ColorBuffer Left()
    {
        return _left;
    }

    public void Left(ColorBuffer value)
    {
        _left = value;
    }

    /// <summary> 
    /// Serializes the values into a byte array.
    /// </summary> 
    protected override byte[] SerializeBounds()
    {
        byte[] data = new byte[36];
        ByteWriter.d(0x6348524Du, data, 0);
        ByteWriter.d((uint)(_left.GetX()), data, 4);
        ByteWriter.d((uint)(_left.v()), data, 8);

        ByteWriter.d((uint)(_top.GetX()), data, 12);
        ByteWriter.d((uint)(_top.v()), data, 16);

        ByteWriter.d((uint)(_right.GetX()), data, 20);
        ByteWriter.d((uint)(_right.v()), data, 24);

        ByteWriter.d((uint)(_bottom.GetX()), data, 28);
        ByteWriter.d((uint)(_bottom.v()), data, 32);

        return data;
    }
}
