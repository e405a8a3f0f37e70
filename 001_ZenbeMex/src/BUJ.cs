/*
 * Overrides tUJ hooks that give spans and placement decisions for the shape r() inside the bounds
 * i(). The case is chosen by the shape's type code, its relative positions and its alignments. The
 * span hooks may return null when no case applies. FindFreeSpan finds the rectangles from H() that
 * overlap a box of the shape's size, and tUJiFI and tUJiFV build their results on it.
 */
using System;
using System.Drawing;
using ZenbeMex.Drawing;


internal sealed class BUJ : tUJ
{
#nullable disable
    internal BUJ(GU5 shape, Rectangle bounds)
    : base(shape, bounds)
    {
    }

    protected override SUQ tUJiFO(IUQ area)
    {
        // Only a column-relative position with a() set and Q() clear uses the column span; every
        // other case gets the base result.
        if (this.r().j3().W() != RelativeHorizontalPosition.Column || !this.r().a() || this.r().Q())
            return base.tUJiFO(area);
        VU5 column = (VU5) this.r().v3().GUZiFa(jUQ.Column);
        return new SUQ(column.GUZiFH() + column.d, ((GUZ) column).S() - ((ZUZ) column).c);
    }

    protected override SUQ tUJiFu(IUQ area)
    {
        SUQ suq = null;
        // Type code 0x6404 has its own rules; any other code gets a span only when Q() is false.
        if (this.r().GU5iFh() == 25604 /*0x6404*/)
        {
            if (this.r().Q())
            {
                Point anchor = this.r().p3().GUZiFW();
                switch (this.s())
                {
                    case RelativeVerticalPosition.Margin:
                    case RelativeVerticalPosition.Page:
                    case RelativeVerticalPosition.Paragraph:
                        suq = new SUQ(area.H() - anchor.Y, area.w() - anchor.Y);
                        break;
                }
            }
            else
            {
                switch (this.s())
                {
                    case RelativeVerticalPosition.Margin:
                    case RelativeVerticalPosition.Page:
                    case RelativeVerticalPosition.TopMargin:
                    case RelativeVerticalPosition.BottomMargin:
                    case RelativeVerticalPosition.InsideMargin:
                    case RelativeVerticalPosition.OutsideMargin:
                        suq = this.r().f3();
                        break;
                    case RelativeVerticalPosition.Paragraph:
                        if (this.r().a())
                            suq = new SUQ(area.H(), area.w());
                        else if (((yUJ) this.r().v3().GUZiFa(jUQ.HeaderFooter)).M())
                        {
                            // For example, GUZiFl() of 600 and n3() of -20 give 300 + 0 = 300, so
                            // the span runs from 0 to 300; a negative n3() never shrinks it.
                            int middle = area.GUZiFl() / 2 + Math.Max(0, area.IU5iFn().F().n3());
                            suq = new SUQ(0, middle);
                        }
                        break;
                }
            }
        }
        else if (!this.r().Q())
        {
            switch (this.s())
            {
                case RelativeVerticalPosition.Margin:
                case RelativeVerticalPosition.Page:
                    suq = this.r().f3();
                    break;
                case RelativeVerticalPosition.Paragraph:
                    if (this.r().GU5iFh() == 21537 /*0x5421*/)
                    {
                        suq = this.r().Q3();
                        break;
                    }
                    break;
            }
        }
        return suq;
    }

    protected override bool tUJiFK(int y)
    {
        if (this.r().GU5iFh() == 25604 /*0x6404*/)
            return false;
        // Only right alignment can pass, and then only when the base check also agrees.
        return this.r().j3().h() == HorizontalAlignment.Right && base.tUJiFK(y);
    }

    protected override int tUJiFI(int y)
    {
        SUQ suq = this.FindFreeSpan(y);
        int num = suq.Y();
        int height = this.a();
        int end = y + height;
        // For y 100, height 50 and a free-span Y() of 180, the result is min(180, 150) = 150.
        return Math.Min(num, end);
    }

    private SUQ FindFreeSpan(int top)
    {
        Rectangle bounds = this.i();
        Rectangle candidate = new Rectangle(bounds.X, top, this.Q(), this.a());
        int y = candidate.Y;
        int bottom = candidate.Bottom;
        foreach (Rectangle rectangle in this.H())
        {
            if (candidate.IntersectsWith(rectangle))
            {
                // Each overlapping rectangle pushes y down to its bottom and pulls bottom up to
                // its top; a box spanning 100 to 150 hit by one spanning 120 to 160 ends with y
                // 160 and bottom 120.
                y = Math.Max(y, rectangle.Bottom);
                bottom = Math.Min(bottom, rectangle.Top);
            }
        }
        // Bottom is passed first; with no overlaps this is (top + a(), top).
        return new SUQ(bottom, y);
    }

    protected override bool tUJiFN(int y, int secondary)
    {
        if (y < this.i().Y)
            return false;
        if (this.r().GU5iFh() == 25604 /*0x6404*/ && this.r().j3().Z() == RelativeVerticalPosition.Line)
            return false;
        if (this.r().j3().J() == ZenbeMex.Drawing.VerticalAlignment.Bottom)
            return false;
        // When A() is set, the shape's bottom y + a() must not pass l().Y().
        return !this.A() || y + this.a() <= this.l().Y();
    }

    protected override int tUJiFV(int y)
    {
        int num = this.i().Y < y ? this.i().Y : y;
        // With num 200, N() 300 and a() 50, the result is max(300, 200) - 50 = 250.
        return Math.Max(this.FindFreeSpan(num).N(), num) - this.a();
    }

    protected override bool tUJiFY(int y, int secondary)
    {
        if (this.r().GU5iFh() == 25604 /*0x6404*/)
            return false;
        if (this.r().j3().J() != ZenbeMex.Drawing.VerticalAlignment.Bottom)
            return false;
        // Bottom alignment succeeds only for margin- or page-relative positions with A() set and
        // l().N() no greater than y.
        return (this.s() == RelativeVerticalPosition.Margin || this.s() == RelativeVerticalPosition.Page) && this.A() && this.l().N() <= y;
    }

    protected override Point tUJiFU(Point point)
    {
        return new Point(this.i().X, point.Y);
    }
}
