/*
 * Base for layout nodes that keep a bounding rectangle, a horizontal cursor and a list of ufm
 * entries. Shift moves the cursor, the bounds and every entry's position right by the same amount.
 * Subclasses supply entry bounds, arranging and CreateNext.
 */
using System.Collections.Generic;
using System.Drawing;

internal abstract class LayoutNode3
{
    protected LayoutNode3(System.Drawing.PointF d)
    {
        // The bounds start at the given point with zero size, and the cursor starts at its X.
        bounds = new System.Drawing.RectangleF(d, new System.Drawing.SizeF());
        cursorX = d.X;
    }

    protected void Shift(float d)
    {
        cursorX += d;
        // The Y offset is zero, so only horizontal moves happen. For example, Shift(5) moves an
        // entry at (10, 20) to (15, 20).
        System.Drawing.SizeF x = new System.Drawing.SizeF(d, 0);
        bounds = new System.Drawing.RectangleF(bounds.Location + x, bounds.Size);
        foreach (ufm y in entries)
            y.eksg(new System.Drawing.PointF(y.eksi().X + x.Width, y.eksi().Y + x.Height));
    }

    public abstract System.Drawing.RectangleF GetEntryBounds(ufm d);
    public abstract void ArrangeEntry(ufm d);

    /// <summary>
    /// This returns the live list, so callers add entries directly.
    /// </summary>
    public System.Collections.Generic.IList<ufm> GetEntries()
    {
        return entries;
    }

    public System.Drawing.RectangleF GetBounds()
    {
        return bounds;
    }

    public void SetBounds(System.Drawing.RectangleF d)
    {
        bounds = d;
    }

    public abstract LayoutNode3 CreateNext(bool d, float e);

    protected float GetCursorX()
    {
        return cursorX;
    }

    protected void SetCursorX(float d)
    {
        cursorX = d;
    }

    private System.Drawing.RectangleF bounds;
    private float cursorX;
    private readonly System.Collections.Generic.List<ufm> entries = new System.Collections.Generic.List<ufm>();
}
