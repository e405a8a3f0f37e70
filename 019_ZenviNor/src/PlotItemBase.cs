/*
 * Base for plot items. Each item carries a type code limited to 0, 20 or 36, a rectangle kept as
 * four edges, a flag byte, a format value and a data buffer. Subclasses write themselves through
 * WriteContent. WriteFields supplies the shared header: five big-endian 32-bit integers (type,
 * top, left, bottom, right), then the flag byte and the format as one byte. Clone copies fields
 * memberwise and then duplicates the data array, so each clone gets its own buffer.
 */
using System;

[StringValue]
internal abstract class PlotItemBase
{
    private readonly int type;
    private int top;
    private int left;
    private int bottom;
    private int right;
    private byte flags;
    private ColorMode6 format;
    private byte[] data;

    internal abstract void WriteContent(ZenviNor.StreamContainer stream);

    /// <summary>
    /// Any other code, such as 1 or 21, throws ArgumentOutOfRangeException.
    /// </summary>
    protected PlotItemBase(int type)
    {
        switch (type)
        {
            case 0:
            case 20:
            case 36:
                this.type = type;
                return;
            default:
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923668008));
        }
    }

    public int GetCategory()
    {
        return type;
    }

    public int GetTop()
    {
        return top;
    }

    public void SetTop(int value)
    {
        top = value;
    }

    public int GetLeft()
    {
        return left;
    }

    public void SetLeft(int value)
    {
        left = value;
    }

    public int GetBottom()
    {
        return bottom;
    }

    public void SetBottom(int value)
    {
        bottom = value;
    }

    public int GetRight()
    {
        return right;
    }

    public void SetRight(int value)
    {
        right = value;
    }

    public byte GetFlag()
    {
        return flags;
    }

    public void SetFlag(byte value)
    {
        flags = value;
    }

    public ColorMode6 GetFormat()
    {
        return format;
    }

    public void SetFormat(ColorMode6 value)
    {
        format = value;
    }

    public byte[] GetData()
    {
        return data;
    }

    public void SetData(byte[] value)
    {
        data = value;
    }

    public ZenviNor.Rectangle GetBounds()
    {
        // Width and height come from the edges: left 10, right 30, top 5 and bottom 25 give a 20
        // by 20 rectangle. Either one is negative when the far edge is smaller than the near one.
        return new ZenviNor.Rectangle(left, top, right - left, bottom - top);
    }

    public void SetBounds(ZenviNor.Rectangle value)
    {
        this.left = value.Left;
        this.top = value.Top;
        this.right = value.Right;
        this.bottom = value.Bottom;
    }

    internal int GetHorizontalDistance()
    {
        int rightValue = GetRight();
        // The absolute value keeps the result positive for swapped edges: left 30 and right 10
        // give 20.
        return Math.Abs(rightValue - GetLeft());
    }

    internal int GetVerticalDistance()
    {
        int bottomValue = GetBottom();
        return Math.Abs(bottomValue - GetTop());
    }

    /// <summary>
    /// Returns a copy made by Clone, or null when the item is null.
    /// </summary>
    internal static PlotItemBase FindRoot(PlotItemBase item)
    {
        if (item == null)
        {
            return null;
        }

        return item.Clone();
    }

    internal virtual PlotItemBase Clone()
    {
        PlotItemBase clone = (PlotItemBase)MemberwiseClone();
        clone.data = ArrayHelper.CloneBytes(data);
        return clone;
    }

    protected internal void WriteFields(ZenviNor.StreamContainer stream)
    {
        // Readers depend on this order: top is written before left, and bottom before right.
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(type));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(top));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(left));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(bottom));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(right));
        stream.WriteByte(flags);
        // The format value is cast to a single byte.
        stream.WriteByte((byte)format);
    }
}
