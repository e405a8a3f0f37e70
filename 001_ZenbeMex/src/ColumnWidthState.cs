using System;

/// <summary>
/// A data structure that is used to store and analyze the width of a column.
/// </summary>
internal sealed class ColumnWidthState
{
    internal int ColSpan;

    internal int MinWidth;

    internal int MaxWidth;

    internal int LeftCellMarginWidth;

    internal int RightCellMarginWidth;

    internal ZenbeMex.Tables.PreferredWidth PreferredWidth = ZenbeMex.Tables.PreferredWidth.Auto;

    internal ZenbeMex.Tables.PreferredWidth MinimumWidth = ZenbeMex.Tables.PreferredWidth.Auto;

    /// <summary>
    /// Raises the maximum to at least the minimum, so MaxWidth &gt;= MinWidth afterwards; the
    /// maximum is never lowered.
    /// </summary>
    internal void UpdateMaxWidth()
    {
        this.MaxWidth = Math.Max(this.MaxWidth, this.MinWidth);
    }
}
