/*
 * Maps the generic layout operations of BaseMovementVector onto a row-based geometry: the primary
 * axis is vertical (Y and Height) and the secondary axis is horizontal (X and Width). Layout code
 * moves a cursor row by row through GetStartCursor and GetNextPrimary, trims used space with the
 * Subract methods, and places children with the AlignChild methods. Text is measured, hyphenated
 * and drawn one row per line. Start and end points come from GetStartPoint and GetLastPoint, which
 * subclasses such as LeftToRightVector supply, so every edge-based result here depends on them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.Drawers;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation.Drawers.Helpers;

namespace Aspose.OMR.Generation.MovementVectors;

internal abstract class HorizontalMovementVector : BaseMovementVector
{
    protected HorizontalMovementVector()
    {
    }

    /// <summary>
    /// The cursor starts as an empty row with the area's position and width and zero height.
    /// </summary>
    internal override Rectangle GetStartCursor(Rectangle a)
    {
        a.Height = 0;
        return a;
    }

    /// <summary>
    /// Removes from the top of a the part that is already covered, down to the last point of o; if
    /// o ends above a's top, a is returned unchanged. Example: a with Y 100 and Height 200, and o
    /// ending at Y 150, gives Y 150 and Height 150. The height is clamped at 0 when o reaches past
    /// a's bottom.
    /// </summary>
    internal override Rectangle SubractPrimaryFromStart(Rectangle a, Rectangle o)
    {
        Point x = GetLastPoint(o);
        int y = x.Y - a.Y;
        if (y < 0)
        {
            return a;
        }

        Rectangle r = a;
        r.Height = Math.Max(0, r.Height - y);
        r.Y += y;
        return r;
    }

    /// <summary>
    /// Cuts off the part of a that lies below the start of o by shrinking the height and keeping
    /// the top. Example: a ending at Y 300 and o starting at Y 250 reduces the Height by 50. If o
    /// starts below a's last point, a is returned unchanged.
    /// </summary>
    internal override Rectangle SubractPrimaryFromEnd(Rectangle a, Rectangle o)
    {
        Point r = GetStartPoint(o);
        Point s = GetLastPoint(a);
        int t = s.Y - r.Y;
        if (t < 0)
        {
            return a;
        }

        Rectangle u = a;
        u.Height -= t;
        return u;
    }

    /// <summary>
    /// Only the vertical line alignment is set; values not listed leave the passed format as it is,
    /// and the same instance is returned.
    /// </summary>
    internal override StringFormat UpdateStringFormat(StringFormat a, VerticalAlignment o)
    {
        if (o == VerticalAlignment.Top)
        {
            a.LineAlignment = StringAlignment.Near;
        }
        else if (o == VerticalAlignment.Center)
        {
            a.LineAlignment = StringAlignment.Center;
        }
        else if (o == VerticalAlignment.Bottom)
        {
            a.LineAlignment = StringAlignment.Far;
        }
        return a;
    }

    /// <summary>
    /// Moves o vertically inside a and keeps its X. Center example: a at Top 0 with Height 100
    /// (center 50) and o at Top 10 with Height 20 (center 20) give an offset of 30, so o ends at
    /// Top 40. Centers use integer division, so odd heights round toward zero.
    /// </summary>
    internal override Rectangle AlignChildPrimary(Rectangle a, Rectangle o, VerticalAlignment x = VerticalAlignment.Center)
    {
        int y = 0;
        if (x == VerticalAlignment.Center)
        {
            int r = o.Top + o.Height / 2;
            int s = a.Top + a.Height / 2;
            y = s - r;
        }
        else if (x == VerticalAlignment.Top)
        {
            y = a.Top - o.Top;
        }
        else if (x == VerticalAlignment.Bottom)
        {
            y = a.Bottom - o.Bottom;
        }
        else
        {
            throw new InvalidConfigurationException($"Unexpected value for vertical alignment: {x}");
        }

        int t = PrecisionHelper.Int(y);
        o.Offset(0, t);
        return o;
    }

    /// <summary>
    /// A point counts as later only when it is strictly lower; an equal Y does not.
    /// </summary>
    internal override bool IsLaterPrimary(Point a, Point o)
    {
        return a.Y > o.Y;
    }

    internal override void GetBottomLine(Rectangle a, out Point o, out Point x)
    {
        o = new Point(a.Left, a.Bottom);
        x = new Point(a.Right, a.Bottom);
    }

    internal override Size UpdatePrimaryAxis(Size a, Size o)
    {
        return UpdatePrimaryAxis(a, o.Height);
    }

    /// <summary>
    /// Splits the area into one row per line, puts each measured line at the start of its row, and
    /// then aligns it horizontally against the width of the whole area, not just its row.
    /// </summary>
    internal override void DrawLines(Graphics a, List<string> o, Font x, Brush y, Rectangle @as, AlignmentEnum by)
    {
        List<Rectangle> secPoints = DivideIntoPrimarySections(@as, o.Count);

        for (int i = 0; i < o.Count; i++)
        {
            Rectangle at = secPoints[i];
            string text = o[i];
            Size size = MeasureString(a, text, x);
            Point start = GetStartPoint(at);
            Rectangle localSmallRect = Rectangle(start, size);
            Rectangle smallRect = AlignChildSecondary(@as, localSmallRect, by);
            DrawString(a, text, x, y, smallRect, GetStringFormat(by));
        }
    }

    internal override Point SetSecondaryAxis(Point a, int o)
    {
        a.X = o;
        return a;
    }

    internal override int GetSecondaryValue(Point a)
    {
        return a.X;
    }

    /// <summary>
    /// X must be below o and Y must be below x; both bounds are exclusive, and no lower bound is
    /// checked, so negative coordinates pass.
    /// </summary>
    internal override bool IsInsidePage(Point a, int o, int x)
    {
        return a.X < o && a.Y < x;
    }

    /// <summary>
    /// Horizontal counterpart of AlignChildPrimary that moves o along X only; for unknown values it
    /// throws NotImplementedException instead of the configuration exception. Example: Right
    /// alignment with a.Right 200 and o.Right 150 shifts o by 50.
    /// </summary>
    internal override Rectangle AlignChildSecondary(Rectangle a, Rectangle o, AlignmentEnum x = AlignmentEnum.Center)
    {
        int y;
        if (x == AlignmentEnum.Left)
        {
            y = a.Left - o.Left;
        }
        else if (x == AlignmentEnum.Center)
        {
            int r = o.Left + o.Width / 2;
            int s = a.Left + a.Width / 2;
            y = s - r;
        }
        else if (x == AlignmentEnum.Right)
        {
            y = a.Right - o.Right;
        }
        else
        {
            throw new NotImplementedException($"Unexpected value (ToString returns '{x}'");
        }
        int t = PrecisionHelper.Int(y);
        o.Offset(t, 0);
        return o;
    }

    internal override Size SetPrimaryAxis(Size a, Size o)
    {
        return SetPrimaryAxis(a, o.Height);
    }

    internal override List<Rectangle> DivideIntoPrimarySections(Rectangle a, int o)
    {
        return RectangleExtensions.SplitRows(a, o);
    }

    internal override Size UpdatePrimaryAxis(Size a, int o)
    {
        a.Height += o;
        return a;
    }

    internal override Size UpdateSecondaryAxis(Size a, int o)
    {
        a.Width += o;
        return a;
    }

    /// <summary>
    /// The next row begins at a's bottom-left corner, with a's width and zero height, so the cursor
    /// grows downward.
    /// </summary>
    internal override Rectangle GetNextPrimary(Rectangle a)
    {
        return PrecisionHelper.CeilRectangle(a.Left, a.Bottom, a.Width, 0.0f);
    }

    /// <summary>
    /// Each coordinate is maximized on its own, so the result may match neither input: (10, 50) and
    /// (30, 20) give (30, 50).
    /// </summary>
    internal override Point CreateLatestPoint(Point a, Point o)
    {
        int x = Math.Max(a.X, o.X);
        int y = Math.Max(a.Y, o.Y);
        return new Point(x, y);
    }

    /// <summary>
    /// Only the shorter rectangle moves, vertically, by the difference between the two values of
    /// Top minus half the height; equal heights leave both in place. Example: a at Top 0 with
    /// Height 40 and o at Top 0 with Height 10 move o down by 15, so both centers sit at 20.
    /// </summary>
    internal override void AlignRectanglesPrimary(ref Rectangle a, ref Rectangle o)
    {
        if (a.Height == o.Height)
        {
            return;
        }

        if (a.Height > o.Height)
        {
            int x = a.Top - a.Height / 2;
            int y = o.Top - o.Height / 2;
            int s = y - x;
            o.Offset(0, s);
            return;
        }

        int r = o.Top - o.Height / 2;
        int t = a.Top - a.Height / 2;
        int u = t - r;
        a.Offset(0, u);
    }

    internal override int GetPrimaryValue(Size a)
    {
        return a.Height;
    }

    internal override Size SetSecondaryAxis(Size a, Size o)
    {
        a.Width = o.Width;
        return a;
    }

    internal override Size SetSecondaryAxis(Size a, int o)
    {
        a.Width = o;
        return a;
    }

    internal override Size SetPrimaryAxis(Size a, int o)
    {
        a.Height = o;
        return a;
    }

    /// <summary>
    /// On a tie the first argument is returned.
    /// </summary>
    internal override Size MaxPrimaryAxis(Size a, Size o)
    {
        if (a.Height >= o.Height)
        {
            return a;
        }

        return o;
    }

    internal override Size MaxSecondaryAxis(Size a, Size o)
    {
        if (a.Width >= o.Width)
        {
            return a;
        }

        return o;
    }

    internal override List<Rectangle> DivideIntoSecondarySections(Rectangle a, int o, int x = 0)
    {
        return RectangleExtensions.SplitEvenly(a, (float)o, (float)x);
    }

    internal override List<Rectangle> DivideIntoSecondarySections(Rectangle a, int o, int x, List<int> y)
    {
        return RectangleExtensions.SplitByPercent(a, o, x, y);
    }

    internal override Point UpdatePrimaryAxis(Point a, int o)
    {
        a.Y += o;
        return a;
    }

    internal override Point SetPrimaryAxis(Point a, Point o)
    {
        a.Y = o.Y;
        return a;
    }

    internal override Point SetSecondaryAxis(Point a, Point o)
    {
        a.X = o.X;
        return a;
    }

    /// <summary>
    /// Measures at a point with a fresh default format, so no wrapping width applies, and rounds
    /// the float result up to whole pixels; callers compare these rounded widths against their
    /// limits.
    /// </summary>
    internal override Size MeasureString(Graphics a, string o, Font x)
    {
        using (StringFormat f = new StringFormat())
        {
            return System.Drawing.Size.Ceiling(a.MeasureString(o, x, PointF.Empty, f));
        }
    }

    /// <summary>
    /// Gives the font's line height in points by scaling the size by ascent plus descent over the
    /// em height. For example, 12 points with ascent plus descent 2400 and em height 2048 give
    /// about 14.06.
    /// </summary>
    protected float GetEmSize(Font a)
    {
        float o = a.SizeInPoints;
        float x = (float)a.FontFamily.GetCellAscent(a.Style) + (float)a.FontFamily.GetCellDescent(a.Style);
        float y = a.FontFamily.GetEmHeight(a.Style);
        return o * x / y;
    }

    internal override int GetSecondaryValue(Size a)
    {
        return a.Width;
    }

    internal override int GetPrimaryValue(Point a)
    {
        return a.Y;
    }

    internal override Point SetPrimaryAxis(Point a, int o)
    {
        a.Y = o;
        return a;
    }

    /// <summary>
    /// Centers the text vertically in r and keeps the point's X; unlike MeasureString, it uses the
    /// default measuring overload. Example: r.Y 100, Height 50 and a text height of 20 give Y 115.
    /// </summary>
    internal override Point AlignTextPrimary(Graphics a, Point o, string x, Font y, Rectangle r)
    {
        SizeF s = a.MeasureString(x, y);
        Size t = PrecisionHelper.CeilSize(s);
        o.Y = r.Y + r.Height / 2 - t.Height / 2;
        return o;
    }

    internal override Size EnlargePrimary(Size a, Size o)
    {
        a.Height += o.Height;
        return a;
    }

    /// <summary>
    /// Arguments come in primary, secondary order, so Size(30, 100) is Width 100, Height 30.
    /// </summary>
    internal override Size Size(int a, int o)
    {
        return new Size(o, a);
    }

    /// <summary>
    /// Keeps the top and changes the height so the rectangle's last point lands on o.Y; a point
    /// above the current end makes it shorter.
    /// </summary>
    internal override Rectangle SetLastPointPrimary(Rectangle a, Point o)
    {
        Point x = GetLastPoint(a);
        int y = o.Y - x.Y;
        a.Size = UpdatePrimaryAxis(a.Size, y);
        return a;
    }

    /// <summary>
    /// Replaces the word at index o with a hyphenated head followed by the remaining tail and moves
    /// later words one place along. a is replaced by a new array that is one longer, so callers
    /// that loop by a.Length see the new entry. x is the available space, and the head always keeps
    /// at least one character.
    /// </summary>
    protected void SplitWordIntoMultiple(ref string[] a, int o, Size x, Size y, Graphics s, Font t)
    {
        string[] u = new string[a.Length + 1];
        for (int i = 0; i < o; i++)
        {
            u[i] = a[i];
        }

        string localText = a[o];
        Size size = MeasureString(s, localText, t);
        double charCount;
        int over;
        // Estimates how many characters fit by using the average character width, rounded up.
        // Example: a 10-letter word 100 px wide gives 10 px per character; with 45 px free, 4 fit.
        // The loop below then measures 6, 5 and 4 characters and stops at 2, which gives ab- and
        // cdefghij.
        charCount = Math.Ceiling(size.Width / (double)localText.Length);
        over = (int)Math.Floor(x.Width / charCount);
        int removedCharCount = Math.Max(1, Math.Min(over, localText.Length - 2));
        for (; removedCharCount > 1; removedCharCount--)
        {
            // The estimate is capped so that the estimate plus 2 stays within the word length.
            string newText = localText.Substring(0, removedCharCount + 2);
            Size size2 = MeasureString(s, newText, t);
            if (size2.Width < x.Width)
            {
                break;
            }
        }

        u[o] = localText.Substring(0, removedCharCount) + "-";
        u[o + 1] = localText.Substring(removedCharCount);
        int l = o + 2;
        int k = o + 1;
        while (k < a.Length)
        {
            u[l] = a[k];
            k++;
            l++;
        }

        a = u;
    }
}
