/*
 * Stacks LineLayoutBase items vertically inside a box given by X, Y, Width and Height, and tracks
 * the height consumed so far. Callers check CanAddItem before AddItem. AddItem offsets the item to
 * y plus the used height plus the transformed bounds' X, then grows the used height by their Y.
 * MoveTop shifts the box and moves every stored item by the same delta.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class ItemLayout : kdt
{
    private double usedHeight;
    private double height;
    private double width;
    private double x;
    private double y;
    private readonly List<LineLayoutBase> items = new List<LineLayoutBase>();

    public ItemLayout()
    {
    }

    public void AddItem(LineLayoutBase item, IPointHandler handler)
    {
        IRectangle2 size = handler.Transform(item.Bounds());
        item.Offset(y + usedHeight + size.X());
        usedHeight += size.Y();
        items.Add(item);
    }

    public bool CanAddItem(LineLayoutBase item, IPointHandler handler)
    {
        // The first item is always accepted, even when it is taller than the box, so an empty
        // layout never rejects content.
        if (items.Count == 0)
        {
            return true;
        }
        return handler.Transform(item.Bounds()).__neadd1c54004cbf75b4c15092() + usedHeight <= height;
    }

    public void AddItem(double amount)
    {
        usedHeight += amount;
    }

    /// <summary>
    /// This has the same effect as AddItem(double): it adds amount to usedHeight without checking
    /// it against height.
    /// </summary>
    public void CanAddItem(double amount)
    {
        usedHeight += amount;
    }

    public void MoveTop(double top)
    {
        // Example: moving from y 100 to top 80 gives a delta of -20, so an item at offset 130
        // moves to 110.
        double delta = top - Y();
        Y(top);
        foreach (LineLayoutBase item in items)
        {
            item.Offset(item.__ne4f808c80029f33fbac4c704() + delta);
        }
    }

    public RectangleF Bounds()
    {
        return new RectangleF((float)X(), (float)Y(), (float)Width(), (float)Height());
    }

    public void Bounds(RectangleF bounds)
    {
        SetX(bounds.X);
        Y((double)bounds.Y);
        SetWidth((double)bounds.Width);
        SetHeight((double)bounds.Height);
    }

    public double Height()
    {
        return height;
    }

    public void SetHeight(double value)
    {
        height = value;
    }

    public double Width()
    {
        return width;
    }

    public void SetWidth(double value)
    {
        width = value;
    }

    public double X()
    {
        return x;
    }

    public void SetX(double value)
    {
        x = value;
    }

    public double Y()
    {
        return y;
    }

    public void Y(double value)
    {
        y = value;
    }

    public double UsedHeight()
    {
        return usedHeight;
    }
}
