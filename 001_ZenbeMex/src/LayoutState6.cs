/*
 * Holds a mutable record for one layout step: a source item, its bounds and clip bounds, an index
 * and a text style. Each value has a getter and a setter overload of the same name, and nothing is
 * validated. Both rectangles stay RectangleF.Empty until set, and the index starts at 0.
 */
using System;
using System.Drawing;

internal class LayoutState6
{
    private LayoutItem5 source;
    private RectangleF bounds = RectangleF.Empty;
    private RectangleF clipBounds = RectangleF.Empty;
    private int index;
    private TextStyle2 style;

    public LayoutState6()
    {
    }

    internal LayoutItem5 Source()
    {
        return source;
    }

    internal void Source(LayoutItem5 value)
    {
        source = value;
    }

    internal RectangleF Bounds()
    {
        return bounds;
    }

    internal void Bounds(RectangleF value)
    {
        bounds = value;
    }

    internal RectangleF ClipBounds()
    {
        return clipBounds;
    }

    internal void ClipBounds(RectangleF value)
    {
        clipBounds = value;
    }

    internal int Index()
    {
        return index;
    }

    internal void Index(int value)
    {
        index = value;
    }

    internal TextStyle2 Style()
    {
        return style;
    }

    internal void Style(TextStyle2 value)
    {
        style = value;
    }
}
