/*
 * Sets table column widths so that they fill a target width less the table's left indent.
 * Initialize starts every column at its RequiredWidth and stores, in fields, the width left over
 * plus counts and sums for each preferred-width type. LayoutColumns then runs growth steps while
 * width remains and narrowing steps while the columns overflow. Each step changes column widths
 * and moves the same amount into or out of remainingWidth, so the fields tie the steps together
 * and must come from the same Initialize call.
 */
using System;

using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Shaping;
using ZenbeMex.Tables;

namespace ZenbeMex.Internal
{
    /// <summary>
    ///Distributes excess width between columns, assigning widths between PreferedWidth and RequiredWidth
    ///according to the PreferedWidth type.
    /// </summary>
    internal sealed class TableColumnWidthSolver
    {
        /// <summary>
        /// Order matters: fixed percent and point targets are applied first, then auto columns
        /// share the rest, then optional percent extension, point extension and even spreading take
        /// any leftover. Each guard rechecks remainingWidth, so later steps run only on what
        /// earlier ones left.
        /// </summary>
        internal void LayoutColumns(TableLayout2 d, bool e, int x)
        {
            Initialize(d, x);
            if (0 < remainingWidth && 0 < percentCount)
                ApplyPercentWidths(d, x);

            if (0 < remainingWidth)
                ApplyPointWidths(d);

            if (0 < remainingWidth && 0 < autoCount)
                DistributeToAutoColumns(d);

            // Do not extend cells to a huge width.
            if (0 < remainingWidth && e && 5000 > percentSum)
                ExtendPercentColumns(d);

            if (0 < remainingWidth && 0 < pointsCount)
                ExtendPointColumns(d);

            // ExtendEvenly hands out everything left, so no width remains after it when there is
            // at least one column.
            if (0 < remainingWidth)
                ExtendEvenly(d);

            // Narrowing runs only when the required widths and fixed targets exceed the available
            // width. Auto columns give up slack first, then point columns, then percent columns.
            if (0 > remainingWidth)
                NarrowAutoColumns(d);

            if (0 > remainingWidth)
                NarrowPointColumns(d);

            if (0 > remainingWidth)
                NarrowPercentColumns(d);
        }

        /// <summary>
        ///Sets the content widths set to PreferedWidth.
        /// </summary>
        private void Initialize(TableLayout2 d, int e)
        {
            // A negative result after the loop means the required widths alone overflow the
            // available width.
            remainingWidth = e - d.leftIndent;
            autoCount = 0;
            pointsCount = 0;
            percentCount = 0;
            autoRequiredSum = 0;
            autoMaxSum = 0;
            pointsMaxSum = 0;
            percentSum = 0;

            for (int x = 0; x < d.CellLayoutCount(); x++)
            {
                TableColumn y = d.GetCellLayout(x);
                // MaxWidth is raised to at least RequiredWidth, so the MaxWidth sums used later as
                // share divisors cover every column's minimum.
                y.MaxWidth = Math.Max(y.MaxWidth, y.RequiredWidth);
                y.Width = y.RequiredWidth;
                remainingWidth -= y.RequiredWidth;

                switch (y.PreferredWidth.Type)
                {
                    case PreferredWidthType.Auto:
                        autoCount++;
                        autoRequiredSum += y.RequiredWidth;
                        autoMaxSum += y.MaxWidth;
                        break;
                    case PreferredWidthType.Points:
                        pointsCount++;
                        pointsMaxSum += y.MaxWidth;
                        break;
                    case PreferredWidthType.Percent:
                        percentCount++;
                        percentSum += y.PreferredWidth.GetPercentValue();
                        break;
                }
            }
        }

        /// <summary>
        ///Sets artificially calculated widths as more rational
        ///than RequiredWidth of cells with PreferedWidth set individually.
        /// </summary>
        private void ApplyPercentWidths(TableLayout2 d, int e)
        {
            // Percent targets are taken of the full width after the indent, not of what is left.
            // For example, a Value of 25 with 800 available gives 200; a column that requires 150
            // grows to 200, and remainingWidth drops by 50.
            int x = e - d.leftIndent;
            for (int y = 0; y < d.CellLayoutCount(); y++)
            {
                TableColumn column = d.GetCellLayout(y);
                if (column.PreferredWidth.IsPercent())
                {
                    int width = Math.Max(column.RequiredWidth, (int)(column.PreferredWidth.Value * x / 100.0));
                    remainingWidth += column.Width - width;
                    column.Width = width;
                }
            }
        }

        /// <summary>
        ///Sets PreferedWidth as a cell width.
        /// </summary>
        private void ApplyPointWidths(TableLayout2 d)
        {
            for (int e = 0; e < d.CellLayoutCount(); e++)
            {
                TableColumn x = d.GetCellLayout(e);
                // Columns are only ever raised to their point target; a target below the current
                // width leaves the column as it is.
                if (x.PreferredWidth.IsPoints() && x.PreferredWidth.GetPointsValue() > x.Width)
                {
                    remainingWidth += x.Width - x.PreferredWidth.GetPointsValue();
                    x.Width = x.PreferredWidth.GetPointsValue();
                }
            }
        }

        /// <summary>
		///Sets artificially calculated widths as more rational
		///than RequiredWidth of individually set cells.
		/// </summary>
		private void DistributeToAutoColumns(TableLayout2 d)
        {
            int e = autoMaxSum;
            // The auto columns' required widths are put back into the pool, so each auto column is
            // sized from the whole pool as pool * MaxWidth / the unprocessed MaxWidth sum. For
            // example, with 100 left, requireds 80 and 120 and MaxWidths 100 and 200, the pool is
            // 300: the first column gets 100, the second 200.
            remainingWidth += autoRequiredSum;
            for (int x = 0; x < d.CellLayoutCount(); x++)
            {
                TableColumn y = d.GetCellLayout(x);
                if (y.PreferredWidth.IsAuto() && e != 0)
                {
                    int width = Math.Max(y.Width, remainingWidth * y.MaxWidth / e);
                    remainingWidth -= width;
                    // Shrinking the divisor along with the pool lets the last auto column take
                    // whatever integer division left over.
                    e -= y.MaxWidth;
                    y.Width = width;
                }
            }
        }

        /// <summary>
		///Extending cells with PreferedWidth set in percents proportionally.
		/// </summary>
		private void ExtendPercentColumns(TableLayout2 d)
        {
            for (int e = 0; e < d.CellLayoutCount(); e++)
            {
                TableColumn x = d.GetCellLayout(e);
                if (x.PreferredWidth.IsPercent())
                {
                    // Shares follow the percent values, with the divisor shrinking as columns are
                    // handled. For example, with a pool of 90 and percents 20 and 10, the first
                    // column gets 60 and the second 30. The loop stops once the pool or the
                    // percent sum reaches zero.
                    int y = remainingWidth * x.PreferredWidth.GetPercentValue() / percentSum;
                    remainingWidth -= y;
                    percentSum -= x.PreferredWidth.GetPercentValue();
                    x.Width += y;
                    if (remainingWidth == 0 || percentSum == 0)
                        break;
                }
            }
        }

        /// <summary>
		///Extending cells with PreferedWidth set in points proportionally.
		/// </summary>
		private void ExtendPointColumns(TableLayout2 d)
        {
            for (int e = 0; e < d.CellLayoutCount(); e++)
            {
                TableColumn x = d.GetCellLayout(e);
                if (x.PreferredWidth.IsPoints())
                {
                    // Same scheme as the percent extension, but the shares follow MaxWidth and
                    // pointsMaxSum.
                    int y = remainingWidth * x.MaxWidth / pointsMaxSum;
                    remainingWidth -= y;
                    pointsMaxSum -= x.MaxWidth;
                    x.Width += y;
                }
            }
        }

        /// <summary>
		///Extending cells evenly.
		/// </summary>
		private void ExtendEvenly(TableLayout2 d)
        {
            int e = d.CellLayoutCount();
            int x = e;
            // Columns are handled from last to first with share = remaining / columns left, so
            // rounding surplus lands on the earlier columns. For example, 10 over 3 columns gives
            // 3, 3, then 4 to the first column.
            while (0 < x--)
            {
                int y = remainingWidth / e;
                remainingWidth -= y;
                e--;
                d.GetCellLayout(x).Width += y;
            }
        }

        /// <summary>
		///Narrowing cells evenly, but only until they reach their RequiredWidth.
		/// </summary>
		private void NarrowAutoColumns(TableLayout2 d)
        {
            // The first pass totals the auto columns' slack (Width minus RequiredWidth), which
            // becomes the divisor of the shares.
            int e = 0;
            int x;
            TableColumn column;
            for (x = d.CellLayoutCount() - 1; x >= 0; x--)
            {
                TableColumn current = d.GetCellLayout(x);
                if (current.PreferredWidth.IsAuto())
                    e += current.Width - current.RequiredWidth;
            }

            for (x = d.CellLayoutCount() - 1; x >= 0 && e > 0; x--)
            {
                column = d.GetCellLayout(x);
                if (column.PreferredWidth.IsAuto())
                {
                    int slack = column.Width - column.RequiredWidth;
                    // remainingWidth is negative here, so delta is a negative share of the deficit
                    // in proportion to slack. For example, a deficit of 30 with slacks 40 (last)
                    // and 20 gives -20, then -10, and the deficit reaches 0.
                    int delta = remainingWidth * slack / e;
                    column.Width += delta;
                    remainingWidth -= delta;
                    e -= slack;
                    // Stops as soon as the deficit is covered; columns with zero slack get a zero
                    // delta.
                    if (remainingWidth >= 0)
                        break;
                }
            }
        }

        /// <summary>
		///Narrowing cells with PreferedWidth set in points proportionally.
		/// </summary>
		private void NarrowPointColumns(TableLayout2 d)
        {
            // Same narrowing scheme as for auto columns, limited to columns with point targets.
            int e = 0;
            int x;
            TableColumn column;
            for (x = d.CellLayoutCount() - 1; x >= 0; x--)
            {
                TableColumn current = d.GetCellLayout(x);
                if (current.PreferredWidth.IsPoints())
                    e += current.Width - current.RequiredWidth;
            }

            for (x = d.CellLayoutCount() - 1; x >= 0 && e > 0; x--)
            {
                column = d.GetCellLayout(x);
                if (column.PreferredWidth.IsPoints())
                {
                    int slack = column.Width - column.RequiredWidth;
                    int delta = remainingWidth * slack / e;
                    column.Width += delta;
                    remainingWidth -= delta;
                    e -= slack;
                    if (remainingWidth >= 0)
                        break;
                }
            }
        }

        /// <summary>
		///Narrowing a cells with PreferedWidth set in percents proportionally.
		/// </summary>
		private void NarrowPercentColumns(TableLayout2 d)
        {
            // Same narrowing scheme, limited to percent columns, which give up width only after
            // auto and point columns.
            int e = 0;
            int x;
            TableColumn column;
            for (x = d.CellLayoutCount() - 1; x >= 0; x--)
            {
                TableColumn current = d.GetCellLayout(x);
                if (current.PreferredWidth.IsPercent())
                    e += current.Width - current.RequiredWidth;
            }

            for (x = d.CellLayoutCount() - 1; x >= 0 && e > 0; x--)
            {
                column = d.GetCellLayout(x);
                if (column.PreferredWidth.IsPercent())
                {
                    int slack = column.Width - column.RequiredWidth;
                    int delta = remainingWidth * slack / e;
                    column.Width += delta;
                    remainingWidth -= delta;
                    e -= slack;
                    if (remainingWidth >= 0)
                        break;
                }
            }
        }

        /// <summary>
        /// Width still to hand out; a negative value is the amount by which the columns overflow.
        /// </summary>
        private int remainingWidth;
        private int autoCount;
        private int pointsCount;
        private int percentCount;
        private int autoRequiredSum;
        private int autoMaxSum;
        private int pointsMaxSum;
        /// <summary>
        /// Per-type sums from Initialize. The extend steps decrement percentSum and pointsMaxSum as
        /// they go, so these sums hold only until those steps run.
        /// </summary>
        private int percentSum;
    }
}
