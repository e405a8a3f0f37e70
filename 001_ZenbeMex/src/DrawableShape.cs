/*
 * Builds a shape's geometry lazily from the subclass's BuildGeometry and caches it until
 * ClearCache runs. When any edge of the result lies beyond ±4,000,000, the region is passed
 * through agqk with the shape's bounds and the geometry is rebuilt. Subscribed listeners are
 * suspended only when a subclass calls NotifyListeners.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

internal abstract class DrawableShape : ISuspendListener
{
    protected RectangleF bounds;

    private Brush4 cache;

    [ZenbeMex.XAttr.xzi(0)]
    private readonly List<ISuspendable> listeners = new();

    protected DrawableShape(RectangleF d)
    {
        bounds = d;
    }

    protected void ClearCache()
    {
        cache = null;
    }

    protected Brush4 GetCache()
    {
        return cache;
    }

    protected void SetCache(Brush4 d)
    {
        cache = d;
    }

    protected void NotifyListeners()
    {
        foreach (ISuspendable item in listeners)
        {
            item.Suspend();
        }
    }

    public void Subscribe(ISuspendable d)
    {
        listeners.Add(d);
    }

    [SpecialName]
    public Brush4 Geometry()
    {
        if (cache != null)
        {
            return cache;
        }

        Region3 region = BuildGeometry();
        // A null region, or one whose agqq() is true, returns null without caching, so
        // BuildGeometry runs again on the next call.
        if (region is null || region.agqq())
        {
            return null;
        }

        cache = region.agql();
        if (IsOutOfRange(cache))
        {
            region = region.agqk(bounds);
            cache = region.agql();
        }

        return cache;
    }

    private static bool IsOutOfRange(Brush4 d)
    {
        RectangleF rectangleF = BrushBounds.dwxl(d);
        // A Left of -4,000,001 counts as out of range; exactly 4,000,000 does not.
        if (!(Math.Abs(rectangleF.Left) > 4000000f) && !(Math.Abs(rectangleF.Top) > 4000000f) && !(Math.Abs(rectangleF.Right) > 4000000f))
        {
            return Math.Abs(rectangleF.Bottom) > 4000000f;
        }

        return true;
    }

    [SpecialName]
    public bool IsEmpty()
    {
        // With no geometry this reports false, not empty; the second Geometry call returns the
        // value cached by the first.
        if (Geometry() != null)
        {
            return Geometry().cmcv() == 0;
        }

        return false;
    }

    protected abstract Region3 BuildGeometry();
}
