/*
 * Models an axis-aligned quadrilateral as four corner points, exposed through the overridden
 * FillColor, LineColor, ShadowColor and TextColor accessors as the top-left, bottom-left,
 * bottom-right and top-right corners. Each setter replaces one corner and copies its Width into
 * the corner sharing its column and its Height into the corner sharing its row, so Width acts as
 * the horizontal value and Height as the vertical one. Contains and SetChildren group quads that
 * share corners, and Opacity and Thickness reorder corners before measuring the span.
 */
using System;
using System.Collections.Generic;
using DraneZo;

internal sealed class Quad : ShapeStyleBase
{
    private IMeasurable2 topLeft;
    private IMeasurable2 topRight;
    private IMeasurable2 bottomLeft;
    private IMeasurable2 bottomRight;
    /// <summary>
    /// Only the first constructor sets this flag; the other constructors leave it false.
    /// </summary>
    private bool visible;
    private bool locked;

    /// <summary>
    /// Stores the given points as they are, so the caller must pass opposite and sameRow/sameColumn
    /// corners that already line up.
    /// </summary>
    internal Quad(IMeasurable2 first, IMeasurable2 opposite, IMeasurable2 sameRow, IMeasurable2 sameColumn, bool isVisible = false)
    {
        topLeft = first;
        bottomRight = opposite;
        topRight = sameRow;
        bottomLeft = sameColumn;
        SetVisible(isVisible);
    }

    /// <summary>
    /// Applies only the scale (A, D) and offset (E, F) of the matrix. A negative Width or Height is
    /// handled by starting from the other edge, so the box is built from the smaller raw
    /// coordinate. For example, with X=10, Width=-4, A=2 and E=1, left=(10-4)*2+1=13 and
    /// right=10*2+1=21.
    /// </summary>
    internal Quad(Matrix matrix, DraneZo.Operators.Re rect)
    {
        double left, right;
        if (rect.Width > 0d)
        {
            left = rect.X * matrix.A + matrix.E;
            right = (rect.X + rect.Width) * matrix.A + matrix.E;
        }
        else
        {
            left = (rect.X + rect.Width) * matrix.A + matrix.E;
            right = rect.X * matrix.A + matrix.E;
        }

        double top, bottom;
        if (rect.Height > 0d)
        {
            top = rect.Y * matrix.D + matrix.F;
            bottom = (rect.Y + rect.Height) * matrix.D + matrix.F;
        }
        else
        {
            top = (rect.Y + rect.Height) * matrix.D + matrix.F;
            bottom = rect.Y * matrix.D + matrix.F;
        }

        topLeft = new PathPoint(left, top);
        bottomRight = new PathPoint(right, bottom);
        topRight = new PathPoint(right, top);
        bottomLeft = new PathPoint(left, bottom);
    }

    /// <summary>
    /// Orders X by the raw coordinates. Y is ordered by raw values only when moveTo.Y is larger.
    /// Otherwise the sign of D decides: with moveTo.Y=0, lineTo.Y=10, D=-1 and F=100, the else
    /// branch gives top=90 and bottom=100.
    /// </summary>
    internal Quad(Matrix matrix, DraneZo.Operators.MoveTo moveTo, DraneZo.Operators.LineTo lineTo)
    {
        double left, right;
        if (moveTo.X > lineTo.X)
        {
            left = lineTo.X * matrix.A + matrix.E;
            right = moveTo.X * matrix.A + matrix.E;
        }
        else
        {
            left = moveTo.X * matrix.A + matrix.E;
            right = lineTo.X * matrix.A + matrix.E;
        }

        double top, bottom;
        if (moveTo.Y > lineTo.Y)
        {
            top = lineTo.Y * matrix.D + matrix.F;
            bottom = moveTo.Y * matrix.D + matrix.F;
        }
        else if (matrix.D > 0d)
        {
            top = moveTo.Y * matrix.D + matrix.F;
            bottom = lineTo.Y * matrix.D + matrix.F;
        }
        else
        {
            top = lineTo.Y * matrix.D + matrix.F;
            bottom = moveTo.Y * matrix.D + matrix.F;
        }

        topLeft = new PathPoint(left, top);
        bottomRight = new PathPoint(right, bottom);
        topRight = new PathPoint(right, top);
        bottomLeft = new PathPoint(left, bottom);
    }

    /// <summary>
    /// Uses width and height without reordering, so negative sizes give a top-left that is not the
    /// minimum.
    /// </summary>
    internal Quad(double x, double y, double width, double height)
    {
        topLeft = new PathPoint(x, y);
        bottomLeft = new PathPoint(x, y + height);
        topRight = new PathPoint(x + width, y);
        bottomRight = new PathPoint(x + width, y + height);
    }

    internal override IMeasurable2 FillColor()
    {
        return topLeft;
    }

    /// <summary>
    /// Replaces top-left, then moves bottom-left to its column and top-right to its row so the
    /// edges stay aligned.
    /// </summary>
    internal override void SetFillColor(IMeasurable2 point)
    {
        topLeft = point;
        bottomLeft.SetWidth(point.Width());
        topRight.SetHeight(point.Height());
    }

    internal override IMeasurable2 LineColor()
    {
        return bottomLeft;
    }

    internal override void SetLineColor(IMeasurable2 point)
    {
        bottomLeft = point;
        topLeft.SetWidth(point.Width());
        bottomRight.SetHeight(point.Height());
    }

    internal override IMeasurable2 ShadowColor()
    {
        return bottomRight;
    }

    internal override void SetShadowColor(IMeasurable2 point)
    {
        bottomRight = point;
        topRight.SetWidth(point.Width());
        bottomLeft.SetHeight(point.Height());
    }

    internal override IMeasurable2 TextColor()
    {
        return topRight;
    }

    internal override void SetTextColor(IMeasurable2 point)
    {
        topRight = point;
        bottomRight.SetWidth(point.Width());
        topLeft.SetHeight(point.Height());
    }

    /// <summary>
    /// Removes from shapes every shape this quad Contains and returns it, together with all shapes
    /// reachable from those through repeated SetChildren calls. The caller's list is changed, so
    /// each shape is claimed at most once.
    /// </summary>
    internal override List<ShapeStyleBase> SetChildren(List<ShapeStyleBase> shapes)
    {
        List<ShapeStyleBase> list = new List<ShapeStyleBase>();
        int i = 0;
        while (i < shapes.Count)
        {
            if (Contains(shapes[i]))
            {
                list.Add(shapes[i]);
                shapes.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }

        // list grows during the loop because the condition rereads Count, so newly added shapes
        // are visited too. By then most of their neighbours have already been removed from shapes.
        for (int j = 0; j < list.Count; j++)
        {
            list.AddRange(list[j].SetChildren(shapes));
        }

        return list;
    }

    /// <summary>
    /// A single matching corner pair is enough. In order, the slots test other against this quad's
    /// left edge, bottom, right edge and top, each by two corner pairings.
    /// </summary>
    internal override bool Contains(ShapeStyleBase other)
    {
        bool[] b = new bool[4];
        b[0] = FillColor().IsEqualSize(other.TextColor())
            || LineColor().IsEqualSize(other.ShadowColor());
        b[1] = LineColor().IsEqualSize(other.FillColor())
            || ShadowColor().IsEqualSize(other.TextColor());
        b[2] = ShadowColor().IsEqualSize(other.LineColor())
            || TextColor().IsEqualSize(other.FillColor());
        b[3] = FillColor().IsEqualSize(other.LineColor())
            || TextColor().IsEqualSize(other.ShadowColor());
        return BoolArrays.AnyTrue(b);
    }

    /// <summary>
    /// True only when all four corners match their counterparts in other through IsEqualSize.
    /// </summary>
    internal override bool IsChildOf(ShapeStyleBase other)
    {
        if (!LineColor().IsEqualSize(other.LineColor()))
            return false;
        if (!FillColor().IsEqualSize(other.FillColor()))
            return false;
        if (TextColor().IsEqualSize(other.TextColor())
            && ShadowColor().IsEqualSize(other.ShadowColor()))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// First swaps the Width values of both the top pair and the bottom pair when top-right is left
    /// of top-left, so the result is never negative. For example, if top-left has 8 and top-right
    /// has 3, they are swapped and 8-3=5 is returned. This call changes the corner points.
    /// </summary>
    internal override double Opacity()
    {
        if (TextColor().Width() - FillColor().Width() < 0d)
        {
            double t = FillColor().Width();
            FillColor().SetWidth(TextColor().Width());
            TextColor().SetWidth(t);
            t = ShadowColor().Width();
            ShadowColor().SetWidth(LineColor().Width());
            LineColor().SetWidth(t);
        }
        return TextColor().Width() - FillColor().Width();
    }

    /// <summary>
    /// Same scheme vertically: swaps Heights of the left and right pairs when bottom-left is above
    /// top-left, then returns the non-negative height.
    /// </summary>
    internal override double Thickness()
    {
        if (LineColor().Height() - FillColor().Height() < 0d)
        {
            double t = FillColor().Height();
            FillColor().SetHeight(LineColor().Height());
            LineColor().SetHeight(t);
            t = TextColor().Height();
            TextColor().SetHeight(ShadowColor().Height());
            ShadowColor().SetHeight(t);
        }
        return LineColor().Height() - FillColor().Height();
    }

    internal override double Radius()
    {
        return FillColor().Width();
    }

    internal override double Spacing()
    {
        return FillColor().Height();
    }

    /// <summary>
    /// Sets the Height of the top-left point only; the other corners are not updated here.
    /// </summary>
    internal override void SetOpacity(double value)
    {
        FillColor().SetHeight(value);
    }

    internal override bool IsVisible()
    {
        return visible;
    }

    internal override void SetVisible(bool value)
    {
        visible = value;
    }

    internal override bool IsLocked()
    {
        return locked;
    }

    internal override void SetLocked(bool value)
    {
        locked = value;
    }

    /// <summary>
    /// True only when all four strict comparisons hold. The last one compares this top-right with
    /// other's bottom-right.
    /// </summary>
    internal override bool IsSameStyle(ShapeStyleBase other)
    {
        if (FillColor().IsWiderThan(other.FillColor())
            && other.ShadowColor().IsWiderThan(ShadowColor())
            && other.LineColor().IsTallerThan(LineColor())
            && TextColor().IsTallerThan(other.ShadowColor()))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Mirrors IsSameStyle with the operands of the first three tests swapped. The last test again
    /// pairs a top-right with a bottom-right.
    /// </summary>
    internal override bool IsCompatible(ShapeStyleBase other)
    {
        if (other.FillColor().IsWiderThan(FillColor())
            && ShadowColor().IsWiderThan(other.ShadowColor())
            && LineColor().IsTallerThan(other.LineColor())
            && other.TextColor().IsTallerThan(ShadowColor()))
        {
            return true;
        }
        return false;
    }
}
