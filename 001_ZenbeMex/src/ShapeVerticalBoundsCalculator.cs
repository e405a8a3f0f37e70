/*
 * Picks vertical ranges for placing a shape among rectangle obstacles. The range overrides choose
 * by the shape's kind code r().GU5iFh() and its relative vertical position s(), and return null
 * where no range applies. GetObstacleBounds finds the obstacles crossing a band of height a()
 * below a given top. The other overrides derive new tops from the largest top or the smallest
 * bottom among those obstacles.
 */
using System;
using System.Drawing;
using ZenbeMex.Drawing;

internal sealed class ShapeVerticalBoundsCalculator : tUJ
{
    protected override SUQ tUJiFO(IUQ area)
    {
        // Kind 25604 uses SUQ.n(area) unless r().Q() holds; all other cases defer to the base.
        if (r().GU5iFh() == 25604 && !r().Q())
        {
            return SUQ.n(area);
        }
        return base.tUJiFO(area);
    }

    protected override SUQ tUJiFu(IUQ area)
    {
        if (r().Q())
        {
            return null;
        }
        if (r().GU5iFh() == 21595)
        {
            if (!r().a())
            {
                return null;
            }
            switch (s())
            {
                case RelativeVerticalPosition.Page:
                    return SUQ.t(area);
                case RelativeVerticalPosition.Margin:
                    SUQ marginBounds = r().Q3();
                    return new SUQ(marginBounds.N(),marginBounds.Y());
                case RelativeVerticalPosition.Paragraph:
                    return new SUQ(0,area.w());
                default:
                    return null;
            }
        }
        if (r().GU5iFh() != 25604)
        {
            return null;
        }
        if (s() == RelativeVerticalPosition.Page)
        {
            return SUQ.t(area);
        }
        if (!r().a())
        {
            return null;
        }
        // For kind 25604, Line or Paragraph positioning gives no range when r().j3().q() is set.
        bool isLineOrParagraph = (s() == RelativeVerticalPosition.Line || s() == RelativeVerticalPosition.Paragraph);
        bool isFlagSet = r().j3().q();
        if (isLineOrParagraph && isFlagSet)
        {
            return null;
        }
        return SUQ.t(area);
    }

    internal ShapeVerticalBoundsCalculator(GU5 shape,Rectangle bounds) : base(shape,bounds)
    {
    }

    protected override int tUJiFI(int top)
    {
        return GetObstacleBounds(top).Y();
    }

    private SUQ GetObstacleBounds(int top)
    {
        // These extreme starting values mean that, when nothing overlaps, the pair stays at
        // Int32.MinValue and Int32.MaxValue.
        int maxTop = Int32.MinValue;
        int minBottom = Int32.MaxValue;
        int bottom = top + a();
        foreach (Rectangle obstacle in H())
        {
            // Half-open overlap test: with top 100 and a() 50, an obstacle at Y 140 counts, but
            // one starting at 150 or ending at 100 does not.
            if (top >= obstacle.Bottom || obstacle.Y >= bottom)
            {
                continue;
            }
            else
            {
                minBottom = Math.Min(minBottom,obstacle.Bottom);
                maxTop = Math.Max(maxTop,obstacle.Y);
            }
        }
        return new SUQ(maxTop,minBottom);
    }

    protected override bool tUJiFN(int top,int position)
    {
        if (top < i().Y)
        {
            return false;
        }
        if (A())
        {
            return position+i().Height <= l().Y();
        }
        return true;
    }

    protected override int tUJiFV(int top)
    {
        // Scans from the smaller of top and i().Y, then subtracts a() from the largest overlapping
        // obstacle top.
        int start = i().Y < top ? i().Y : top;
        return this.GetObstacleBounds(start).N()-a();
    }

    protected override bool tUJiFY(int top,int position)
    {
        if (!A())
        {
            return false;
        }
        return position >= l().N();
    }

    protected override Point tUJiFU(Point location)
    {
        // The passed location is ignored; the result is always the location of i().
        return i().Location;
    }
}
