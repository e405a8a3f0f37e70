using System.Collections.Generic;

internal sealed class ItemCollection4
{
    private readonly List<GlyphSegment> items;

    /// <summary>
    /// Initializes a new instance of the ItemCollection4 class.
    /// </summary>
    public ItemCollection4()
    {
        items = new List<GlyphSegment>();
    }

    /// <summary>
    /// Adds a segment to the collection.
    /// </summary>
    public void AddItem(GlyphSegment segment)
    {
        GetItems().Add(segment);
    }

    /// <summary>
    /// Sums the free width of all segments for the given coordinate and orientation.
    /// </summary>
    public double ComputeTotal(ushort coord, bool isRow)
    {
        double result = 0;
        foreach (GlyphSegment segment in GetItems())
        {
            result += segment.GetFreeWidth(coord, isRow);
        }

        return result;
    }

    /// <summary>
    /// Returns the list of segments.
    /// </summary>
    public List<GlyphSegment> GetItems()
    {
        return items;
    }

    /// <summary>
    /// Determines whether the collection holds no segments.
    /// </summary>
    public bool IsEmpty()
    {
        return GetItems().Count == 0;
    }
}
