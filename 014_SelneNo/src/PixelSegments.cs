/*
 * Holds an optional primary position and an optional array of positions. It can report their
 * serialized size, make a copy, and write them as big-endian Int32 pairs. Each position counts as
 * 8 bytes, one Int32 for X and one for Y. WriteTo writes a size prefix, then the primary position,
 * then the items in array order.
 */
using SelneNo;
using System;

[ConfigurationAttribute(FormatKind.Binary)]
[LabelAttribute]
internal sealed class PixelSegments
{
    [SerializedAttribute]
    private PixelPosition primaryItem;

    [SerializedAttribute]
    private PixelPosition[] items;

    [DefaultConstructorAttribute]
    public PixelSegments()
    {
    }

    /// <summary>
    /// The size counts only the positions and leaves out the 4-byte prefix: a primary plus 3 items
    /// gives 32, and with both unset it gives 0.
    /// </summary>
    public int GetByteSize()
    {
        int size = 0;
        if (this.primaryItem != null)
        {
            size += 8;
        }
        if (this.items != null)
        {
            size += this.items.Length * 8;
        }
        return size;
    }

    public PixelPosition GetPrimaryItem()
    {
        return this.primaryItem;
    }

    public void SetPrimaryItem(PixelPosition item)
    {
        this.primaryItem = item;
    }

    public PixelPosition[] GetItems()
    {
        return this.items;
    }

    public void SetItems(PixelPosition[] value)
    {
        this.items = value;
    }

    /// <summary>
    /// A null source gives null instead of throwing.
    /// </summary>
    internal static PixelSegments CopyOf(PixelSegments source)
    {
        if (source != null)
        {
            return source.Clone();
        }
        return null;
    }

    /// <summary>
    /// The primary position is assigned as the same object, while each array element is rebuilt as
    /// a new PixelPosition with its X and Y copied. A null element in items throws here.
    /// </summary>
    internal PixelSegments Clone()
    {
        if (this.items == null)
        {
            return new PixelSegments
            {
                primaryItem = this.primaryItem
            };
        }
        int count = this.items.Length;
        PixelPosition[] array = new PixelPosition[count];
        PixelSegments copy = new PixelSegments
        {
            primaryItem = this.primaryItem,
            items = array
        };
        for (int i = 0; i < count; i++)
        {
            PixelPosition item = this.items[i];
            PixelPosition position = new PixelPosition();
            position.SetX(item.GetX());
            position.SetY(item.GetY());
            array[i] = position;
        }
        return copy;
    }

    internal void WriteTo(StreamContainer stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522725860));
        }
        // The prefix comes from GetByteSize, so it matches exactly the number of position bytes
        // that follow.
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.GetByteSize()));
        if (this.primaryItem != null)
        {
            stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.primaryItem.GetX()));
            stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.primaryItem.GetY()));
        }
        if (this.items != null)
        {
            foreach (PixelPosition item in this.items)
            {
                stream.Write(BigEndianConverter.GetBytesBigEndianInt32(item.GetX()));
                stream.Write(BigEndianConverter.GetBytesBigEndianInt32(item.GetY()));
            }
        }
    }
}
