/*
 * Computes column widths for a table and writes them into each column's ActiveCount. The
 * constructor sorts columns into IsBusy ones, whose BlockedCount shares are capped to a running
 * total of 5000, and the rest, whose minimum and maximum widths are summed into the accumulator
 * fields. It then resolves TableWidth from the PreferredWidth mode and splits it into FixedTotal
 * and Remainder. ApplyWidths later reads those totals to size the busy columns, fit the others
 * into Remainder, fit the result to TableWidth and shrink it when it is above 31680. Several steps
 * set the Overflowed flag instead of failing.
 */
using System;
using ZenbeMex.Tables;

internal sealed class ColumnWidthLayout
{
    /// <summary>
    /// Each non-busy column lands in exactly one of two accumulator pairs. So FixedPreferred +
    /// AutoPreferred ends as the sum of all non-busy maximum widths, and PercentPreferred +
    /// FixedMinimum ends as the sum of their minimum widths.
    /// </summary>
    internal ColumnWidthLayout(ColumnCollection columns, bool allowFixed, int availableWidth, int overflowAllowance, PreferredWidth preferredWidth, int extraWidth, int cellSpacing)
    {
        this.columns = columns;
        this.spacing = cellSpacing * 2;
        // GetTotalSpacing reads columns and spacing, so both must be assigned before this. With
        // cellSpacing 10 and 3 columns, spacing is 20 and 20 * 4 = 80 is taken off, floored at
        // zero.
        this.availableWidth = Math.Max(0, availableWidth - this.GetTotalSpacing());
        this.overflowAllowance = overflowAllowance;
        PreferredWidth width = preferredWidth.fjar();
        // The auto width is only worked out when fjax() holds, the same test ResolveTableWidth
        // uses to pick it.
        int autoWidth = width.fjax() ? ColumnWidthLayout.ComputeTableWidth(this.GetColumns()) : 0;
        int index;
        for (index = 0; index < this.GetColumns().bqvd(); index++)
        {
            ResourceQuota column = this.GetColumns()[index];
            // RunningOffset sums every column's PrimaryLoad. ApplyWidths passes it to FitColumns
            // as the floor below which nothing is fitted.
            this.SetRunningOffset(this.RunningOffset() + column.PrimaryLoad());
            int minWidth = this.GetColumns().bqvc(index);
            int maxWidth = this.GetColumns().bqvd(index);
            if (maxWidth > 32767)
            {
                this.SetOverflowed(true);
            }
            if (column.ActiveCount() < minWidth)
            {
                column.ActiveCount(minWidth);
            }
            if (!column.IsBusy())
            {
                // Non-busy columns start at their maximum width, and ComputeRemainderWidths later
                // scales, grows or shrinks them from there.
                column.ActiveCount(maxWidth);
                if (this.GetColumns().bqvb() ? column.IsFree() : (allowFixed && column.GetQueue().dwud()))
                {
                    this.SetPercentPreferred(this.PercentPreferred() + minWidth);
                    this.SetFixedPreferred(this.FixedPreferred() + maxWidth);
                }
                else
                {
                    this.SetFixedMinimum(this.FixedMinimum() + minWidth);
                    this.SetAutoPreferred(this.AutoPreferred() + maxWidth);
                }
            }
            else
            {
                this.SetAutoMinimum(this.AutoMinimum() + minWidth);
                this.SetAutoMaximum(this.AutoMaximum() + maxWidth);
                // The shares are capped so their total stays at or below 5000. With 4000 already
                // taken, a 1500 share is cut to 1000 and the total becomes 5000. Once the total is
                // full, later busy columns drop to a share of 0 and to their minimum width.
                if (this.PercentTotal() + column.BlockedCount() <= 5000)
                {
                    this.SetPercentTotal(this.PercentTotal() + column.BlockedCount());
                }
                else if (this.PercentTotal() < 5000)
                {
                    column.BlockedCount(5000 - this.PercentTotal());
                    this.SetPercentTotal(5000);
                }
                else
                {
                    column.BlockedCount(0);
                    column.ActiveCount(minWidth);
                }
            }
        }
        // ResolveTableWidth receives the raw availableWidth parameter, not the field reduced by
        // spacing. SplitWidths reads TableWidth and the accumulators, so it has to come last.
        this.ResolveTableWidth(width, autoWidth, availableWidth, extraWidth);
        this.SplitWidths();
    }

    /// <summary>
    /// Estimates a table width from the columns alone, each column's width being raised to its
    /// minimum. Every busy column with a positive share proposes a width through adye from
    /// MaxLoadHigh * 5000 and its share, and the largest proposal is kept. Busy and other widths
    /// are summed separately for ClampTableWidth.
    /// </summary>
    internal static int ComputeTableWidth(ColumnCollection columns)
    {
        int requiredWidth = 0;
        int percentSum = 0;
        int percentWidth = 0;
        int otherWidth = 0;
        for (int index = 0; index < columns.bqvd(); index++)
        {
            ResourceQuota column = columns[index];
            int minWidth = columns.bqvc(index);
            int width = columns.bqvd(index);
            if (width < minWidth)
            {
                width = minWidth;
            }
            if (column.IsBusy())
            {
                percentSum += column.BlockedCount();
                percentWidth += width;
                if (column.BlockedCount() > 0)
                {
                    int needed = MathUtil.adye(column.MaxLoadHigh() * 5000, column.BlockedCount());
                    if (needed > requiredWidth)
                    {
                        requiredWidth = needed;
                    }
                }
            }
            else
            {
                otherWidth += width;
            }
        }
        // A summed share above 5000 counts as exactly 5000, so ClampTableWidth sees no share left
        // for the other columns.
        percentSum = Math.Min(percentSum, 5000);
        return ColumnWidthLayout.ClampTableWidth(requiredWidth, percentSum, percentWidth, otherWidth);
    }

    /// <summary>
    /// Because FixedTotal is recomputed from the final remainder, FixedTotal and Remainder add up
    /// to TableWidth, unless Remainder exceeds it and FixedTotal is clamped to 0.
    /// </summary>
    private void SplitWidths()
    {
        if (this.TableWidth() > 31680)
        {
            this.SetOverflowed(true);
        }
        if (this.GetPercentMinimumSum() > 0)
        {
            this.SetFixedTotal(MathUtil.adye(this.TableWidth() * this.PercentTotal(), 5000));
        }
        else
        {
            this.SetFixedTotal(this.TableWidth());
        }
        if (this.FixedTotal() < this.AutoMinimum())
        {
            this.SetFixedTotal(this.AutoMinimum());
        }
        int remainder = this.TableWidth() - this.FixedTotal();
        // Remainder is at least the summed minimum width of the non-busy columns.
        if (remainder < this.GetPercentMinimumSum())
        {
            remainder = this.GetPercentMinimumSum();
        }
        this.SetFixedTotal(Math.Max(0, this.TableWidth() - remainder));
        this.SetRemainder(remainder);
    }

    /// <summary>
    /// With any share present, the width is the largest busy-column proposal, raised so the other
    /// columns fit into the share left over. A full 5000 share with other columns present forces
    /// 31680. With no share the width is the plain sum, e.g. 1000 + 2000 = 3000. The result never
    /// exceeds 31680.
    /// </summary>
    private static int ClampTableWidth(int requiredWidth, int percentSum, int percentWidth, int otherWidth)
    {
        int width;
        if (percentSum > 0)
        {
            width = requiredWidth;
            int remainingPercent = 5000 - percentSum;
            if (remainingPercent > 0)
            {
                int needed = MathUtil.adye(otherWidth * 5000, remainingPercent);
                width = Math.Max(requiredWidth, needed);
            }
            else if (otherWidth > 0)
            {
                width = 31680;
            }
        }
        else
        {
            width = percentWidth + otherWidth;
        }
        return Math.Min(31680, width);
    }

    /// <summary>
    /// fjax() uses the auto width. fjaz() scales the available plus extra width by fjat() against
    /// 5000. Otherwise fjau() is taken as is. The last two have the spacing taken off, and the
    /// result is at least 1.
    /// </summary>
    private void ResolveTableWidth(PreferredWidth preferredWidth, int autoWidth, int availableWidth, int extraWidth)
    {
        int width;
        if (preferredWidth.fjax())
        {
            width = autoWidth;
            // With shares present, or when bqvb() holds, the auto width may not exceed the
            // available width left after spacing.
            if (this.PercentTotal() > 0 || this.GetColumns().bqvb())
            {
                width = Math.Min(width, this.GetStartOffset());
            }
            // AutoMaximum plus the non-busy maximum sum is the sum of every column's maximum
            // width, which becomes the floor.
            if (!this.GetColumns().bqvb())
            {
                int minimum = this.AutoMaximum() + this.GetPreferredFixedSum();
                width = Math.Max(width, minimum);
            }
        }
        else if (preferredWidth.fjaz())
        {
            int baseWidth = availableWidth + extraWidth;
            baseWidth = Math.Max(0, baseWidth);
            width = MathUtil.adye(baseWidth * preferredWidth.fjat(), 5000);
            width -= this.GetTotalSpacing();
            // Only this mode caps at 31680 here; the other two can exceed it, which ShrinkOverflow
            // acts on.
            if (width > 31680)
            {
                this.SetOverflowed(true);
                width = 31680;
            }
        }
        else
        {
            width = preferredWidth.fjau();
            width -= this.GetTotalSpacing();
        }
        width = Math.Max(1, width);
        this.SetTableWidth(width);
    }

    /// <summary>
    /// Share widths and remainder widths are written first. IsAutoFit then reads them and may pad
    /// them, and it is called for this side effect as well as its result. FitToWidth fits against
    /// TableWidth with RunningOffset as its floor, and ShrinkOverflow runs last on the final
    /// widths.
    /// </summary>
    internal void ApplyWidths()
    {
        int total = this.ComputePercentWidths();
        total += this.ComputeRemainderWidths();
        if (this.IsAutoFit())
        {
            total = this.FixedTotal();
        }
        this.FitToWidth(total, this.RunningOffset());
        this.ShrinkOverflow();
    }

    /// <summary>
    /// Acts only when TableWidth is above 31680 and the columns together exceed 31680 plus the
    /// overflow allowance. The excess is taken from the last column backwards. The last column may
    /// go below its minimum by up to the allowance while keeping at least 20 of it, or all of a
    /// minimum under 20.
    /// </summary>
    private void ShrinkOverflow()
    {
        if (this.TableWidth() <= 31680)
        {
            return;
        }
        int total = 0;
        for (int index = 0; index < this.GetColumns().bqvd(); index++)
        {
            total += this.GetColumns()[index].ActiveCount();
        }
        int limit = this.GetOverflowAllowance() + 31680;
        int excess = total - limit;
        if (excess > 0)
        {
            int lastIndex = this.GetColumns().bqvd() - 1;
            int lastMinimum = this.GetColumns().bqvc(lastIndex);
            int reserve = Math.Min(lastMinimum, 20);
            int adjustment = Math.Min(this.GetOverflowAllowance(), lastMinimum - reserve);
            // Example: excess 300, allowance 50, last column at 500 with minimum 400. The
            // adjustment is min(50, 380) = 50, so that column drops to 350 and 150 remains. A
            // previous column at 1000 with minimum 600 then takes the rest and ends at 850.
            for (int index = lastIndex; index >= 0; index--)
            {
                ResourceQuota column = this.GetColumns()[index];
                int minWidth = this.GetColumns().bqvc(index) - adjustment;
                adjustment = 0;
                int shrinkable = column.ActiveCount() - minWidth;
                if (shrinkable < excess)
                {
                    column.ActiveCount(minWidth);
                    excess -= shrinkable;
                }
                else
                {
                    column.ActiveCount(column.ActiveCount() - excess);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// True when both the non-busy minimum sum and the share total are zero. In that case it also
    /// pads the columns evenly up to FixedTotal when AutoMinimum is positive, or sets Overflowed
    /// when it is not.
    /// </summary>
    internal bool IsAutoFit()
    {
        bool flag = this.GetPercentMinimumSum() == 0 && this.PercentTotal() == 0;
        if (flag)
        {
            if (this.AutoMinimum() > 0)
            {
                ColumnWidthLayout.SpreadEvenly(this.GetColumns(), this.FixedTotal());
                return flag;
            }
            this.SetOverflowed(true);
        }
        return flag;
    }

    /// <summary>
    /// Writes widths for busy columns only and returns their sum; with no shares it changes nothing
    /// and returns AutoMinimum. Each share is rescaled through adye by the FixedTotal-to-TableWidth
    /// scale, unless the shares already total 5000 and the scale is at least 5000. Each width is
    /// raised to the column minimum.
    /// </summary>
    internal int ComputePercentWidths()
    {
        if (this.PercentTotal() <= 0)
        {
            return this.AutoMinimum();
        }
        int scale = MathUtil.adye(this.FixedTotal() * 5000, this.TableWidth());
        int total = 0;
        for (int index = 0; index < this.GetColumns().bqvd(); index++)
        {
            ResourceQuota column = this.GetColumns()[index];
            if (column.IsBusy())
            {
                int percent = column.BlockedCount();
                if (this.PercentTotal() < 5000 || scale < 5000)
                {
                    percent = MathUtil.adye(column.BlockedCount() * scale, this.PercentTotal());
                }
                int minWidth = this.GetColumns().bqvc(index);
                int width = MathUtil.adye(this.TableWidth() * percent, 5000);
                if (width <= minWidth)
                {
                    width = minWidth;
                }
                column.ActiveCount(width);
                total += width;
            }
        }
        return total;
    }

    /// <summary>
    /// Fits the non-busy columns into Remainder by comparing it with their summed maximum widths
    /// (preferredSum) and summed minimum widths (minimumSum). If they are equal, the constructor's
    /// maximum widths are kept. With more room the columns grow or scale; with less they shrink
    /// towards their minimums.
    /// </summary>
    private int ComputeRemainderWidths()
    {
        int preferredSum = this.GetPreferredFixedSum();
        int minimumSum = this.GetPercentMinimumSum();
        if (this.Remainder() == 0)
        {
            return 0;
        }
        if (preferredSum == this.Remainder())
        {
            return this.Remainder();
        }
        if (preferredSum < this.Remainder())
        {
            if (this.PercentPreferred() > 0)
            {
                return this.AutoPreferred() + this.GrowFixedColumns();
            }
            return this.ScaleColumns(this.Remainder(), preferredSum, false);
        }
        else
        {
            // Example: preferredSum 5000, minimumSum 3000 and Remainder 4000 give available 2000,
            // and DistributeWidth must remove 5000 - 4000 = 1000.
            int available = preferredSum - minimumSum;
            if (available > 0)
            {
                return this.DistributeWidth(available, minimumSum, this.Remainder(), false);
            }
            return minimumSum;
        }
    }

    /// <summary>
    /// Rewrites each non-busy column, or with onlyFree just the IsFree ones, as adye of ActiveCount
    /// * numerator and denominator. It returns the sum of the rewritten widths.
    /// </summary>
    internal int ScaleColumns(int numerator, int denominator, bool onlyFree)
    {
        int total = 0;
        for (int index = 0; index < this.GetColumns().bqvd(); index++)
        {
            ResourceQuota column = this.GetColumns()[index];
            if (!column.IsBusy())
            {
                if (!onlyFree || column.IsFree())
                {
                    int width = MathUtil.adye(column.ActiveCount() * numerator, denominator);
                    column.ActiveCount(width);
                    total += width;
                }
            }
        }
        return total;
    }

    /// <summary>
    /// shrink is how far the current widths overshoot target. Each column gives up a part computed
    /// by adyf from shrink, its slack above its minimum and available, and never goes below that
    /// minimum. The minimum is SecondaryLoad when bqvb() holds and includeAll is false, else
    /// PrimaryLoad. With available at 0 or less, every column drops to its minimum.
    /// </summary>
    internal int DistributeWidth(int available, int minimumSum, int target, bool includeAll)
    {
        int shrink = minimumSum + available - target;
        int total = 0;
        for (int index = 0; index < this.GetColumns().bqvd(); index++)
        {
            ResourceQuota column = this.GetColumns()[index];
            if (!column.IsBusy() || includeAll)
            {
                int current = column.ActiveCount();
                int minimum = (this.GetColumns().bqvb() && !includeAll) ? column.SecondaryLoad() : column.PrimaryLoad();
                int width;
                if (available > 0)
                {
                    int slack = Math.Max(0, current - minimum);
                    int reduction = MathUtil.adyf(shrink, slack, available);
                    width = current - reduction;
                    width = Math.Max(minimum, width);
                }
                else
                {
                    width = minimum;
                }
                total += width;
                column.ActiveCount(width);
            }
        }
        return total;
    }

    /// <summary>
    /// Shares the room left after AutoPreferred and PercentPreferred among CanStart columns, each
    /// growing from its PrimaryLoad by adye(PrimaryLoad * extra, PercentPreferred). Example:
    /// Remainder 6000, AutoPreferred 2000 and PercentPreferred 3000 leave extra 1000. If extra is 0
    /// or less, nothing changes and PercentPreferred is returned.
    /// </summary>
    private int GrowFixedColumns()
    {
        int space = this.Remainder() - this.AutoPreferred();
        int preferred = this.PercentPreferred();
        int extra = space - preferred;
        if (extra <= 0)
        {
            return preferred;
        }
        int total = 0;
        for (int index = 0; index < this.GetColumns().bqvd(); index++)
        {
            ResourceQuota column = this.GetColumns()[index];
            if (column.CanStart())
            {
                int growth = MathUtil.adye(column.PrimaryLoad() * extra, preferred);
                int width = column.PrimaryLoad() + growth;
                column.ActiveCount(width);
                total += width;
            }
        }
        return total;
    }

    /// <summary>
    /// Takes extra away from the columns above their minimum, in rounds. Each such column loses an
    /// equal share, and the first extra % count lose one more. A column that would fall to or below
    /// its minimum stops there, passes its shortfall on as carry and leaves the count. Example:
    /// extra 10 with columns at 103 and 200, minimum 100: share 5, so the first clamps to 100 with
    /// carry 2, and the second drops to 193.
    /// </summary>
    internal void DistributeExtra(int extra)
    {
        if (extra <= 0)
        {
            return;
        }
        int count = 0;
        for (int index = 0; index < this.GetColumns().bqvd(); index++)
        {
            ResourceQuota column = this.GetColumns()[index];
            int minWidth = this.GetColumns().bqvc(index);
            if (column.ActiveCount() > minWidth)
            {
                count++;
            }
        }
        int carry;
        for (int remaining = extra; remaining > 0 && count > 0; remaining = carry)
        {
            int share = remaining / count;
            int leftover = remaining % count;
            carry = 0;
            for (int index = 0; index < this.GetColumns().bqvd(); index++)
            {
                ResourceQuota column = this.GetColumns()[index];
                int minWidth = this.GetColumns().bqvc(index);
                if (minWidth < column.ActiveCount())
                {
                    int bonus = (leftover > 0) ? 1 : 0;
                    leftover--;
                    int width = column.ActiveCount() - share - bonus - carry;
                    if (width > minWidth)
                    {
                        carry = 0;
                    }
                    else
                    {
                        carry = minWidth - width;
                        width = minWidth;
                        count--;
                    }
                    column.ActiveCount(width);
                }
            }
        }
    }

    /// <summary>
    /// Adds target minus the current total across all columns, the first extra % count columns
    /// getting one more. Nothing changes when the total already reaches target. Example: total
    /// 1000, target 1003, two columns: the first gets 2, the second 1.
    /// </summary>
    private static void SpreadEvenly(ColumnCollection columns, int target)
    {
        int total = 0;
        for (int index = 0; index < columns.bqvd(); index++)
        {
            ResourceQuota column = columns[index];
            total += column.ActiveCount();
        }
        int extra = target - total;
        if (extra <= 0)
        {
            return;
        }
        int count = columns.bqvd();
        int share = extra / count;
        int leftover = extra % count;
        for (int index = 0; index < columns.bqvd(); index++)
        {
            ResourceQuota column = columns[index];
            int bonus = (leftover > 0) ? 1 : 0;
            leftover--;
            int width = column.ActiveCount() + share + bonus;
            column.ActiveCount(width);
        }
    }

    internal void FitToWidth(int width, int minimumOffset)
    {
        int extra = width - this.TableWidth();
        if (extra > 0)
        {
            this.DistributeExtra(extra);
            return;
        }
        this.FitColumns(width, minimumOffset);
    }

    /// <summary>
    /// Does nothing when TableWidth is 0, is below minimumOffset, or equals width. Otherwise it
    /// hands the difference TableWidth - width to ArrayUtil.eowa over all columns in Proportional
    /// mode.
    /// </summary>
    internal void FitColumns(int width, int minimumOffset)
    {
        if (this.TableWidth() == 0)
        {
            return;
        }
        if (this.TableWidth() < minimumOffset)
        {
            return;
        }
        int delta = this.TableWidth() - width;
        if (delta == 0)
        {
            return;
        }
        ArrayUtil.eowa(this.GetColumns(), 0, this.GetColumns().bqvd(), delta, ArrayFillMode.Proportional);
    }

    internal ColumnCollection GetColumns()
    {
        return this.columns;
    }

    internal int GetStartOffset()
    {
        return this.availableWidth;
    }

    private int GetOverflowAllowance()
    {
        return this.overflowAllowance;
    }

    private int GetSpacing()
    {
        return this.spacing;
    }

    private int GetTotalSpacing()
    {
        return this.GetSpacing() * (this.GetColumns().bqvd() + 1);
    }

    internal int TableWidth()
    {
        return this.tableWidth;
    }

    internal void SetTableWidth(int value)
    {
        this.tableWidth = value;
    }

    internal int Remainder()
    {
        return this.remainder;
    }

    internal void SetRemainder(int value)
    {
        this.remainder = value;
    }

    internal int FixedTotal()
    {
        return this.fixedTotal;
    }

    internal void SetFixedTotal(int value)
    {
        this.fixedTotal = value;
    }

    internal int PercentTotal()
    {
        return this.percentTotal;
    }

    internal void SetPercentTotal(int value)
    {
        this.percentTotal = value;
    }

    internal int AutoMinimum()
    {
        return this.autoMinimum;
    }

    internal void SetAutoMinimum(int value)
    {
        this.autoMinimum = value;
    }

    internal int AutoMaximum()
    {
        return this.autoMaximum;
    }

    internal void SetAutoMaximum(int value)
    {
        this.autoMaximum = value;
    }

    internal int FixedPreferred()
    {
        return this.fixedPreferred;
    }

    internal void SetFixedPreferred(int value)
    {
        this.fixedPreferred = value;
    }

    internal int PercentPreferred()
    {
        return this.percentPreferred;
    }

    internal void SetPercentPreferred(int value)
    {
        this.percentPreferred = value;
    }

    internal int AutoPreferred()
    {
        return this.autoPreferred;
    }

    internal void SetAutoPreferred(int value)
    {
        this.autoPreferred = value;
    }

    internal int FixedMinimum()
    {
        return this.fixedMinimum;
    }

    internal void SetFixedMinimum(int value)
    {
        this.fixedMinimum = value;
    }

    internal int RunningOffset()
    {
        return this.runningOffset;
    }

    internal void SetRunningOffset(int value)
    {
        this.runningOffset = value;
    }

    /// <summary>
    /// Sum of the maximum widths of all non-busy columns.
    /// </summary>
    internal int GetPreferredFixedSum()
    {
        return this.FixedPreferred() + this.AutoPreferred();
    }

    /// <summary>
    /// Sum of the minimum widths of all non-busy columns.
    /// </summary>
    internal int GetPercentMinimumSum()
    {
        return this.PercentPreferred() + this.FixedMinimum();
    }

    internal bool IsOverflowed()
    {
        return this.isOverflowed;
    }

    private void SetOverflowed(bool value)
    {
        this.isOverflowed = value;
    }

    private readonly ColumnCollection columns;

    private readonly int availableWidth;

    private readonly int overflowAllowance;

    private readonly int spacing;

    private int tableWidth;

    private int remainder;

    private int fixedTotal;

    private int percentTotal;

    private int autoMinimum;

    private int autoMaximum;

    private int fixedPreferred;

    private int percentPreferred;

    private int autoPreferred;

    private int fixedMinimum;

    private int runningOffset;

    private bool isOverflowed;
}
