/*
 * Measures a set of LayoutItem objects. The constructor stores the array and runs Layout at once,
 * so the scale and both rectangles are ready when it returns. AllValid, AnyFlagged and CombineText
 * scan the same array on demand.
 */
using System;
using Aspose.PSD;

internal sealed class LayoutMetrics
{
    private LayoutItem[] items;
    private Single scale;
    private RectangleF firstRect;
    private RectangleF secondRect;

    public LayoutMetrics(LayoutItem[] a)
    {
        this.SetItems(a);
        this.Layout();
    }


    public LayoutItem[] GetItems()
    {
        return items;
    }

    private void SetItems(LayoutItem[] a)
    {
        items = a;
    }

    /// <summary>
    /// An empty array returns true, because no item can fail the oow check.
    /// </summary>
    public Boolean AllValid()
    {
        foreach (LayoutItem c in GetItems())
        {
            if (c.oow == false)
            {
                return false;
            }
        }

        return true;
    }

    public String CombineText()
    {
        String a = String.Empty;
        foreach (LayoutItem g in GetItems())
        {
            a += g.ooq;
        }

        return a;
    }

    public Boolean AnyFlagged()
    {
        foreach (LayoutItem k in GetItems())
        {
            LayoutItem c = k;
            if (c.oot.yjo == true)
            {
                return true;
            }
        }

        return false;
    }

    public Single GetScale()
    {
        return scale;
    }

    private void SetScale(Single a)
    {
        scale = a;
    }

    public RectangleF GetFirstRect()
    {
        return firstRect;
    }

    private void SetFirstRect(RectangleF a)
    {
        firstRect = a;
    }

    public RectangleF GetSecondRect()
    {
        return secondRect;
    }

    private void SetSecondRect(RectangleF a)
    {
        secondRect = a;
    }

    public void Layout()
    {
        // a tracks the largest oot.yjs and b the smallest oor Y, starting at Single.MaxValue so
        // the first item always replaces it. c sums the oov.Right values and g keeps the largest
        // oor height.
        Single a = 0;
        Single b = Single.MaxValue;
        Single c = 0;
        Single g = 0;
        for (Int32 k = 0; k < this.GetItems().Length; k++)
        {
            LayoutItem l = this.GetItems()[k];

            RectangleF m = l.oov;
            c += m.Right;
            RectangleF r = l.oor;
            PointF s = r.Location;
            Single d = (s.Y < b == false) ? b : r.Location.Y;
            b = d;
            g = (g > r.Height) ? g : r.Height;
            a = (a > l.oot.yjs) ? a : l.oot.yjs; // Max value
        }

        // The first item sets the origin, so an empty array throws here. Example: oov.X of 2 and
        // Right values 10 and 20 give a first rectangle at X 2 that is 28 wide. An oor.X of 3 puts
        // the second rectangle at X 5 with width 25.
        LayoutItem t = this.GetItems()[0];
        RectangleF @as = t.oov;
        Single by = @as.X;
        Single @do = b;
        Single @is = by;
        RectangleF dw = t.oor;
        Single dx = @is + dw.X;
        this.SetFirstRect(new RectangleF(by, @do, c - by, a));
        this.SetSecondRect(new RectangleF(dx, b, c - dx, g));
        this.SetScale(a);
    }
}
