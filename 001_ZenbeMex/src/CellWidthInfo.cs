/// <summary>
/// Holds the width data for one table cell: a preferred width, the cell's column span stored as its
/// column index, a LayoutBounds of margins, and two flags. The cell constructor reads these from
/// the cell's format properties. The other two constructors take explicit values. Both paths send
/// the preferred width through Normalize, which clamps negatives to zero. Equality and hashing use
/// only the preferred width, the column index and the margins, so the two flags play no part in
/// them.
/// </summary>
internal sealed class CellWidthInfo
{
    /// <summary>
    /// Set true when the cell's vertical merge is Previous.
    /// </summary>
    private bool isVerticalMergeContinuation;
    private bool isDefaultWidth;
    private ZenbeMex.Tables.PreferredWidth preferredWidth;
    private int columnIndex;
    /// <summary>
    /// The reference is readonly, but the cell constructor fills it through Minimum. GetLeftMargin,
    /// GetRightMargin and GetBottomMargin read its Minimum, Preferred and Maximum values.
    /// </summary>
    private readonly LayoutBounds margins;
    internal CellWidthInfo(ZenbeMex.Tables.Cell cell)
    {
        if (cell == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076703587));
        }
        margins = new LayoutBounds();
        this.SetVerticalMergeContinuation(cell.GetFormatProperties().GetVerticalMerge() == ZenbeMex.Tables.CellMerge.Previous);
        // The minimum is 20 plus the cell's horizontal padding, so a padding of 10 gives 30.
        // GetLeftMargin later returns this value.
        margins.Minimum(CellWidthInfo.GetMinimumWidth(cell));
        this.SetColumnIndex(cell.GetFormatProperties().GetColumnSpan());
        // Normalize raises a zero fixed width to 1 only when the span is exactly one.
        bool singleColumn = this.GetColumnIndex() == 1;
        this.preferredWidth = CellWidthInfo.Normalize(cell.GetFormatProperties().GetPreferredWidth(), singleColumn);
    }
    internal CellWidthInfo(int columnIndex, ZenbeMex.Tables.PreferredWidth width, LayoutBounds bounds) : this(columnIndex, width)
    {
        // The chained constructor has already assigned an empty LayoutBounds, and this replaces it
        // with one built from bounds.
        this.margins = new LayoutBounds(bounds);
    }
    internal CellWidthInfo(int columnIndex, ZenbeMex.Tables.PreferredWidth width)
    {
        this.margins = new LayoutBounds();
        // A null width yields AutoWidth without normalizing, and the column index is kept even
        // when it is zero.
        if (width == null)
        {
            this.SetColumnIndex(columnIndex);
            this.preferredWidth = CellWidthInfo.AutoWidth;
            return;
        }
        bool singleColumn = columnIndex == 1;
        this.preferredWidth = CellWidthInfo.Normalize(width, singleColumn);
        this.SetColumnIndex(columnIndex);
        // SetColumnIndex has already thrown for a negative index, so this only raises a zero index
        // to 1 when the raw width is positive.
        if (width.GetRawValue() > 0 && columnIndex <= 0)
        {
            this.SetColumnIndex(1);
        }
    }
    /// <summary>
    /// HasAutoWidth matches this value by its type and by its raw value of -1.
    /// </summary>
    internal static readonly ZenbeMex.Tables.PreferredWidth AutoWidth = ZenbeMex.Tables.PreferredWidth.Create(ZenbeMex.Tables.PreferredWidthType.Auto, -1);
    private static ZenbeMex.Tables.PreferredWidth Normalize(ZenbeMex.Tables.PreferredWidth width, bool singleColumn)
    {
        int rawValue = width.GetRawValue();
        // The cast keeps the low 16 bits, so 70000 becomes 4464, and a negative result such as -5
        // is then clamped to 0. A new PreferredWidth is created only when the value changed;
        // otherwise the same instance is returned.
        int value = (short)rawValue;
        if (value < 0)
        {
            value = 0;
        }
        if (singleColumn && width.IsFixed() && value == 0)
        {
            value = 1;
        }
        if (value != rawValue)
        {
            return ZenbeMex.Tables.PreferredWidth.Create(width.Type, value);
        }
        return width;
    }
    public bool IsEquivalentTo(CellWidthInfo other)
    {
        // Compares the same three fields that GetHashCode mixes, so equal entries hash alike. The
        // other entry must not be null.
        return object.Equals(this.preferredWidth, other.preferredWidth) && this.columnIndex == other.columnIndex && this.margins.Equals((object)other.margins);
    }
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object)this == obj)
        {
            return true;
        }
        if (obj.GetType() != this.GetType())
        {
            return false;
        }
        return this.IsEquivalentTo((CellWidthInfo)obj);
    }
    public override int GetHashCode()
    {
        return ((((this.preferredWidth != null ? this.preferredWidth.GetHashCode() : 0) * 397) ^ this.columnIndex) * 397) ^ this.margins.GetHashCode();
    }
    internal int GetColumnIndex()
    {
        return this.columnIndex;
    }
    internal void SetColumnIndex(int value)
    {
        if (value < 0)
        {
            throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076703606));
        }
        this.columnIndex = value;
    }
    internal ZenbeMex.Tables.PreferredWidth GetPreferredWidth()
    {
        return this.preferredWidth;
    }
    internal void SetPreferredWidth(ZenbeMex.Tables.PreferredWidth value)
    {
        this.preferredWidth = value;
    }
    internal int GetPreferredWidthValue()
    {
        // Percent and auto widths report 0 here.
        if (!this.GetPreferredWidth().IsFixed())
        {
            return 0;
        }
        return this.GetPreferredWidth().GetValue();
    }
    [ZenbeMex.XAttr.DisplayName]
    internal bool HasAutoWidth()
    {
        return this.GetPreferredWidth().Type == CellWidthInfo.AutoWidth.Type && this.GetPreferredWidth().GetRawValue() == CellWidthInfo.AutoWidth.GetRawValue();
    }
    internal int GetLeftMargin()
    {
        return this.margins.Minimum();
    }
    internal int GetRightMargin()
    {
        return this.margins.Preferred();
    }
    internal int GetBottomMargin()
    {
        return this.margins.Maximum();
    }
    internal LayoutBounds GetMargins()
    {
        return this.margins;
    }
    internal bool IsVerticalMergeContinuation()
    {
        return this.isVerticalMergeContinuation;
    }
    internal void SetVerticalMergeContinuation(bool value)
    {
        this.isVerticalMergeContinuation = value;
    }
    internal bool IsDefaultWidth()
    {
        return this.isDefaultWidth;
    }
    internal void SetDefaultWidth(bool value)
    {
        this.isDefaultWidth = value;
    }
    private static int GetMinimumWidth(ZenbeMex.Tables.Cell cell)
    {
        int padding = TableGeometry2.GetHorizontalPadding(cell);
        return 20 + padding;
    }
    public override string ToString()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        // The text holds the column index, then either the auto marker or the raw value, with an
        // extra suffix for percent widths.
        builder.AppendFormat(StringTable2.Lookup(-2076703609), this.GetColumnIndex());
        if (this.HasAutoWidth())
        {
            builder.Append(StringTable2.Lookup(-2076703566));
        }
        else
        {
            builder.AppendFormat(StringTable2.Lookup(-2076703581), this.GetPreferredWidth().GetRawValue());
            if (this.GetPreferredWidth().Type == ZenbeMex.Tables.PreferredWidthType.Percent)
            {
                builder.Append(StringTable2.Lookup(-2076703535));
            }
        }
        return builder.ToString();
    }
}
