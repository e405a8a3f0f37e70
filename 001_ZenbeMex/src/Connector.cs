/*
 * Gathers layout elements and keeps running unions of three kinds of bounds: Bounds, ContentBounds
 * and EffectiveBounds. It also keeps an origin derived from the positions of any items that are
 * RunFormatting. AddItem grows these values one element at a time. RemoveItems resets them and
 * rebuilds them from the items that remain. ClearItems zeroes everything except the separate
 * anchors list, which only AddAnchor changes. The dirty flag is only stored and returned here;
 * nothing in this class sets or reads it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;

internal sealed class Connector
{
    private readonly List<LayoutElement2> items;
    private readonly List<RunFormatting> anchors;
    /// <summary>
    /// A value of (0,0) means no anchor has been seen yet; see UpdateOrigin.
    /// </summary>
    private PointF origin;
    private RectangleF bounds;
    private RectangleF innerBounds;
    private RectangleF outerBounds;
    private bool dirty;

    public Connector()
    {
        this.items = new List<LayoutElement2>();
        anchors = new List<RunFormatting>();
    }

    public PointF GetOrigin()
    {
        return origin;
    }

    private void SetOrigin(PointF d)
    {
        origin = d;
    }

    public RectangleF GetBounds()
    {
        return bounds;
    }

    private void SetBounds(RectangleF d)
    {
        bounds = d;
    }

    public RectangleF GetInnerBounds()
    {
        return innerBounds;
    }

    private void SetInnerBounds(RectangleF d)
    {
        innerBounds = d;
    }

    public RectangleF GetOuterBounds()
    {
        return outerBounds;
    }

    private void SetOuterBounds(RectangleF d)
    {
        outerBounds = d;
    }

    public IReadOnlyList<LayoutElement2> GetItems()
    {
        return items;
    }

    public IReadOnlyList<RunFormatting> GetAnchors()
    {
        return anchors;
    }

    public bool IsDirty()
    {
        return dirty;
    }

    public void SetDirty(bool d)
    {
        dirty = d;
    }

    /// <summary>
    /// The anchors list is left intact, so anchors survive a clear.
    /// </summary>
    public void ClearItems()
    {
        items.Clear();
        SetOrigin(default(PointF));
        SetBounds(default(RectangleF));
        SetInnerBounds(default(RectangleF));
        SetOuterBounds(default(RectangleF));
    }

    public void AddItems(IEnumerable<LayoutElement2> d)
    {
        foreach (LayoutElement2 x in d)
            AddItem(x);
    }

    /// <summary>
    /// Bounds are widened before the item is stored, and only RunFormatting items move the origin.
    /// </summary>
    public void AddItem(LayoutElement2 d)
    {
        SetBounds(RectangleExtensions.Union(GetBounds(), d.Bounds()));
        SetInnerBounds(RectangleExtensions.Union(GetInnerBounds(), d.ContentBounds()));
        SetOuterBounds(RectangleExtensions.Union(GetOuterBounds(), d.EffectiveBounds()));
        items.Add(d);
        RunFormatting anchor = d as RunFormatting;
        if (anchor != null)
            UpdateOrigin(anchor);
    }

    public void AddAnchor(RunFormatting d)
    {
        anchors.Add(d);
    }

    public void SortItems(Comparison<LayoutElement2> d)
    {
        items.Sort(d);
    }

    /// <summary>
    /// Walks backwards so that RemoveAt never shifts an index that has not been visited yet. If
    /// nothing matched, the cached bounds and origin are kept as they are.
    /// </summary>
    internal void RemoveItems(Func<LayoutElement2, bool> d)
    {
        int index;
        bool flag = false;

        for (index = items.Count - 1; index >= 0; --index)
        {
            if (d(items[index]))
            {
                items.RemoveAt(index);
                flag = true;
            }
        }

        if (!flag)
            return;

        // Everything is reset to default and then re-unioned from the surviving items, because a
        // union cannot be shrunk incrementally.
        SetOrigin(default(PointF));
        SetBounds(default(RectangleF));
        SetInnerBounds(default(RectangleF));
        SetOuterBounds(default(RectangleF));

        foreach (var x in items)
        {
            RunFormatting anchor = x as RunFormatting;
            if (anchor != null)
                UpdateOrigin(anchor);
            SetBounds(RectangleExtensions.Union(GetBounds(), x.Bounds()));
            SetInnerBounds(RectangleExtensions.Union(GetInnerBounds(), x.ContentBounds()));
            SetOuterBounds(RectangleExtensions.Union(GetOuterBounds(), x.EffectiveBounds()));
        }
    }

    /// <summary>
    /// An origin of exactly (0,0) counts as unset, so the next anchor replaces it outright. After
    /// that, X takes the minimum and Y the maximum. For example, origin (5,10) with an anchor at
    /// (3,4) becomes (3,10).
    /// </summary>
    private void UpdateOrigin(RunFormatting d)
    {
        if (GetOrigin() == new PointF())
        {
            SetOrigin(d.Position());
            return;
        }

        float x = Math.Min(d.Position().X, GetOrigin().X);
        float y = Math.Max(d.Position().Y, GetOrigin().Y);
        SetOrigin(new PointF(x, y));
    }
}
