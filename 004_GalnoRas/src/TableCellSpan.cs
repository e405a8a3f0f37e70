using System;

/// <summary>
/// The base class for table cells that span rows or columns.
/// </summary>
internal abstract class TableCellSpan : ParentElement, IFinalizable
{
    public abstract override string TagName();

    protected internal abstract override CssNodeBase CloneNode();

    /// <summary>
    /// Both spans default to 1, meaning a single cell. FinalizeNode writes an attribute only for
    /// values above 1.
    /// </summary>
    protected ushort RowSpan = 1;
    protected ushort ColSpan = 1;

    protected TableCellSpan()
    {
    }

    protected static readonly string[] SpanAttributeNames = {
      "rowspan",
      "colspan"
    };

    /// <summary>
    /// Gets the vertical spans of a cell.
    /// </summary>
    public int GetRowSpan()
    {
        return (int) RowSpan;
    }

    /// <summary>
    /// Sets the vertical spans of a cell.
    /// </summary>
    public void SetRowSpan(int value)
    {
        // Row spans accept 1 through 65534. 65535 itself is rejected.
        if (value < 1 || value >= (int) ushort.MaxValue)
            throw new ArgumentOutOfRangeException(nameof (value));
        this.RowSpan = (ushort) value;
    }

    /// <summary>
    /// Gets the horizontal spans of a cell.
    /// </summary>
    public int GetColSpan()
    {
        return (int) ColSpan;
    }

    /// <summary>
    /// Sets the horizontal spans of a cell.
    /// </summary>
    public void SetColSpan(int value)
    {
        // Column spans accept only 1 through 1000, so the ushort cast cannot overflow.
        if (value < 1 || value > 1000)
            throw new ArgumentOutOfRangeException(nameof (value));
        this.ColSpan = (ushort) value;
    }

    /// <summary>
    /// Indicates whether a cell spans multiple rows.
    /// </summary>
    public bool HasRowSpan()
    {
        return (int) RowSpan > 1;
    }

    /// <summary>
    /// Indicates whether a cell spans multiple columns.
    /// </summary>
    public bool HasColSpan()
    {
        return (int) ColSpan > 1;
    }

    /// <summary>
    /// Returns the kind of element.
    /// </summary>
    public override ElementCategory GetNodeType()
    {
        return ElementCategory.None;
    }

    /// <summary>
    /// Returns the category of content.
    /// </summary>
    protected internal override ElementCategory ContentCategory()
    {
        return ElementCategory.Flow;
    }

    public void FinalizeNode()
    {
        // A span of 1 writes no attribute, so a single cell carries neither rowspan nor colspan.
        if (HasRowSpan())
            attributes.SetAttribute("rowspan", RowSpan.ToString());
        if (!HasColSpan())
            return;
        attributes.SetAttribute("colspan", ColSpan.ToString());
    }

    protected static void ReadSpanAttributes(TableCellSpan cell, AttributeCollection2 source)
    {
        // A null or empty collection leaves both spans at 1 and copies no attributes.
        if (CollectionExtensions.IsNullOrEmpty(source))
            return;

        string s = source.GetValue("rowspan");
        if (!TextDirectionHelper.IsWhiteSpaceOnly(s))
        {
            ushort result;
            // Parsing uses invariant culture. Blank, non-numeric, 0, 1 or out-of-range values
            // leave the span at 1.
            if (ushort.TryParse(s, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out result) && result > 1)
                cell.RowSpan = result;
        }

        string c = source.GetValue("colspan");
        if (!TextDirectionHelper.IsWhiteSpaceOnly(c))
        {
            ushort result;
            if (ushort.TryParse(c, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out result) && result > 1)
                cell.ColSpan = result;
        }

        // Span attributes are excluded from the copy because FinalizeNode rewrites them from the
        // parsed values.
        AttributeCollection2.CopyExcept(source, cell.GetAttributes(), SpanAttributeNames);
    }
}
