/*
 * Computes integer layout measurements and rectangles for table cells from border widths,
 * paddings, cell spacing, grid column widths and row heights. The horizontal helpers d, v, c, b, n
 * and B build on T, which reads one border width from the cell's format. When SUZiFK().p() is true
 * they add the spacing N(); otherwise they halve the border widths. The vertical helpers m, M, g,
 * e, N and Y derive heights either from the cell's content or by walking rows, and M applies the
 * Exactly and AtLeast height rules. GetInnerBounds backs both K and I, and n subtracts c's result,
 * so the left and right offsets depend on each other.
 */
using System;
using System.Drawing;

internal static class JUZ
{
    /// <summary>
    /// When I() is false the width comes from T().z(). Otherwise it is the leading grid width that
    /// GetLeadingGridWidth computes for the cell's SUZiFK().
    /// </summary>
    internal static int d(oUZ cell)
    {
        if (!((CUZ)cell).I())
            return cell.T().z();
        return GetLeadingGridWidth(cell.SUZiFK());
    }

    /// <summary>
    /// Adds up f() grid widths starting at index l(), and returns 0 when M() is null. For example,
    /// with widths {100, 200, 300}, l() = 1 and f() = 3 the result is 200 + 300 = 500, because the
    /// third step reaches index 3 and stops.
    /// </summary>
    internal static int v(oUZ cell)
    {
        if (cell.M() == null)
            return 0;
        int result = 0;
        int[] widths = cell.SUZiFK().SUZiFT().S();
        int start = cell.l();
        int span = cell.f();
        for (int i = 0; i < span; i++)
        {
            // Stops the sum when the span runs past the end of the grid, so the array is never
            // indexed out of range.
            if (start + i >= widths.Length)
                break;
            result += widths[start + i];
        }
        return result;
    }

    internal static int c(oUZ cell)
    {
        // When K() is true no padding is passed and b ignores it; otherwise the cell's own L()
        // padding is used.
        int padding = ((CUZ)cell).K() ? 0 : cell.i().L();
        return b(cell, padding);
    }

    /// <summary>
    /// Left offset. When K() is true the result is half of T()'s right border, or 0 when T() is
    /// null or A() is true. With spacing the result is padding + offset + spacing. Without spacing
    /// it is the larger of half the left border and the padding, where the padding may first be
    /// shifted by the border difference.
    /// </summary>
    internal static int b(oUZ cell, int padding)
    {
        int result;
        if (((CUZ)cell).K())
        {
            oUZ previous = cell.T();
            if (previous != null && !cell.A())
                return T(previous, ZenbeMex.BorderType.Right) / 2;
            return 0;
        }
        int border = T(cell, ZenbeMex.BorderType.Left);
        if (cell.SUZiFK().p())
        {
            int spacing = cell.SUZiFK().N();
            int offset = border;
            if (cell.j())
            {
                spacing *= 2;
                // With j() the spacing doubles and the offset can grow to cover half the table's
                // left border. For example, spacing 10 becomes 20; a table border of 60 gives 30 −
                // 20 = 10; against a cell border of 4 the offset is 10, and padding 5 makes the
                // result 35.
                offset = Math.Max(cell.SUZiFK().z().w()[ZenbeMex.BorderType.Left].Q() / 2 - spacing, border);
            }
            result = padding + offset + spacing;
        }
        else
        {
            // Without spacing only half of the left border is compared with the padding.
            border /= 2;
            if (cell.A())
            {
                // For example, a left border of 8 and a right border of 2 give a shift of 3, so
                // padding 4 becomes 7, which beats the half border of 4.
                int shift = GetHalfBorderDifference(cell);
                result = padding + shift;
                result = Math.Max(border, result);
            }
            else
            {
                result = Math.Max(border, padding);
            }
        }
        return result;
    }

    private static int GetHalfBorderDifference(oUZ cell)
    {
        int left = T(cell, ZenbeMex.BorderType.Left);
        int right = T(cell, ZenbeMex.BorderType.Right);
        // Integer division truncates toward zero, so left 2 and right 5 give −1 rather than −2.
        return (left - right) / 2;
    }

    /// <summary>
    /// Right offset. When K() is true the result is half of T()'s left border, but only when A() is
    /// true. With spacing it is the Q() padding plus the right border plus the spacing, and the
    /// spacing doubles when p() is true.
    /// </summary>
    internal static int n(oUZ cell)
    {
        int result;
        oUZ previous;
        if (((CUZ)cell).K())
        {
            previous = cell.T();
            if (previous != null && cell.A())
                return T(previous, ZenbeMex.BorderType.Left) / 2;
            return 0;
        }
        int border = T(cell, ZenbeMex.BorderType.Right);
        int spacing;
        if (cell.SUZiFK().p())
        {
            int padding = cell.i().Q();
            spacing = cell.SUZiFK().N();
            if (cell.p())
                spacing *= 2;
            result = padding + border + spacing;
        }
        else
        {
            int paddings = cell.i().Q() + cell.i().L();
            int borders = T(cell, ZenbeMex.BorderType.Left) + border;
            // Subtracting c's left offset means c and n together span the larger of both paddings
            // and half of both borders. For example, paddings 5 + 5 and borders 4 + 6 give max(10,
            // 5) = 10; c gives max(2, 5) = 5, so n gives 5.
            result = Math.Max(paddings, borders / 2) - c(cell);
        }
        return result;
    }

    /// <summary>
    /// Total horizontal spacing for the cell. It is 0 unless SUZiFK().j() is true and K() is false;
    /// otherwise it is twice the spacing, plus one more for each of j() and p(). For example,
    /// spacing 15 with both gives 60.
    /// </summary>
    internal static int B(oUZ cell)
    {
        if (!cell.SUZiFK().j())
            return 0;
        if (((CUZ)cell).K())
            return 0;
        int spacing = cell.SUZiFK().N();
        int total = spacing * 2;
        if (cell.j())
            total += spacing;
        if (cell.p())
            total += spacing;
        return total;
    }

    internal static int m(vU5 cell)
    {
        if (cell.u() || ((ZUZ)cell).g())
            return 0;
        GUZ content = ((dU5)cell).N();
        // A null content counts as height 0, so the minimum m() decides the result.
        int height = content == null ? 0 : content.R() - cell.b() - cell.v;
        int minimum = cell.m();
        return Math.Max(height, minimum);
    }

    /// <summary>
    /// Row height for the cell. The Exactly rule returns U() plus y() without looking at content.
    /// Otherwise content is measured only when g() and u() are false and G() is 0. The AtLeast rule
    /// then raises the height to U() unless contentOnly is set. p() and y() are added last.
    /// </summary>
    internal static int M(vU5 cell, bool contentOnly, bool includeFloating)
    {
        QUQ row = cell.SUZiFI().SUZiFK();
        if (row.z().I() == ZenbeMex.HeightRule.Exactly)
        {
            return row.z().U() + cell.GUZiFB3().y();
        }
        int height = 0;
        if (!((ZUZ)cell).g() && !cell.u() && (int)cell.SUZiFI().G() == 0)
        {
            if (cell.T().GUZiFu() == jUQ.Line)
            {
                height = ((object)cell.T() as rUq).GUZiFl();
                int extra = 0;
                if (includeFloating)
                    extra = GetFloatingShapeExtent(cell);
                if (!contentOnly)
                    extra = Math.Max(extra, GetAnchorLineHeight(cell));
                // p() is subtracted here because it is added back on the return line, so the
                // floating or anchor extent is not counted twice.
                height = Math.Max(height, extra - cell.GUZiFB3().p());
            }
            else
            {
                HUQ nested = (HUQ)(object)cell.T();
                height = (contentOnly ? nested.F() : nested.X());
                QUQ nestedRow = nested.SUZiFK().Q();
                if (nested.N().h3() && nested.SUZiFK().s() && nestedRow != null)
                {
                    HUQ other = nestedRow.H();
                    int otherHeight = (contentOnly ? other.F() : other.X());
                    // y() is subtracted because the return line adds it again.
                    height += otherHeight - cell.GUZiFB3().y();
                }
                if (includeFloating && nested.n() != null)
                {
                    GU5 shape = nested.n();
                    // Only a shape whose m3() is 4 and whose w() is true adds to the height, again
                    // net of p(), which is added on return.
                    if (shape.m3() == (aUZ)4 && shape.w())
                        height += shape.g3().g() - cell.GUZiFB3().p();
                }
            }
        }
        if (!contentOnly && row.z().I() == ZenbeMex.HeightRule.AtLeast)
        {
            height = Math.Max(height, row.z().U());
        }
        return height + cell.GUZiFB3().p() + cell.GUZiFB3().y();
    }

    /// <summary>
    /// Returns 0 unless every guard passes. It then walks the line chain through e3() from the
    /// cell's first line to the first line where i() or Q() is true, and returns that line's R().
    /// </summary>
    private static int GetAnchorLineHeight(vU5 cell)
    {
        if (cell.SUZiFT().p().w() || !((SUZ)cell).N().h3())
            return 0;
        fU5 content = ((dU5)cell).n();
        if (content.GUZiFu() != jUQ.Line)
            return 0;
        rUq line = (rUq)(object)content;
        if (!line.I3().Q().S3())
            return 0;
        rUq current;
        for (current = line; current != null; current = current.e3())
        {
            if (((GUZ)current).i() || current.Q())
                break;
        }
        // If no line stops the walk, the height is zero.
        return current == null ? 0 : ((GUZ)current).R();
    }

    /// <summary>
    /// Largest g3().e() among the shapes whose GU5iFh() is 25604 and whose p().GUZiFg() is the same
    /// object as the cell's content. It returns 0 when there are no such shapes.
    /// </summary>
    private static int GetFloatingShapeExtent(vU5 cell)
    {
        cUJ shapes = cell.p(false);
        if (shapes == null || shapes.b() <= 0)
        {
            return 0;
        }
        int extent = 0;
        fU5 content = ((dU5)cell).n();
        foreach (GU5 item in shapes)
        {
            // This is a reference comparison, so a shape anchored to an equal but separate content
            // object is not counted.
            if (item.GU5iFh() == 25604 && (object)((bUJ)(object)item).p().GUZiFg() == (object)content)
                extent = Math.Max(item.g3().e(), extent);
        }
        return extent;
    }

    internal static int g(vU5 cell)
    {
        int height = cell.GUZiFB3().p();
        if (((ZUZ)cell).g())
            return height;
        if (cell.T().GUZiFu() == jUQ.Line)
            height += cell.T().GUZiFl();
        else
        {
            HUQ nested = (HUQ)(object)cell.T();
            // A nested HUQ contributes X() minus its y().
            height += nested.X() - nested.y();
        }
        return height;
    }

    /// <summary>
    /// Width Q() of one border from the cell's i() format. The result is 0 when the format, its
    /// n3() collection or the requested entry is null. When K() is true only the Left side is read
    /// and the other sides give 0.
    /// </summary>
    internal static int T(oUZ cell, ZenbeMex.BorderType borderType)
    {
        if (((CUZ)cell).K() && ZenbeMex.BorderType.Left != borderType)
            return 0;
        PUq format = cell.i();
        if (format == null || format.n3() == null || format.n3()[borderType] == null)
            return 0;
        return format.n3()[borderType].Q();
    }

    internal static RectangleF K(vU5 cell)
    {
        return GetInnerBounds(cell, true);
    }

    /// <summary>
    /// Inner rectangle of a cell. The height is either the row's GUZiFl() or, when merged rows are
    /// included and G() is non-zero, the sum over consecutive rows. The x, width and height are
    /// then reduced by borders, and by spacing when SUZiFK().p() is true. A negative width or
    /// height is clamped to 0.
    /// </summary>
    private static RectangleF GetInnerBounds(vU5 cell, bool includeMerged)
    {
        int left = T(cell.SUZiFI(), ZenbeMex.BorderType.Left);
        int right = T(cell.SUZiFI(), ZenbeMex.BorderType.Right);
        int top = T(cell.SUZiFI(), ZenbeMex.BorderType.Top);
        HUQ row = cell.GUZiFB3();
        HUQ lastRow = row;
        int height;
        if ((int)cell.SUZiFI().G() == 0 || !includeMerged)
        {
            height = row.GUZiFl();
        }
        else
        {
            vU5 current = cell;
            if (cell.Y())
            {
                // Starts one step after the cell and advances with BU5.Y until it reaches a cell
                // in the starting row.
                current = BU5.Y(cell);
                while ((object)current.GUZiFB3() != (object)row)
                {
                    current = BU5.Y(current);
                }
            }
            height = 0;
            // The sum stops at the end of the chain, or at the first cell whose row's GUZiFg()
            // differs from that of the last row counted; lastRow ends on the final row summed.
            while (current != null && (object)current.GUZiFg().GUZiFg() == (object)lastRow.GUZiFg())
            {
                lastRow = current.GUZiFB3();
                height += lastRow.GUZiFl();
                current = BU5.Y(current);
            }
        }
        int x;
        int y;
        int width;
        if (row.SUZiFK().p())
        {
            int spacing = row.SUZiFK().N();
            x = spacing;
            width = cell.GUZiFz() - spacing * 2;
            x += left;
            width -= left + right;
            if (cell.SUZiFI().j())
            {
                x += spacing;
                width -= spacing;
                // Adds half of the amount by which the JU0.M left border exceeds the cell's own
                // border, and never a negative amount. For example, borders of 20 and 8 shift x by
                // 6.
                int leftExtra = (JU0.M(ZenbeMex.BorderType.Left, cell).Q() - left) / 2;
                leftExtra = Math.Max(0, leftExtra);
                x += leftExtra;
                width -= leftExtra;
            }
            if (cell.SUZiFI().p())
            {
                width -= spacing;
                int rightExtra = (JU0.M(ZenbeMex.BorderType.Right, cell).Q() - right) / 2;
                rightExtra = Math.Max(0, rightExtra);
                width -= rightExtra;
            }
            y = 0;
            if (!cell.N())
            {
                y = row.p() - cell.SUZiFI().i().f();
                height -= y;
            }
            if (includeMerged || (int)cell.SUZiFI().G() == 0 || cell.e() || cell.GUZiFB3().P())
            {
                // The last counted row's s() minus r() is removed from the height.
                height -= lastRow.s() - lastRow.r();
            }
        }
        else
        {
            // Without spacing, x uses only half of the left border and the width loses half of
            // both side borders, but the full top border moves y.
            x = left / 2;
            y = top;
            height -= top;
            width = cell.GUZiFz() - (left + right) / 2;
            if (lastRow.P())
            {
                height -= lastRow.A();
            }
        }
        if (width < 0)
            width = 0;
        if (height < 0)
            height = 0;
        return Ru.G3(new Rectangle(x, y, width, height));
    }

    /// <summary>
    /// Outer rectangle of a cell. With spacing it starts from the inner bounds without merged rows
    /// and widens each side by half the visible border. A side without a visible border is widened
    /// by the spacing instead, doubled where j(), p(), q() or E() is true. The result is shifted by
    /// GUZiFH() and GUZiFw().
    /// </summary>
    internal static RectangleF I(vU5 cell)
    {
        HUQ row = cell.GUZiFB3();
        RectangleF result;
        if (row.SUZiFK().p())
        {
            SUq tableBorders = cell.SUZiFI().i().n3();
            RectangleF inner = GetInnerBounds(cell, false);
            ZenbeMex.Border topBorder = JU0.Y(cell, ZenbeMex.BorderType.Top);
            float top = -topBorder.L() / 2f;
            ZenbeMex.Border leftBorder = JU0.Y(cell, ZenbeMex.BorderType.Left);
            float left = -leftBorder.L() / 2f;
            ZenbeMex.Border rightBorder = JU0.Y(cell, ZenbeMex.BorderType.Right);
            float right = rightBorder.L() / 2f;
            float spacing = Ru.C3(cell.SUZiFI().SUZiFK().N());
            if (!leftBorder.IsVisible)
            {
                left -= spacing;
                if (cell.SUZiFI().j())
                {
                    left -= spacing;
                    ZenbeMex.Border border = HUZ.m(tableBorders[ZenbeMex.BorderType.Left]);
                    left -= border.L() / 2f;
                }
            }
            if (!rightBorder.IsVisible)
            {
                right += spacing;
                if (cell.SUZiFI().p())
                {
                    right += spacing;
                    ZenbeMex.Border border2 = HUZ.m(tableBorders[ZenbeMex.BorderType.Right]);
                    right += border2.L() / 2f;
                }
            }
            if (!topBorder.IsVisible && !cell.N())
            {
                top -= spacing;
                if (row.q())
                {
                    top -= spacing;
                }
            }
            ZenbeMex.Border bottomBorder = JU0.Y(cell, ZenbeMex.BorderType.Bottom);
            float bottom = 0f;
            if (((int)cell.SUZiFI().G() == 0 || cell.e()) && !bottomBorder.IsVisible && !JU0.T(cell))
            {
                bottom = spacing;
                if (row.E())
                {
                    bottom += spacing;
                }
            }
            float offsetX = Ru.C3(cell.GUZiFH());
            float offsetY = Ru.C3(cell.GUZiFw());
            // left and top are negative, so subtracting them widens the rectangle. For example,
            // inner width 100 with borders of 4 on each side gives left −2 and right 2, so the
            // width is 104 and x moves back by 2.
            result = new RectangleF(inner.X + offsetX + left, inner.Y + offsetY + top, inner.Width - left + right, inner.Height - top + bottom);
        }
        else
        {
            // Without spacing the rectangle sits at the origin and has the cell's width and the
            // row height, less A() when P() is true.
            int height = row.GUZiFl();
            if (row.P())
            {
                height -= row.A();
            }
            result = Ru.G3(new Rectangle(0, 0, cell.GUZiFz(), height));
        }
        return result;
    }

    internal static int e(vU5 cell)
    {
        if (cell.SUZiFI().G() != (mUQ)1)
        {
            return aUQ.B(cell.GUZiFB3());
        }
        return N(cell);
    }

    /// <summary>
    /// Sums aUQ.B over successive rows reached through X(). It moves the column with I() whenever
    /// the column's SUZiFO() differs from the row's, and stops at a null column or a row whose
    /// SUZiFv() is false.
    /// </summary>
    internal static int N(vU5 cell)
    {
        oUZ column = BU5.e(cell.SUZiFI(), cell.GUZiFB3().SUZiFK());
        int height = 0;
        HUQ row = cell.GUZiFB3();
        int spacing = 0;
        while (row != null)
        {
            if ((object)column.SUZiFO() != (object)row.SUZiFO())
            {
                column = column.I();
            }
            if (column == null || !row.SUZiFv())
                break;
            height += aUQ.B(row);
            if (row.SUZiFK().j())
            {
                height += spacing;
                // The spacing lags one row behind: the first row adds 0, and each later row adds
                // the previous row's A().
                spacing = row.A();
            }
            row = (object)((GUZ)row).X() as HUQ;
        }
        return height;
    }

    internal static int Y(vU5 cell)
    {
        if (cell.SUZiFI().G() == (mUQ)1)
        {
            return N(cell);
        }
        return cell.GUZiFB3().GUZiFl();
    }

    /// <summary>
    /// Returns 0 when a() is non-zero and N().L3() is true, or when g() is 0. Otherwise it passes
    /// the count of leading widths to aUQ.a. For example, 5 widths with g() = 2 give aUQ.a(widths,
    /// 0, 3).
    /// </summary>
    private static int GetLeadingGridWidth(QUQ row)
    {
        if ((int)row.z().a() != 0 && ((SUZ)row).N().L3())
        {
            return 0;
        }
        int count = row.g();
        if (count == 0)
        {
            return 0;
        }
        int[] widths = row.SUZiFT().S();
        int leading = widths.Length - count;
        return aUQ.a(widths, 0, leading);
    }

    internal static RectangleF V(vU5 cell)
    {
        int top = cell.GUZiFB3().p();
        int left = cell.d;
        int right = ((ZUZ)cell).c;
        int width = Math.Max(0, cell.GUZiFz() - left - right);
        // The height is e(cell) minus the row's r() and p(), and both the width and the height are
        // clamped at 0.
        int height = Math.Max(0, e(cell) - cell.GUZiFB3().r() - top);
        return Ru.G3(new Rectangle(left, top, width, height));
    }
}
