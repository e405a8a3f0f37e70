/*
 * Holds a group of shape data blocks together with an owning glyph map. It reports the group's
 * count and a copy of its items, and passes the offset and count to the base.
 */
using System.Collections.Generic;

internal sealed class ItemGroup2 : AttributeBase
{
    private GlyphMap owner;

    private List<ShapeDataBlock> items;

    internal ItemGroup2(long offset, int count) : base(offset, count)
    {
    }

    public GlyphMap GetOwner()
    {
        return owner;
    }

    public int GetItemCount()
    {
        return items.Count;
    }

    public ShapeDataBlock[] GetItems()
    {
        // ToArray returns a new array, so callers cannot change the list through it.
        return items.ToArray();
    }

    internal override string Kind()
    {
        return StringTable.GetString(1522870662);
    }
}
