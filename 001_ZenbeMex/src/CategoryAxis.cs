/*
 * Turns a category's cached values into chart data points and labels. Columns with a value become
 * FormattedValue points titled from the matching ColorEntry, and other indexes become
 * AxisBoundItem points.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class CategoryAxis : ChartCacheRow
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IList<ColorEntry> columns;

    internal CategoryAxis(int mapping, IList<ColorEntry> spacings)
        : base(mapping, EntryKind2.Category)
    {
        columns = spacings;
    }

    internal override DataPoint CreateColumn(int index)
    {
        // Negative indexes, indexes past bcnf() and null entries all fall back to a bound item
        // that carries the first value.
        if (index < 0 || index >= bcnf() || clbt()[index] == null)
        {
            return new AxisBoundItem(bcnc(), GetValue());
        }

        return new FormattedValue(bcnc(), (double)clbt()[index], GetColumnTitle(index));
    }

    /// <summary>
    /// Sets the column entries.
    /// </summary>
    internal void SetColumns(List<ColorEntry> value)
    {
        columns = value;
    }

    /// <summary>
    /// Gets the label of the column at given index.
    /// </summary>
    internal string GetColumnTitle(int index)
    {
        // If there is no column list, or the list is too short, the title is null.
        if (columns != null && columns.Count > index)
        {
            return columns[index].GetLabel();
        }
        return null;
    }

    internal override string GetDisplayName()
    {
        return FormattedValue.FormatValue(GetValue(), 1.0, GetColumnTitle(0));
    }

    internal override double GetValue()
    {
        // A null first entry is read as zero, not as a failure.
        if (clbt()[0] == null)
        {
            return 0.0;
        }

        return (double)clbt()[0];
    }

    internal override bool HasName()
    {
        return DateFormatter2.crgc(GetColumnTitle(0));
    }
}
