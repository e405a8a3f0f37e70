/*
 * Visits a VU5 owner for an xP visitor, shifting every position by an offset read from the owner
 * once at construction. The visit walks the owner's T() content and then two optional parts. Each
 * part is bracketed by xPiFb/xPiFm calls on a box whose vertical position comes from the node's
 * GUZiFw(). t() computes a horizontal position beside the owner, and n() uses it to pick item
 * spans that it combines with the owner's own vertical span through SUQ.U.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class ZU0 : oU0
{
    private Point offset = Point.Empty;

    internal ZU0(GUZ node)
        : base(node)
    {
        this.offset = ((VU5)this.a()).k().o();
    }

    internal override void oU0iFb(xP visitor)
    {
        VU5 owner = (VU5)this.a();
        visitor.xPiFn(this);
        oU0.A(visitor, ((ZUZ)owner).T());
        v(visitor, owner.IU5iFd());
        v(visitor, owner.IU5iFc());
        visitor.xPiFB(this);
    }

    private static void v(xP visitor, SU5 part)
    {
        // Null parts and parts reporting g() produce no boxes and no visitor calls.
        if (part == null || ((ZUZ)part).g())
            return;

        oU0 partBox = new oU0(part);
        partBox.oU0iFO(new PointF(partBox.oU0iFu(), Ru.C3(part.GUZiFw())));
        visitor.xPiFb(partBox);
        c(visitor, part.Y());
        // Y() is visited first, then the T() chain linked through X(), then M() only when it
        // reports d().
        for (eUQ child = part.T(); child != null; child = (eUQ)child.X())
        {
            c(visitor, child);
        }
        if (part.M() != null && part.M().d())
        {
            c(visitor, part.M());
        }
        visitor.xPiFm(partBox);
    }

    private static void c(xP visitor, ZUZ node)
    {
        oU0 childBox = new oU0(node);
        childBox.oU0iFO(new PointF(childBox.oU0iFu(), Ru.C3(node.GUZiFw())));
        visitor.xPiFb(childBox);
        oU0.A(visitor, node.T());
        visitor.xPiFm(childBox);
    }

    internal int t()
    {
        VU5 owner = (VU5)this.a();
        if (owner.Y() || ((ZUZ)owner).g() || !owner.IU5iFn().F().E3())
        {
            // int.MinValue serves as the no-position result; in n() it is never greater than any
            // bounds.X, so no item spans are collected.
            return int.MinValue;
        }

        int left = this.a().GUZiFH() - this.offset.X;
        // For example, GUZiFH 100, offset.X 20 and a BK entry of 10 give left 80 and halfWidth 5.
        // That yields 75 when ZUZiFN() is false, and otherwise 85 plus GUZiFz().
        int halfWidth = owner.IU5iFn().F().BK()[owner.R().H()] / 2;
        if (!owner.ZUZiFN())
        {
            return left - halfWidth;
        }

        return left + this.a().GUZiFz() + halfWidth;
    }

    internal IList<SUQ> n()
    {
        int position = this.t();
        List<SUQ> ranges = new List<SUQ>();
        cUJ items = this.B().h().W(false);
        if (items != null)
        {
            foreach (GU5 item in items)
            {
                if (item.GU5iFh() == 21595 || item.GU5iFh() == 21537)
                {
                    Rectangle bounds = this.b(item);
                    // The strict comparisons leave out items whose left or right edge lies exactly
                    // at the position.
                    if (position > bounds.X && position < bounds.Right)
                    {
                        ranges.Add(new SUQ(bounds.Y, bounds.Bottom));
                    }
                }
            }
        }

        int height = VU5.J(((VU5)this.a()).k());
        int top = this.a().GUZiFw() - this.offset.Y;
        SUQ range = new SUQ(top, top + height);
        return range.U(ranges);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override PointF oU0iFm()
    {
        return Ru.Z3(new Point(this.a().GUZiFH() - this.offset.X, this.a().GUZiFw() - this.offset.Y));
    }

    internal VU5 B()
    {
        return (VU5)this.a();
    }

    internal Rectangle b(GU5 item)
    {
        Rectangle rect = item.e3().I();
        // Shifts by the same offset as oU0iFm and t(), so item bounds and the computed position
        // share one coordinate space.
        return new Rectangle(rect.X - this.offset.X, rect.Y - this.offset.Y, rect.Width, rect.Height);
    }
}
