using ZenviNor;
using System;

/// <summary>
/// Table of size segments
/// </summary>
[StringValue]
internal sealed class SegmentTable
{
    private SizeInfo2 leadingItem;
    private SizeInfo2[] items;

    /// <summary>
    /// Each entry is two Int32 values, 8 bytes. With a leading item and 3 items the size is 8 + 3 *
    /// 8 = 32. The 4-byte size prefix is not counted.
    /// </summary>
    public int GetByteSize()
    {
        int len = 0;
        if (this.leadingItem != null)
            len += 8;
        if (this.items != null)
            len += this.items.Length * 8;
        return len;
    }

    /// <summary>
    /// Gets the leading item.
    /// </summary>
    public SizeInfo2 GetLeadingItem()
    {
        return this.leadingItem;
    }

    /// <summary>
    /// Sets the leading item.
    /// </summary>
    /// <param name="value">
    /// Entry value
    /// </param> 
    public void SetLeadingItem(SizeInfo2 value)
    {
        this.leadingItem = value;
    }

    /// <summary>
    /// Gets the items.
    /// </summary>
    /// <returns>
    /// Item values
    /// </returns> 
    public SizeInfo2[] GetItems()
    {
        return this.items;
    }

    /// <summary>
    /// Sets the items.
    /// </summary>
    /// <param name="value">
    /// Item values
    /// </param>                 
    public void SetItems(SizeInfo2[] value)
    {
        this.items = value;
    }

    internal static SegmentTable Clone(SegmentTable definition)
    {
        // A null table clones to null.
        return definition?.Clone();
    }

    internal SegmentTable Clone()
    {
        // A null items array stays null, as GetByteSize and WriteTo allow it.
        var len = this.items == null ? 0 : this.items.Length;
        var clrs = new SizeInfo2[len];
        var result = new SegmentTable()
        {
            leadingItem = this.leadingItem == null ? null : CopyItem(this.leadingItem),
            items = this.items == null ? null : clrs
        };
        for (int i = 0; i < len; i++)
        {
            clrs[i] = CopyItem(this.items[i]);
        }
        return result;
    }

    private static SizeInfo2 CopyItem(SizeInfo2 source)
    {
        var copy = new SizeInfo2();
        copy.SetWidth(source.GetWidth());
        copy.SetHeight(source.GetHeight());
        return copy;
    }

    internal void WriteTo(StreamContainer stream)
    {
        if (stream == null)
            throw new ArgumentNullException(nameof(stream));
        // Big-endian byte count first, then width and height pairs in the same order that
        // GetByteSize counts them.
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(this.GetByteSize()));
        if (this.leadingItem != null)
        {
            stream.Write(BigEndianConverter.Int32ToBigEndianBytes(this.leadingItem.GetWidth()));
            stream.Write(BigEndianConverter.Int32ToBigEndianBytes(this.leadingItem.GetHeight()));
        }
        if (this.items != null)
        {
            foreach (var clr in this.items)
            {
                stream.Write(BigEndianConverter.Int32ToBigEndianBytes(clr.GetWidth()));
                stream.Write(BigEndianConverter.Int32ToBigEndianBytes(clr.GetHeight()));
            }
        }
    }
}
