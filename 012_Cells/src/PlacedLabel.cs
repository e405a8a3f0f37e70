/*
 * Holds an index and a point for a chart item and lets both be changed in place. Describe builds
 * bracketed text from the cache writer's string for the index and the point as PointWriter writes
 * it, with pooled separators.
 */
using System.Drawing;

internal sealed class PlacedLabel : ChartItemBase
{
    private int index;

    private PointF location;

    private PivotCacheWriter cacheWriter;

    internal PlacedLabel(int index, PointF location, ElementContext2 context) : base(context)
    {
        this.index = index;
        this.location = location;
    }

    internal override string Describe()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(32);
        builder.Append('[');
        // The index is looked up through the registry's cache writer, not through the cacheWriter
        // field.
        builder.Append(FormatterRegistry.GetCacheWriter().GetString(GetIndex()));
        builder.Append(StringPool.Lookup(-187853257));
        PointWriter.Append(location, builder);
        builder.Append(StringPool.Lookup(-187853254));
        return builder.ToString();
    }

    internal int GetIndex()
    {
        return index;
    }

    internal void SetIndex(int index)
    {
        this.index = index;
    }

    internal PointF GetLocation()
    {
        return location;
    }

    internal void SetLocation(PointF location)
    {
        this.location = location;
    }
}
