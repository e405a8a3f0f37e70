/*
 * Wraps geometry items in an immutable composite node and exposes them as one collection. New
 * instances come from a single item, an array, an arbitrary object or a source stream. Combine
 * returns a new instance instead of changing the current one.
 */
using System;

/// <summary>
/// Represents a geometry composed of several parts.
/// </summary>
internal sealed class CombinedGeometry : NodeBase2
{
    private readonly GeometryCore geometry;

    /// <summary>
    /// Each element of the core is converted through GeometryItem.Wrap before it is stored.
    /// </summary>
    private CombinedGeometry(GeometryCore core)
    {
        geometry = ValueCollection2.Convert(core, GeometryItem.Wrap);
    }

    public CombinedGeometry(GeometryItem item)
    {
        geometry = new ValueCollection2(item);
    }

    public CombinedGeometry(GeometryItem[] items)
    {
        // The array is passed as base nodes without copying, through array covariance.
        NodeBase2[] nodes = items;
        geometry = ValueCollection2.FromDescriptors(nodes);
    }

    /// <summary>
    /// Null stays null, and an existing CombinedGeometry is returned as the same instance rather
    /// than being wrapped again.
    /// </summary>
    public static CombinedGeometry FromObject(object value)
    {
        if (value == null)
            return null;

        CombinedGeometry geometry = value as CombinedGeometry;
        if (geometry != null)
            return geometry;

        return new CombinedGeometry(GeometryCore.Create(value));
    }

    public static CombinedGeometry FromSource(SourceStream source, bool flag)
    {
        return new CombinedGeometry(GeometryCore.Create(source, flag));
    }

    public static CombinedGeometry FromSourceWithOffset(SourceStream source, bool flag)
    {
        return new CombinedGeometry(GeometryCore.CreateWithOffset(source, flag));
    }

    /// <summary>
    /// Copies the current items plus the new one into a list sized exactly count + 1, so the
    /// receiver is left unchanged.
    /// </summary>
    public CombinedGeometry Combine(GeometryItem item)
    {
        if (item == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077965408));
        ItemList5 items = new ItemList5(geometry.Count + 1);
        items.AddRange(geometry);
        items.Add(item);
        return new CombinedGeometry(new ValueCollection2(items));
    }

    public override AsnObject ToEnumerable()
    {
        return geometry;
    }
}
