/*
 * Lays out and draws text for left-to-right, top-to-bottom flow: a rectangle's start point is its
 * top-left corner, its last point is its bottom-right corner, and the default alignment is Left.
 * Input text is cut into pieces at line breaks and tabs, and the pieces are packed greedily into
 * lines, either against a fixed size or around an obstacle rectangle. The long-word policy decides
 * whether an oversized piece is drawn over, raises an exception, or is hyphenated through
 * SplitWordIntoMultiple. Drawing goes through DrawString, which sets tab stops on the given
 * format, and the secondary Subract methods split space from the left edge or from the right edge.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.Drawers;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation.Drawers.Helpers;

namespace Aspose.OMR.Generation.MovementVectors;

internal sealed class LeftToRightVector : HorizontalMovementVector
{
    public LeftToRightVector()
    {
    }

    /// <summary>
    /// o shifts X and x shifts Y.
    /// </summary>
    internal override Point Offset(Point a, int o, int x)
    {
        a.X += o;
        a.Y += x;
        return a;
    }

    internal override Size SplitTextIntoLines(Graphics a, string o, Font x, Size y, LongWordHandling s, out List<string> t)
    {
        // Only line breaks and tabs separate pieces, and empty pieces are dropped, so a piece may
        // contain spaces and blank lines vanish.
        string[] s2 = o.Split(new string[4] { "\r\n", "\n", "\r", "\t" }, StringSplitOptions.RemoveEmptyEntries);
        int wordIndex;
        string line;
        wordIndex = 0;
        line = string.Empty;
        t = new List<string>();
        while (true)
        {
            // After the last piece the pending line is added even when it is empty, so empty input
            // still yields one empty line.
            if (wordIndex == s2.Length)
            {
                t.Add(line);
                break;
            }

            string word = s2[wordIndex];
            // Each accepted piece is followed by a newline, so a line grows downward by one piece
            // per row: its measured width is that of the widest piece and its height is the sum of
            // the rows.
            string text = line + word + "\n";
            Size size = MeasureString(a, text, x);
            // A width limit of zero or less makes every candidate fail; a height limit is applied
            // only when it is positive.
            bool isValid = y.Width > 0 && size.Width < y.Width;
            if (y.Height > 0)
            {
                isValid = isValid && size.Height < y.Height;
            }

            // The policy checks apply only while the current line is empty, which is the only case
            // where the piece cannot move to a fresh line; DrawOver is tested first and accepts
            // the piece unchanged.
            if (!isValid && string.IsNullOrWhiteSpace(line) && s == LongWordHandling.DrawOver)
            {
                isValid = true;
            }

            if (!isValid && string.IsNullOrWhiteSpace(line) && s == LongWordHandling.ThrowException)
            {
                throw new ChildOverflowException($"A single word '{word}' is too large to fit into a cell (font size: {x.Size}, dimensions {y.Width}x{y.Height}).");
            }

            if (!isValid && string.IsNullOrWhiteSpace(line) && s == LongWordHandling.Hyphenation)
            {
                // The word index is not advanced, so the loop retries with the shorter head that
                // was just inserted.
                SplitWordIntoMultiple(ref s2, wordIndex, y, size, a, x);
            }
            else if (isValid)
            {
                line = text;
                wordIndex++;
            }
            else
            {
                // A piece rejected on a non-empty line closes that line and is then tried again on
                // an empty one.
                t.Add(line);
                line = string.Empty;
            }
        }

        // The returned size takes its width from the limit y and its height from the sum of the
        // measured heights of all produced lines.
        Size a2 = default(Size);
        a2 = SetSecondaryAxis(a2, y);
        foreach (string localText in t)
        {
            Size size2 = MeasureString(a, localText, x);
            a2 = EnlargePrimary(a2, size2);
        }

        return a2;
    }

    /// <summary>
    /// Wraps text like SplitTextIntoLines but moves a start cursor down the page and keeps clear of
    /// shape. y, s and t are parallel arrays holding each line's text, its measured rectangle, and
    /// the rectangle of space it was fitted into.
    /// </summary>
    internal override void SplitTextIntoWrappedLines(Graphics a, string o, Font x, Rectangle useSpace, Rectangle maxSpace, Rectangle shape, LongWordHandling lw, out string[] y, out Rectangle[] s, out Rectangle[] t)
    {
        string[] u = o.Split(new string[4] { "\r\n", "\n", "\r", "\t" }, StringSplitOptions.RemoveEmptyEntries);
        string localText;
        Rectangle localSize;
        List<string> list;
        List<Rectangle> localSmallRects;
        List<Rectangle> localBigRects;
        int wordIndex;
        string text;
        wordIndex = 0;
        text = string.Empty;
        localSize = System.Drawing.Rectangle.Empty;
        list = new List<string>();
        localSmallRects = new List<Rectangle>();
        localBigRects = new List<Rectangle>();
        Point point = GetStartPoint(maxSpace);
        Point start = point;
        Size space;
        string newWord;
        Rectangle localSmallRect;
        bool isValid;
        Point point2 = GetStartPoint(useSpace);
        space = System.Drawing.Size.Empty;
        Rectangle localBigRect = System.Drawing.Rectangle.Empty;
        while (true)
        {
            if (wordIndex == u.Length)
            {
                // The final line is stored with the last accepted measurement and the last space
                // rectangle; if there are no pieces at all, both stay empty.
                list.Add(text);
                localSmallRects.Add(localSize);
                localBigRects.Add(localBigRect);
                break;
            }

            newWord = u[wordIndex];
            localText = text + newWord + "\n";
            // While the cursor's Y lies within the vertical span of shape, maxSpace supplies the
            // size and left edge; elsewhere useSpace does.
            if (shape.Top <= start.Y && start.Y < shape.Bottom)
            {
                space = maxSpace.Size;
                start = SetSecondaryAxis(start, point);
            }
            else
            {
                space = useSpace.Size;
                start = SetSecondaryAxis(start, point2);
            }

            localSmallRect = Rectangle(start, MeasureString(a, localText, x));
            localBigRect = Rectangle(start, space);
            isValid = false;
            if (space.Width > 0)
            {
                isValid = localSmallRect.Width < space.Width;
            }

            bool flag = default(bool);
            if (space.Height > 0)
            {
                bool flag3;
                if (isValid)
                {
                    flag3 = localSmallRect.Height < space.Height;
                }
                else
                {
                    flag3 = false;
                }

                isValid = flag3;
            }

            // A candidate that overlaps shape is rejected later even if it fits; on an empty line
            // under ThrowException this is an error.
            flag = shape.IntersectsWith(localSmallRect);
            if (flag && string.IsNullOrWhiteSpace(text) && lw == LongWordHandling.ThrowException)
            {
                throw new ChildOverflowException($"A single word '{newWord}' is too large to fit into a cell (font size: {x.Size}"
                                                 + $", offset: {shape}).");
            }

            if (!isValid && string.IsNullOrWhiteSpace(text) && lw == LongWordHandling.ThrowException)
            {
                throw new ChildOverflowException($"A single word '{newWord}' is too large to fit into a cell (font size: {x.Size}, dimensions {space.Width}x{space.Height}).");
            }

            // Hyphenation is decided before the overlap is taken into account, so a piece that
            // fits but overlaps shape is not split. It closes the line instead, and repeated empty
            // lines step the cursor down by the piece's height until it no longer overlaps.
            if (!isValid && string.IsNullOrWhiteSpace(text) && lw == LongWordHandling.Hyphenation)
            {
                SplitWordIntoMultiple(ref u, wordIndex, space, localSmallRect.Size, a, x);
                continue;
            }

            isValid = isValid && !flag;
            // DrawOver accepts an oversized or overlapping piece only when that piece starts a
            // line.
            if (!isValid && string.IsNullOrWhiteSpace(text) && lw == LongWordHandling.DrawOver)
            {
                isValid = true;
            }

            // On acceptance the measured rectangle of the whole candidate is kept, because it
            // becomes the stored small rectangle when the line closes.
            if (isValid)
            {
                text = localText;
                localSize = localSmallRect;
                wordIndex++;
                continue;
            }

            list.Add(text);
            localSmallRects.Add(localSize);
            localBigRects.Add(localBigRect);
            var advance = GetPrimaryValue(string.IsNullOrWhiteSpace(text) ? localSmallRect.Size : localSize.Size);
            text = string.Empty;
            // The next line starts below the previous one by the height of its last accepted
            // measurement. An empty line advances by the height of the rejected word instead.
            start = UpdatePrimaryAxis(start, advance);
        }

        foreach (string item in list)
        {
            Size b2 = MeasureString(a, item, x);
            maxSpace.Size = EnlargePrimary(maxSpace.Size, b2);
        }

        y = list.ToArray();
        s = localSmallRects.ToArray();
        t = localBigRects.ToArray();
    }

    /// <summary>
    /// Left takes y's left edge, and Right puts an element of width o flush with y's right edge.
    /// Center centers it on the whole bitmap width and ignores y. Other values return a unchanged.
    /// </summary>
    internal override Point AlignElementSecondaryObsolete(Point a, int o, AlignmentEnum x, Rectangle y, Bitmap s)
    {
        Point result = a;
        if (x == AlignmentEnum.Left)
        {
            result.X = y.X;
        }
        else if (x == AlignmentEnum.Center)
        {
            result.X = (s.Width - o) / 2;
        }
        else if (x == AlignmentEnum.Right)
        {
            result.X = y.Right - o;
        }
        return result;
    }

    /// <summary>
    /// When a format is given, tab stops are set every eight half-em widths, converted from points
    /// to pixels; for example, 12 points at 96 DPI gives 8 px per half em and a 64 px tab. The
    /// caller's format is changed in place.
    /// </summary>
    internal override void DrawString(Graphics a, string o, Font x, Brush y, Rectangle s, StringFormat t = null)
    {
        if (t != null)
        {
            float num = x.SizeInPoints / 2f * a.DpiX / 72f;
            t.SetTabStops(0.0f, new float[1] { num * 8f });
        }
        a.DrawString(o, x, y, s, t);
    }

    /// <summary>
    /// Uses the same tab-stop setup as the rectangle overload, but drawing starts at the point with
    /// no layout box, so the text is not wrapped.
    /// </summary>
    internal override void DrawString(Graphics a, string o, Font x, Brush y, Point s, StringFormat t = null)
    {
        if (t != null)
        {
            float num = x.SizeInPoints / 2f * a.DpiX / 72f;
            t.SetTabStops(0.0f, new float[1] { num * 8f });
        }
        a.DrawString(o, x, y, s.X, s.Y, t);
    }

    internal override AlignmentEnum GetDefaultAlignment()
    {
        return AlignmentEnum.Left;
    }

    internal override Point GetLastPoint(Rectangle a)
    {
        return new Point(a.Right, a.Bottom);
    }

    internal override Point GetStartPoint(Rectangle a)
    {
        return new Point(a.Left, a.Top);
    }

    internal override Rectangle Offset(Rectangle a, int o, int x)
    {
        a.Offset(o, x);
        return a;
    }

    internal override Point UpdateSecondaryAxis(Point a, int o)
    {
        a.X += o;
        return a;
    }

    /// <summary>
    /// Returns a new format on each call, which the caller owns; only Center, Left and Right are
    /// supported.
    /// </summary>
    internal override StringFormat GetStringFormat(AlignmentEnum a)
    {
        StringFormat stringFormat = new StringFormat();
        switch (a)
        {
            case AlignmentEnum.Center:
                stringFormat.Alignment = StringAlignment.Center;
                break;
            case AlignmentEnum.Left:
                stringFormat.Alignment = StringAlignment.Near;
                break;
            case AlignmentEnum.Right:
                stringFormat.Alignment = StringAlignment.Far;
                break;
            default:
                throw new NotImplementedException();
        }
        return stringFormat;
    }

    /// <summary>
    /// Splits a into a left piece x of size o at a's origin and the remainder y to its right; x
    /// also takes o's height. Example: a at X 0 with Width 100 and o with Width 30 give x at 0 with
    /// Width 30 and y at 30 with Width 70.
    /// </summary>
    internal override void SubractSecondaryFromStart(Rectangle a, Size o, out Rectangle x, out Rectangle y)
    {
        y = a;
        y.Width = a.Width - o.Width;
        y.X += o.Width;
        x = a;
        x.Size = o;
    }

    /// <summary>
    /// Mirror of SubractSecondaryFromStart that places the piece of size o at the right end.
    /// Example: a at X 0 with Width 100 and o with Width 30 give y at 0 with Width 70 and x at 70
    /// with Width 30.
    /// </summary>
    internal override void SubractSecondaryFromEnd(Rectangle a, Size o, out Rectangle x, out Rectangle y)
    {
        y = a;
        y.Width = a.Width - o.Width;
        x = a;
        x.Size = o;
        x.X = y.Right;
    }

    internal override Rectangle Rectangle(Point a, Size o)
    {
        return new Rectangle(a, o);
    }

    /// <summary>
    /// The padding values are left o, right x, top y and bottom s: the rectangle moves by the left
    /// and top amounts and shrinks by both sums. Example: (0, 0, 100, 50) with 5, 10, 2, 3 gives
    /// (5, 2, 85, 45).
    /// </summary>
    internal override Rectangle AddPadding(Rectangle a, int o = 0, int x = 0, int y = 0, int s = 0)
    {
        Rectangle result = Offset(a, o, y);
        result.Size = UpdateSecondaryAxis(result.Size, o * -1 + x * -1);
        result.Size = UpdatePrimaryAxis(result.Size, y * -1 + s * -1);
        return result;
    }

    internal override bool IsLaterSecondary(Point a, Point o)
    {
        return a.X > o.X;
    }

    internal override bool IsLaterOrEqualSecondary(Point a, Point o)
    {
        return a.X >= o.X;
    }

    /// <summary>
    /// Numbers are drawn the same way as any other text in this direction.
    /// </summary>
    internal override void DrawNumber(Graphics a, string o, Font x, Brush y, Rectangle r, StringFormat t = null)
    {
        DrawString(a, o, x, y, r, t);
    }

    /// <summary>
    /// Keeps the left edge and changes the width so the right edge lands on o.X.
    /// </summary>
    internal override Rectangle SetLastPointSecondary(Rectangle a, Point o)
    {
        Point x = GetLastPoint(a);
        int y = o.X - x.X;
        a.Size = UpdateSecondaryAxis(a.Size, y);
        return a;
    }

    /// <summary>
    /// The next column starts at a's right edge, with a's top and height and zero width.
    /// </summary>
    internal override Rectangle GetNextSecondary(Rectangle a)
    {
        return new Rectangle(a.Right, a.Top, 0, a.Height);
    }

    /// <summary>
    /// The pieces are joined in the given order with no separator, which matches left-to-right
    /// reading.
    /// </summary>
    internal override string JoinString(params string[] a)
    {
        return string.Join(string.Empty, a);
    }
}
