/*
 * Collects layout items and keeps three combined rectangles (bounds, content bounds and clip
 * bounds) and an origin point in step with them. AddItem folds each item's rectangles into the
 * running values with AreaMath.cznc, and a BoxItem also moves the origin. AddItems only repeats
 * AddItem. Combined values can't be taken back one item at a time, so RemoveItems resets
 * everything and rebuilds it from the items that remain. Markers and the dirty flag are stored
 * alongside but never feed into the bounds or the origin.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class FieldSet2
{
    /// <summary>
    /// Kept in insertion order until SortItems reorders it; every entry has already been folded
    /// into the bounds.
    /// </summary>
    private readonly List<LayoutItem> items;

    /// <summary>
    /// Kept apart from items: markers never change the bounds or the origin, and ClearItems leaves
    /// them in place.
    /// </summary>
    private readonly List<BoxItem> markers;

    /// <summary>
    /// A value of (0,0) means no BoxItem has been seen yet; see UpdateOrigin.
    /// </summary>
    private PointF origin;

    private RectangleF bounds;

    private RectangleF contentBounds;

    private RectangleF clipBounds;

    private bool dirty;

    /// <summary>
    ///     Creates a new <see cref="FieldSet2" />.
    /// </summary>
    public FieldSet2()
    {
        items = new List<LayoutItem>();
        markers = new List<BoxItem>();
    }

    public PointF GetOrigin()
    {
        return origin;
    }

    private void SetOrigin(PointF value)
    {
        origin = value;
    }

    public RectangleF GetBounds()
    {
        return bounds;
    }

    private void SetBounds(RectangleF value)
    {
        bounds = value;
    }

    public RectangleF GetContentBounds()
    {
        return contentBounds;
    }

    private void SetContentBounds(RectangleF value)
    {
        contentBounds = value;
    }

    public RectangleF GetClipBounds()
    {
        return clipBounds;
    }

    private void SetClipBounds(RectangleF value)
    {
        clipBounds = value;
    }

    public IReadOnlyList<LayoutItem> GetItems()
    {
        // Returns the live list, so later additions and removals show through the read-only view.
        return items;
    }

    public IReadOnlyList<BoxItem> GetMarkers()
    {
        return markers;
    }

    public bool IsDirty()
    {
        return dirty;
    }

    public void SetDirty(bool value)
    {
        dirty = value;
    }

    /// <summary>
    ///     Removes all items from this context.
    /// </summary>
    public void ClearItems()
    {
        items.Clear();
        SetOrigin(default(PointF));
        SetBounds(default(RectangleF));
        SetContentBounds(default(RectangleF));
        SetClipBounds(default(RectangleF));
    }

    public void AddItems(IEnumerable<LayoutItem> newItems)
    {
        foreach (LayoutItem item in newItems)
        {
            AddItem(item);
        }
    }

    /// <summary>
    ///     Adds a <see cref="LayoutItem" /> to this context.
    /// </summary>
    public void AddItem(LayoutItem item)
    {
        SetBounds(AreaMath.cznc(GetBounds(), item.adxq()));
        SetContentBounds(AreaMath.cznc(GetContentBounds(), item.adxr()));
        SetClipBounds(AreaMath.cznc(GetClipBounds(), item.adxx()));
        items.Add(item);
        if (item is BoxItem box)
        {
            UpdateOrigin(box);
        }
    }

    /// <summary>
    ///     Adds a <see cref="BoxItem" /> to this context.
    /// </summary>
    public void AddMarker(BoxItem marker)
    {
        markers.Add(marker);
    }

    /// <summary>
    ///     Sorts the <see cref="LayoutItem" />s in this context.
    /// </summary>
    public void SortItems(Comparison<LayoutItem> comparison)
    {
        // Only reorders the list; bounds and origin are not recomputed.
        items.Sort(comparison);
    }

    /// <summary>
    ///     Removes all elements that match the condition.
    /// </summary>
    /// <param name="predicate">Condition should return true/false.</param>
    internal void RemoveItems(Func<LayoutItem, bool> predicate)
    {
        bool removed = false;

        // Walks backwards so that RemoveAt does not shift the indexes still to be visited.
        for (int index = items.Count - 1; index >= 0; index--)
        {
            if (predicate(items[index]))
            {
                items.RemoveAt(index);

                removed = true;
            }
        }

        // If nothing matched, the stored values stay as they are. Otherwise they are rebuilt from
        // defaults through the same steps AddItem uses.
        if (removed)
        {
            SetOrigin(default(PointF));
            SetBounds(default(RectangleF));
            SetContentBounds(default(RectangleF));
            SetClipBounds(default(RectangleF));

            foreach (LayoutItem item in items)
            {
                if (item is BoxItem box)
                {
                    UpdateOrigin(box);
                }

                SetBounds(AreaMath.cznc(GetBounds(), item.adxq()));
                SetContentBounds(AreaMath.cznc(GetContentBounds(), item.adxr()));
                SetClipBounds(AreaMath.cznc(GetClipBounds(), item.adxx()));
            }
        }
    }

    private void UpdateOrigin(BoxItem box)
    {
        PointF current = GetOrigin();

        // A stored (0,0) counts as unset, so the box's point is taken as it is. Example: origin
        // (10,5) and box point (4,8) give (4,8), the smaller X and the larger Y.
        if (current == default(PointF))
        {
            SetOrigin(box.adxs());
        }
        else
        {
            float x = Math.Min(box.adxs().X, GetOrigin().X);

            float y = Math.Max(box.adxs().Y, GetOrigin().Y);

            SetOrigin(new PointF(x, y));
        }
    }
}
