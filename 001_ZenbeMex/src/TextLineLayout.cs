/*
 * Stacks IPathBuilder items along a running cursor measured from y, inside a box given by x, y,
 * width and height. AddItem places each item at y plus the cursor plus its left inset, then
 * advances the cursor by its right inset. CanFit checks for room before that, and MoveTo shifts
 * the box and every placed item together.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

internal sealed class TextLineLayout : IPointSource
{
    private double cursor;

    private double height;

    private double width;

    private double x;

    private double y;

    private readonly List<IPathBuilder> items = new();

    public void AddItem(IPathBuilder d, ITransformApplier e)
    {
        IInsets insets = e.bapa(d.Color());
        d.bqkx(y + cursor + insets.GetLeft());
        cursor += insets.GetRight();
        items.Add(d);
    }

    public bool CanFit(IPathBuilder d, ITransformApplier e)
    {
        // The first item always fits, even when its bottom inset exceeds the height.
        if (items.Count == 0)
        {
            return true;
        }

        return (double)e.bapa(d.Color()).GetBottom() + cursor <= height;
    }

    public void AdvanceCursor(double d)
    {
        cursor += d;
    }

    public void AdvanceCursorBy(double d)
    {
        cursor += d;
    }

    public void MoveTo(double d)
    {
        // Items move by the same amount as y: with y at 10 and an item at 15, MoveTo(30) puts the
        // item at 35.
        double num = d - GetY();
        SetY(d);
        foreach (IPathBuilder item in items)
        {
            item.bqkx(item.bqky() + num);
        }
    }

    public RectangleF GetBounds()
    {
        // The width comes from ReadCount and the height from Read.
        return new((float)GetX(), (float)GetY(), (float)ReadCount(), (float)Read());
    }

    public void SetBounds(RectangleF d)
    {
        Reset(d.X);
        SetY(d.Y);
        SetWidth(d.Width);
        SetHeight(d.Height);
    }

    [SpecialName]
    public double Read()
    {
        return height;
    }

    [SpecialName]
    public void SetHeight(double d)
    {
        height = d;
    }

    [SpecialName]
    public double ReadCount()
    {
        return width;
    }

    [SpecialName]
    public void SetWidth(double d)
    {
        width = d;
    }

    [SpecialName]
    public double GetX()
    {
        return x;
    }

    [SpecialName]
    public void Reset(double d)
    {
        x = d;
    }

    public double GetY()
    {
        return y;
    }

    public void SetY(double d)
    {
        y = d;
    }

    [SpecialName]
    public double GetCursor()
    {
        return cursor;
    }
}
