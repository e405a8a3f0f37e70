/// <summary>
/// Holds a rectangle as four separate edge coordinates, together with a mode, a flag byte and a
/// byte array. The Bounds accessors convert between the edge form and a rectangle with width and
/// height. WriteContent emits the base fields followed by the mode, the flags and the edges.
/// DeepCopy clones the object, then gives the clone the result of ArrayHelper.CloneBytes for its
/// byte array.
/// </summary>
[StringValue]
internal sealed class BitmapHeader5 : PlotItemBase {
    private int top;
    private int left;
    private int bottom;
    private int right;
    private byte flags;
    private ColorMode6 mode;
    private byte[] data;

    public byte[] Data() {
        return data;
    }

    public void SetData2(byte[] value) {
        data = value;
    }

    public byte Flags() {
        return flags;
    }

    public void SetFlags(byte value) {
        flags = value;
    }

    public ColorMode6 Mode() {
        return mode;
    }

    public void SetMode(ColorMode6 value) {
        mode = value;
    }

    public int Top() {
        return top;
    }

    public void SetTop2(int value) {
        top = value;
    }

    public int Left() {
        return left;
    }

    public void SetLeft2(int value) {
        left = value;
    }

    public int Bottom() {
        return bottom;
    }

    public void SetBottom2(int value) {
        bottom = value;
    }

    public int Right() {
        return right;
    }

    public void SetRight2(int value) {
        right = value;
    }

    /// <summary>
    /// Width and height come from edge differences: left 10 and right 30 give width 20. Nothing
    /// here checks edge order, so inverted edges give a negative size.
    /// </summary>
    public ZenviNor.Rectangle Bounds() {
        return new ZenviNor.Rectangle(left, top, right - left, bottom - top);
    }

    public void SetBounds3(ZenviNor.Rectangle value) {
        left = value.Left;
        top = value.Top;
        right = value.Right;
        bottom = value.Bottom;
    }

    /// <summary>
    /// After the base fields, the layout is mode as one byte, flags as one byte, then Top, Left,
    /// Bottom and Right as big-endian 32-bit integers. That edge order differs from the field
    /// order, and a reader must match it. The byte array is not written here.
    /// </summary>
    internal override void WriteContent(ZenviNor.StreamContainer stream) {
        WriteFields(stream);
        stream.WriteByte((byte)Mode());
        stream.WriteByte(flags);
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(Top()));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(Left()));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(Bottom()));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(Right()));
    }

    internal override PlotItemBase DeepCopy() {
        BitmapHeader5 copy = (BitmapHeader5)base.Clone();
        copy.SetData2(ArrayHelper.CloneBytes(Data()));
        return copy;
    }
}
