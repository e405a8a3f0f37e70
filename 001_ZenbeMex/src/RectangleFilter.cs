using System;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Hands out the items that lie in a given region, keeping the rest for later queries.
/// </summary>
internal sealed class RectangleFilter : IItemCollectionSink, IReadOnlyProvider<ShapeItem>
{
    private IReadOnlyCollection<ShapeItem> m_outlines;
    private IReadOnlyCollection<ShapeItem> m_trimmableLines;

    public RectangleFilter()
    {
    }

    // Stores the items to consider.
    public void SetItems(IReadOnlyCollection<ShapeItem> results)
    {
        // A null collection is treated as an empty one.
        m_outlines = results ?? Array.Empty<ShapeItem>();
        Commit();
    }

    // Restart by restoring the working set.
    public void Commit()
    {
        // The working set shares the stored collection and is not copied. Query replaces it with a
        // new list instead of changing it.
        m_trimmableLines = m_outlines;
    }

    // Returns the items in the region; items that end inside it are dropped from the working set.
    public IReadOnlyCollection<ShapeItem> Query(RectangleF rect)
    {
        var lim = m_trimmableLines.Count;

        List<ShapeItem> remaining = new List<ShapeItem>(lim);
        List<ShapeItem> found = new List<ShapeItem>(lim);

        foreach (ShapeItem result in m_trimmableLines)
        {
            RectangleF layout = result.bnra();

            // An item is returned when it overlaps the region even faintly. It leaves the working
            // set only when it also meets the stricter almost-opaque overlap.
            if (GeometryHelpers.OverlapsWithOptions(rect, layout, Opacity.GetFaint(), true))
            {
                found.Add(result);

                if (GeometryHelpers.OverlapsWithOptions(rect, layout, Opacity.GetAlmostOpaque(), false))
                    continue;
            }
            remaining.Add(result);
        }

        m_trimmableLines = remaining;
        return found;
    }
}
