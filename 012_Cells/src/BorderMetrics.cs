/*
 * Derives small signed size adjustments for the borders and corners shared by neighbouring
 * worksheet cells. The four methods that take a worksheet each resolve two or three BorderLine
 * values by position. Each value is either the requested side of the cell at that position or,
 * when aigh gives no cell there, the facing side of the adjacent cell. GetBorder reads the line
 * from the cell's style. The Calc and weighting methods then reduce the lines to one number: which
 * lines are Double picks a signed offset, and the GetWidthValue tier of the first two lines scales
 * it or yields 0. All members are static and share no state.
 */
using System;

internal sealed class BorderMetrics
{
    /// <summary>
    /// Resolves up to three lines and passes them to CalcCornerWidth. Two come from (row, column)
    /// and (row2, column2) along side, and one from (row3, column3) along side2. Only the first two
    /// lines decide the width tier; the third counts only through whether it is Double.
    /// </summary>
    internal static float GetCornerWidth(Worksheet2 worksheet, int row, int column, int row2, int column2, BorderSide side, int row3, int column3, BorderSide side2)
    {
        CellEditor cell, cell2, cell3;
        BorderLine border = null, border2 = null, border3 = null;

        cell = null;
        cell2 = null;
        cell3 = null;

        // For each position the cell's own side is tried first. A missing cell falls back to the
        // neighbour across that edge and reads its opposite side, so a border stored on either of
        // the two cells is found.
        switch (side)
        {
            case BorderSide.LeftBorder:
                cell = worksheet.aigh(row, column);
                if (cell != null)
                {
                    border = GetBorder(cell, BorderSide.LeftBorder);
                }
                else
                {
                    // Example: LeftBorder at (4, 3) with no cell there reads the RightBorder of
                    // (4, 2). If that cell is missing too, GetBorder gets null and returns null.
                    cell = worksheet.aigh(row, column - 1);
                    border = GetBorder(cell, BorderSide.RightBorder);
                }

                cell2 = worksheet.aigh(row2, column2);
                if (cell2 != null)
                {
                    border2 = GetBorder(cell2, BorderSide.LeftBorder);
                }
                else
                {
                    // The second position uses the same fallback on its own, so one line can come
                    // from the cell itself and the other from its neighbour.
                    cell2 = worksheet.aigh(row2, column2 - 1);
                    border2 = GetBorder(cell2, BorderSide.RightBorder);
                }
                break;
            case BorderSide.TopBorder:
                cell = worksheet.aigh(row, column);
                if (cell != null)
                {
                    border = GetBorder(cell, BorderSide.TopBorder);
                }
                else
                {
                    // With no cell at (row, column), the row above (row - 1) supplies its
                    // BottomBorder instead.
                    cell = worksheet.aigh(row - 1, column);
                    border = GetBorder(cell, BorderSide.BottomBorder);
                }

                cell2 = worksheet.aigh(row2, column2);
                if (cell2 != null)
                {
                    border2 = GetBorder(cell2, BorderSide.TopBorder);
                }
                else
                {
                    cell2 = worksheet.aigh(row2 - 1, column2);
                    border2 = GetBorder(cell2, BorderSide.BottomBorder);
                }
                break;
            case BorderSide.RightBorder:
                cell = worksheet.aigh(row, column);
                if (cell != null)
                {
                    border = GetBorder(cell, BorderSide.RightBorder);
                }
                else
                {
                    // The right-edge fallback looks one column to the right (column + 1) and reads
                    // that cell's LeftBorder.
                    cell = worksheet.aigh(row, column + 1);
                    border = GetBorder(cell, BorderSide.LeftBorder);
                }

                cell2 = worksheet.aigh(row2, column2);
                if (cell2 != null)
                {
                    border2 = GetBorder(cell2, BorderSide.RightBorder);
                }
                else
                {
                    cell2 = worksheet.aigh(row2, column2 + 1);
                    border2 = GetBorder(cell2, BorderSide.LeftBorder);
                }
                break;
            // For the combined Left|Right value, or any side not listed, nothing is resolved.
            // border and border2 stay null, so no width tier matches and CalcCornerWidth returns
            // 0.
            case BorderSide.LeftBorder | BorderSide.RightBorder:
                break;
            case BorderSide.BottomBorder:
                {
                    cell = worksheet.aigh(row, column);
                    if (cell != null)
                    {
                        border = GetBorder(cell, BorderSide.BottomBorder);
                    }
                    else
                    {
                        // The bottom-edge fallback reads the TopBorder of the next row (row + 1).
                        cell = worksheet.aigh(row + 1, column);
                        border = GetBorder(cell, BorderSide.TopBorder);
                    }

                    cell2 = worksheet.aigh(row2, column2);
                    if (cell2 != null)
                    {
                        border2 = GetBorder(cell2, BorderSide.BottomBorder);
                    }
                    else
                    {
                        cell2 = worksheet.aigh(row2 + 1, column2);
                        border2 = GetBorder(cell2, BorderSide.TopBorder);
                    }
                    break;
                }
        }

        // The third line is resolved the same way but on its own side2, so it may lie on a
        // different edge than the first two.
        switch (side2)
        {
            case BorderSide.LeftBorder:
                cell3 = worksheet.aigh(row3, column3);
                if (cell3 != null)
                {
                    border3 = GetBorder(cell3, BorderSide.LeftBorder);
                }
                else
                {
                    cell3 = worksheet.aigh(row3, column3 - 1);
                    // Example: side2 LeftBorder at (2, 5) with no cell reads the RightBorder of
                    // (2, 4).
                    border3 = GetBorder(cell3, BorderSide.RightBorder);
                }
                break;
            case BorderSide.TopBorder:
                cell3 = worksheet.aigh(row3, column3);
                if (cell3 != null)
                {
                    border3 = GetBorder(cell3, BorderSide.TopBorder);
                }
                else
                {
                    cell3 = worksheet.aigh(row3 - 1, column3);
                    border3 = GetBorder(cell3, BorderSide.BottomBorder);
                }
                break;
            case BorderSide.RightBorder:
                cell3 = worksheet.aigh(row3, column3);
                if (cell3 != null)
                {
                    border3 = GetBorder(cell3, BorderSide.RightBorder);
                }
                else
                {
                    cell3 = worksheet.aigh(row3, column3 + 1);
                    border3 = GetBorder(cell3, BorderSide.LeftBorder);
                }
                break;
            // With Left|Right or an unlisted side2, border3 stays null and simply counts as not
            // Double.
            case BorderSide.LeftBorder | BorderSide.RightBorder:
                break;
            case BorderSide.BottomBorder:
                {
                    cell3 = worksheet.aigh(row3, column3);
                    if (cell3 != null)
                    {
                        border3 = GetBorder(cell3, BorderSide.BottomBorder);
                    }
                    else
                    {
                        cell3 = worksheet.aigh(row3 + 1, column3);
                        border3 = GetBorder(cell3, BorderSide.TopBorder);
                    }
                    break;
                }
        }

        return BorderMetrics.CalcCornerWidth(border, border2, border3);
    }

    /// <summary>
    /// Returns one side's line of a cell. The result is null when the cell is null, when
    /// GetStyleCopy gives null, or when bmkc reports false; bmjt is indexed by side only when bmkc
    /// reports true.
    /// </summary>
    private static BorderLine GetBorder(CellEditor cell, BorderSide side)
    {
        CellFormat7 format = null;
        BorderLine border;

        if (cell != null)
        {
            format = cell.GetStyleCopy();
        }

        border = null;
        if (format != null)
        {
            border = format.bmkc() ? format.bmjt()[side] : null;
        }

        return border;
    }

    /// <summary>
    /// Resolves the lines at (rw, cl) and (rw2, cl2) along one side, using the same
    /// cell-then-neighbour fallback as GetCornerWidth. The result is CalcBorderWidth of the pair:
    /// -1 when only the second line is Double, otherwise 0.
    /// </summary>
    internal static float GetBorderWidth(Worksheet2 worksheet, int rw, int cl, int rw2, int cl2, BorderSide side)
    {
        BorderLine border = null;
        BorderLine border2 = null;

        CellEditor cell = null;
        CellEditor cell2 = null;

        switch (side)
        {
            case BorderSide.LeftBorder:
                cell = worksheet.aigh(rw, cl);
                if (cell != null)
                {
                    border = GetBorder(cell, BorderSide.LeftBorder);
                }
                else
                {
                    // No cell at (rw, cl): read the RightBorder of the cell to its left, (rw, cl -
                    // 1).
                    cell = worksheet.aigh(rw, cl - 1);
                    border = GetBorder(cell, BorderSide.RightBorder);
                }

                cell2 = worksheet.aigh(rw2, cl2);
                if (cell2 != null)
                {
                    border2 = GetBorder(cell2, BorderSide.LeftBorder);
                }
                else
                {
                    cell2 = worksheet.aigh(rw2, cl2 - 1);
                    border2 = GetBorder(cell2, BorderSide.RightBorder);
                }
                break;
            case BorderSide.TopBorder:
                cell = worksheet.aigh(rw, cl);
                if (cell != null)
                {
                    border = GetBorder(cell, BorderSide.TopBorder);
                }
                else
                {
                    // The top-edge fallback reads the BottomBorder of the row above, rw - 1.
                    cell = worksheet.aigh(rw - 1, cl);
                    border = GetBorder(cell, BorderSide.BottomBorder);
                }

                cell2 = worksheet.aigh(rw2, cl2);
                if (cell2 != null)
                {
                    border2 = GetBorder(cell2, BorderSide.TopBorder);
                }
                else
                {
                    cell2 = worksheet.aigh(rw2 - 1, cl2);
                    border2 = GetBorder(cell2, BorderSide.BottomBorder);
                }
                break;
            case BorderSide.RightBorder:
                cell = worksheet.aigh(rw, cl);
                if (cell != null)
                {
                    border = GetBorder(cell, BorderSide.RightBorder);
                }
                else
                {
                    // The right-edge fallback reads the LeftBorder of the next column, cl + 1.
                    cell = worksheet.aigh(rw, cl + 1);
                    border = GetBorder(cell, BorderSide.LeftBorder);
                }

                cell2 = worksheet.aigh(rw2, cl2);
                if (cell2 != null)
                {
                    border2 = GetBorder(cell2, BorderSide.RightBorder);
                }
                else
                {
                    cell2 = worksheet.aigh(rw2, cl2 + 1);
                    border2 = GetBorder(cell2, BorderSide.LeftBorder);
                }
                break;
            // Left|Right leaves both lines null, so CalcBorderWidth returns 0.
            case BorderSide.LeftBorder | BorderSide.RightBorder:
                break;
            case BorderSide.BottomBorder:
                {
                    cell = worksheet.aigh(rw, cl);
                    if (cell != null)
                    {
                        border = GetBorder(cell, BorderSide.BottomBorder);
                    }
                    else
                    {
                        // The bottom-edge fallback reads the TopBorder of the next row, rw + 1.
                        cell = worksheet.aigh(rw + 1, cl);
                        border = GetBorder(cell, BorderSide.TopBorder);
                    }

                    cell2 = worksheet.aigh(rw2, cl2);
                    if (cell2 != null)
                    {
                        border2 = GetBorder(cell2, BorderSide.BottomBorder);
                    }
                    else
                    {
                        cell2 = worksheet.aigh(rw2 + 1, cl2);
                        border2 = GetBorder(cell2, BorderSide.TopBorder);
                    }
                    break;
                }
        }

        return CalcBorderWidth(border, border2);
    }

    /// <summary>
    /// Performs the same two-line lookup as GetBorderWidth but reduces it with CalcBorderPriority,
    /// which tests the opposite line. The result is -1 when only the first line is Double,
    /// otherwise 0.
    /// </summary>
    internal static float GetBorderPriority(Worksheet2 worksheet, int rw, int cl, int rw2, int cl2, BorderSide side)
    {
        BorderLine border = null;
        BorderLine border2 = null;

        CellEditor cell = null;
        CellEditor cell2 = null;

        switch (side)
        {
            case BorderSide.LeftBorder:
                cell = worksheet.aigh(rw, cl);
                if (cell != null)
                {
                    border = GetBorder(cell, BorderSide.LeftBorder);
                }
                else
                {
                    // Missing cell on a left edge: use the RightBorder of (rw, cl - 1).
                    cell = worksheet.aigh(rw, cl - 1);
                    border = GetBorder(cell, BorderSide.RightBorder);
                }

                cell2 = worksheet.aigh(rw2, cl2);
                if (cell2 != null)
                {
                    border2 = GetBorder(cell2, BorderSide.LeftBorder);
                }
                else
                {
                    cell2 = worksheet.aigh(rw2, cl2 - 1);
                    border2 = GetBorder(cell2, BorderSide.RightBorder);
                }
                break;
            case BorderSide.TopBorder:
                cell = worksheet.aigh(rw, cl);
                if (cell != null)
                {
                    border = GetBorder(cell, BorderSide.TopBorder);
                }
                else
                {
                    // Missing cell on a top edge: use the BottomBorder of (rw - 1, cl).
                    cell = worksheet.aigh(rw - 1, cl);
                    border = GetBorder(cell, BorderSide.BottomBorder);
                }

                cell2 = worksheet.aigh(rw2, cl2);
                if (cell2 != null)
                {
                    border2 = GetBorder(cell2, BorderSide.TopBorder);
                }
                else
                {
                    cell2 = worksheet.aigh(rw2 - 1, cl2);
                    border2 = GetBorder(cell2, BorderSide.BottomBorder);
                }
                break;
            case BorderSide.RightBorder:
                cell = worksheet.aigh(rw, cl);
                if (cell != null)
                {
                    border = GetBorder(cell, BorderSide.RightBorder);
                }
                else
                {
                    cell = worksheet.aigh(rw, cl + 1);
                    border = GetBorder(cell, BorderSide.LeftBorder);
                }

                cell2 = worksheet.aigh(rw2, cl2);
                if (cell2 != null)
                {
                    border2 = GetBorder(cell2, BorderSide.RightBorder);
                }
                else
                {
                    cell2 = worksheet.aigh(rw2, cl2 + 1);
                    border2 = GetBorder(cell2, BorderSide.LeftBorder);
                }
                break;
            // Left|Right resolves no line and yields 0.
            case BorderSide.LeftBorder | BorderSide.RightBorder:
                break;

            case BorderSide.BottomBorder:
                {
                    cell = worksheet.aigh(rw, cl);
                    if (cell != null)
                    {
                        border = GetBorder(cell, BorderSide.BottomBorder);
                    }
                    else
                    {
                        cell = worksheet.aigh(rw + 1, cl);
                        border = GetBorder(cell, BorderSide.TopBorder);
                    }

                    cell2 = worksheet.aigh(rw2, cl2);
                    if (cell2 != null)
                    {
                        border2 = GetBorder(cell2, BorderSide.BottomBorder);
                    }
                    else
                    {
                        cell2 = worksheet.aigh(rw2 + 1, cl2);
                        border2 = GetBorder(cell2, BorderSide.TopBorder);
                    }
                    break;
                }
        }

        return CalcBorderPriority(border, border2);
    }

    /// <summary>
    /// Combines the Double flags of all three lines with the width tier of the first two. The
    /// result is one of 0, ±0.333, ±0.5, ±0.25 or ±1.
    /// </summary>
    private static float CalcCornerWidth(BorderLine border, BorderLine border2, BorderLine border3)
    {
        // A null line counts as not Double.
        bool isDouble1 = false, isDouble2 = false, isDouble3 = false;
        if (border == null)
            isDouble1 = false;
        else
            isDouble1 = border.uwb() == BorderStyle2.Double;
        if (border2 == null)
            isDouble2 = false;
        else
            isDouble2 = border2.uwb() == BorderStyle2.Double;
        if (border3 == null)
            isDouble3 = false;
        else
            isDouble3 = border3.uwb() == BorderStyle2.Double;

        // GetCornerOffset gives 1 when none of the three lines is Double and 0 when the first two
        // both are. Every other combination gives -1.
        int doubleExtent = GetCornerOffset(isDouble1, isDouble2, isDouble3);

        // Tiers are tested from widest down, and one of the first two lines reaching a tier is
        // enough. Width 3 comes only from Double, so here one or both first lines are Double and
        // the result is -0.333 or 0.
        if (GetWidthValue(border) == 3.0F || GetWidthValue(border2) == 3.0F)
        {
            return doubleExtent * 0.333F;
        }
        else if (GetWidthValue(border) == 2.0F || GetWidthValue(border2) == 2.0F)
        {
            // For the Thick tier the offset is returned unscaled, for example 1 for two plain
            // Thick lines.
            return doubleExtent;
        }
        else if (GetWidthValue(border) == 1.0F || GetWidthValue(border2) == 1.0F)
        {
            // Example: two Thin lines with no Double third line give offset 1 and 1 * 1 / 2 = 0.5.
            // A Double third line gives -1 and -0.5.
            return doubleExtent * 1.0F / 2.0F;
        }
        else if (GetWidthValue(border) == 0.5F || GetWidthValue(border2) == 0.5F)
        {
            // Example: two Dotted lines, none Double: 1 / 4 = 0.25.
            return doubleExtent * 1.0F / 4.0F;
        }

        // Reached when both first lines are null or have styles GetWidthValue maps to 0.
        return 0.0F;
    }

    /// <summary>
    /// GetDoubleOffset is -1 only when border2 is Double and border is not. In that case border2
    /// has width 3, so the first branch returns -1. In every other case the offset is 0 and each
    /// branch yields 0.
    /// </summary>
    private static float CalcBorderWidth(BorderLine border, BorderLine border2)
    {
        bool isDouble1 = false, isDouble2 = false;
        if (border == null)
            isDouble1 = false;
        else
            isDouble1 = border.uwb() == BorderStyle2.Double;
        if (border2 == null)
            isDouble2 = false;
        else
            isDouble2 = border2.uwb() == BorderStyle2.Double;

        int doubleExtent = GetDoubleOffset(isDouble1, isDouble2);

        if (GetWidthValue(border) == 3.0F || GetWidthValue(border2) == 3.0F)
        {
            return doubleExtent;
        }
        else if (GetWidthValue(border) == 2.0F || GetWidthValue(border2) == 2.0F)
        {
            return doubleExtent;
        }
        else if (GetWidthValue(border) == 1.0F || GetWidthValue(border2) == 1.0F)
        {
            return doubleExtent * 1.0F / 2.0F;
        }
        else if (GetWidthValue(border) == 0.5F || GetWidthValue(border2) == 0.5F)
        {
            return doubleExtent * 1.0F / 4.0F;
        }

        return 0.0F;
    }

    /// <summary>
    /// Mirrors CalcBorderWidth with the roles swapped. GetPriorityOffset is -1 only when border is
    /// Double and border2 is not, and the width-3 branch then returns -1; otherwise the result is
    /// 0.
    /// </summary>
    private static float CalcBorderPriority(BorderLine border, BorderLine border2)
    {
        bool isDouble1 = false, isDouble2 = false;
        if (border == null)
            isDouble1 = false;
        else
            isDouble1 = border.uwb() == BorderStyle2.Double;
        if (border2 == null)
            isDouble2 = false;
        else
            isDouble2 = border2.uwb() == BorderStyle2.Double;

        int doubleExtent = GetPriorityOffset(isDouble1, isDouble2);

        if (GetWidthValue(border) == 3.0F || GetWidthValue(border2) == 3.0F)
        {
            return doubleExtent;
        }
        else if (GetWidthValue(border) == 2.0F || GetWidthValue(border2) == 2.0F)
        {
            return doubleExtent;
        }
        else if (GetWidthValue(border) == 1.0F || GetWidthValue(border2) == 1.0F)
        {
            return doubleExtent * 1.0F / 2.0F;
        }
        else if (GetWidthValue(border) == 0.5F || GetWidthValue(border2) == 0.5F)
        {
            return doubleExtent * 1.0F / 4.0F;
        }

        return 0.0F;
    }

    /// <summary>
    /// Resolves the same three lines as GetCornerWidth. It then weights them in
    /// GetWeightedWidthBySide by how many are Double, not by GetCornerOffset.
    /// </summary>
    internal static float GetCornerPriority(Worksheet2 worksheet, int row, int column, int row2, int column2, BorderSide side,
        int row3, int column3, BorderSide side2)
    {
        BorderLine border = null, border2 = null, border3 = null;
        CellEditor cell = null, cell2 = null, cell3 = null;

        switch (side)
        {
            case BorderSide.LeftBorder:
                cell = worksheet.aigh(row, column);
                if (cell != null)
                {
                    border = GetBorder(cell, BorderSide.LeftBorder);
                }
                else
                {
                    // Missing cell: the RightBorder of (row, column - 1) stands in for the left
                    // edge.
                    cell = worksheet.aigh(row, column - 1);
                    border = GetBorder(cell, BorderSide.RightBorder);
                }

                cell2 = worksheet.aigh(row2, column2);
                if (cell2 != null)
                {
                    border2 = GetBorder(cell2, BorderSide.LeftBorder);
                }
                else
                {
                    cell2 = worksheet.aigh(row2, column2 - 1);
                    border2 = GetBorder(cell2, BorderSide.RightBorder);
                }
                break;
            case BorderSide.TopBorder:
                cell = worksheet.aigh(row, column);
                if (cell != null)
                {
                    border = GetBorder(cell, BorderSide.TopBorder);
                }
                else
                {
                    // Missing cell: the BottomBorder of (row - 1, column) stands in for the top
                    // edge.
                    cell = worksheet.aigh(row - 1, column);
                    border = GetBorder(cell, BorderSide.BottomBorder);
                }

                cell2 = worksheet.aigh(row2, column2);
                if (cell2 != null)
                {
                    border2 = GetBorder(cell2, BorderSide.TopBorder);
                }
                else
                {
                    cell2 = worksheet.aigh(row2 - 1, column2);
                    border2 = GetBorder(cell2, BorderSide.BottomBorder);
                }
                break;
            case BorderSide.RightBorder:
                cell = worksheet.aigh(row, column);
                if (cell != null)
                {
                    border = GetBorder(cell, BorderSide.RightBorder);
                }
                else
                {
                    cell = worksheet.aigh(row, column + 1);
                    border = GetBorder(cell, BorderSide.LeftBorder);
                }

                cell2 = worksheet.aigh(row2, column2);
                if (cell2 != null)
                {
                    border2 = GetBorder(cell2, BorderSide.RightBorder);
                }
                else
                {
                    cell2 = worksheet.aigh(row2, column2 + 1);
                    border2 = GetBorder(cell2, BorderSide.LeftBorder);
                }
                break;
            case BorderSide.LeftBorder | BorderSide.RightBorder:
                break;
            case BorderSide.BottomBorder:
                {
                    cell = worksheet.aigh(row, column);
                    if (cell != null)
                    {
                        border = GetBorder(cell, BorderSide.BottomBorder);
                    }
                    else
                    {
                        cell = worksheet.aigh(row + 1, column);
                        border = GetBorder(cell, BorderSide.TopBorder);
                    }

                    cell2 = worksheet.aigh(row2, column2);
                    if (cell2 != null)
                    {
                        border2 = GetBorder(cell2, BorderSide.BottomBorder);
                    }
                    else
                    {
                        cell2 = worksheet.aigh(row2 + 1, column2);
                        border2 = GetBorder(cell2, BorderSide.TopBorder);
                    }
                    break;
                }
        }

        // The third lookup depends only on side2 and (row3, column3).
        switch (side2)
        {
            case BorderSide.LeftBorder:
                cell3 = worksheet.aigh(row3, column3);
                if (cell3 != null)
                {
                    border3 = GetBorder(cell3, BorderSide.LeftBorder);
                }
                else
                {
                    cell3 = worksheet.aigh(row3, column3 - 1);
                    border3 = GetBorder(cell3, BorderSide.RightBorder);
                }
                break;
            case BorderSide.TopBorder:
                cell3 = worksheet.aigh(row3, column3);
                if (cell3 != null)
                {
                    border3 = GetBorder(cell3, BorderSide.TopBorder);
                }
                else
                {
                    cell3 = worksheet.aigh(row3 - 1, column3);
                    border3 = GetBorder(cell3, BorderSide.BottomBorder);
                }
                break;
            case BorderSide.RightBorder:
                cell3 = worksheet.aigh(row3, column3);
                if (cell3 != null)
                {
                    border3 = GetBorder(cell3, BorderSide.RightBorder);
                }
                else
                {
                    cell3 = worksheet.aigh(row3, column3 + 1);
                    border3 = GetBorder(cell3, BorderSide.LeftBorder);
                }
                break;
            case BorderSide.LeftBorder | BorderSide.RightBorder:
                break;
            case BorderSide.BottomBorder:
                {
                    cell3 = worksheet.aigh(row3, column3);
                    if (cell3 != null)
                    {
                        border3 = GetBorder(cell3, BorderSide.BottomBorder);
                    }
                    else
                    {
                        cell3 = worksheet.aigh(row3 + 1, column3);
                        border3 = GetBorder(cell3, BorderSide.TopBorder);
                    }
                    break;
                }
        }

        return BorderMetrics.GetWeightedWidthBySide(border, border2, side, border3, side2);
    }

    /// <summary>
    /// Gets its offset from GetWeightedOffset: -1 with no Double line or a single Double among the
    /// first two lines, 0 when the only Double is border3, and 1 when two or more are Double. That
    /// offset is scaled by the width tier of border and border2.
    /// </summary>
    internal static float GetWeightedWidthBySide(BorderLine border, BorderLine border2, BorderSide side, BorderLine border3, BorderSide side2)
    {
        bool n1, n2, n3;
        if (border == null)
            n1 = false;
        else if (border.uwb() == BorderStyle2.Double)
            n1 = true;
        else
            n1 = false;
        if (border2 == null)
            n2 = false;
        else if (border2.uwb() == BorderStyle2.Double)
            n2 = true;
        else
            n2 = false;
        if (border3 == null)
            n3 = false;
        else if (border3.uwb() == BorderStyle2.Double)
            n3 = true;
        else
            n3 = false;

        // The flags are passed in the order border, border2, border3, which matters because
        // GetWeightedOffset treats its last argument apart.
        int doubleExtent = GetWeightedOffset(n1, n2, n3);

        // Examples: two Thin lines, none Double, give offset -1, tier 1 and -0.5. Both first lines
        // Double give offset 1 and result 1. Only border Double gives offset -1 and result -1.
        if (GetWidthValue(border) == 3.0F || GetWidthValue(border2) == 3.0F)
        {
            return doubleExtent;
        }
        else if (GetWidthValue(border) == 2.0F || GetWidthValue(border2) == 2.0F)
        {
            return doubleExtent;
        }
        else if (GetWidthValue(border) == 1.0F || GetWidthValue(border2) == 1.0F)
        {
            return doubleExtent * 1.0F / 2.0F;
        }
        else if (GetWidthValue(border) == 0.5F || GetWidthValue(border2) == 0.5F)
        {
            return doubleExtent * 1.0F / 4.0F;
        }

        // Both first lines are null or unlisted, whatever border3 is.
        return 0.0F;
    }

    /// <summary>
    /// Tier per style: 0.5 for the dashed, dotted and hair styles; 1 for Thin, Medium and the
    /// medium dashed styles; 2 for Thick; 3 for Double. Null and any unlisted
    /// style give 0, which every Calc method treats as no border.
    /// </summary>
    internal static float GetWidthValue(BorderLine border)
    {
        if (border == null)
            return 0.0F;
        switch (border.uwb())
        {
            default:
                return 0.0F;
            case BorderStyle2.Dashed:
            case BorderStyle2.Dotted:
            case BorderStyle2.Hair:
            case BorderStyle2.DashDot:
            case BorderStyle2.DashDotDot:
            case BorderStyle2.SlantedDashDot:
                return 0.5F;
            case BorderStyle2.Thin:
            case BorderStyle2.Medium:
            case BorderStyle2.MediumDashed:
            case BorderStyle2.MediumDashDot:
                return 1.0F;
            case BorderStyle2.Thick:
                return 2.0F;
            case BorderStyle2.Double:
                return 3.0F;
            case BorderStyle2.MediumDashDotDot:
                return 1.0F;
        }
    }

    /// <summary>
    /// Returns -1 only for (false, true); the other three combinations give 0.
    /// </summary>
    private static int GetDoubleOffset(bool b1, bool b2)
    {
        if (b1 == false && b2 == false)
            return 0;
        else if (b1 == true && b2 == false)
            return 0;
        else if (b1 == false && b2 == true)
            return -1;
        else
            return 0;
    }

    /// <summary>
    /// Returns -1 only for (true, false); the other three combinations give 0.
    /// </summary>
    private static int GetPriorityOffset(bool b1, bool b2)
    {
        if (b1 == false && b2 == false)
            return 0;
        else if (b1 == true && b2 == false)
            return -1;
        else if (b1 == false && b2 == true)
            return 0;
        else
            return 0;
    }

    /// <summary>
    /// Truth table: (false, false, false) gives 1 and (false, false, true) gives -1. Exactly one of
    /// a and b true gives -1 whatever c is, and a and b both true gives 0.
    /// </summary>
    private static int GetCornerOffset(bool a, bool b, bool c)
    {
        if (a == false && b == false && c == false)
            return 1;
        else if (a == false && b == false && c == true)
            return -1;
        else if (a && !b || a == false && b == true)
            return -1;
        else if (a && b)
            return 0;
        else
            return 1;
    }

    /// <summary>
    /// Counts the Double flags. With exactly one, its position decides: -1 if it is r1 or r, 0 if
    /// it is r2. Two or three give 1, and none gives -1.
    /// </summary>
    private static int GetWeightedOffset(bool r1, bool r, bool r2)
    {
        int doubleNum = 0;
        if (r1)
            doubleNum++;
        if (r)
            doubleNum++;
        if (r2)
            doubleNum++;

        if (doubleNum == 0)
            return -1;
        else if (doubleNum == 1 && r2 == false)
            return -1;
        else if (doubleNum == 1 && r2 == true)
            return 0;
        else if (doubleNum >= 2)
            return 1;
        else
            return 0;
    }
}
