/*
 * Holds the row and column span of a table cell element. Both spans default to 1. They are read
 * from an incoming attribute collection and are written back as attributes only when greater than
 * 1. All other incoming attributes are copied to the cell's context without the two span names.
 */
using System;
using System.Diagnostics;
using System.Globalization;

internal abstract class TableCellAttributes : ElementNode4
{
    /// <summary>
    /// These names are left out when the other attributes are copied, because their values live in
    /// the span fields.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected static readonly string[] SpanAttributeNames = new[] { "rowspan", "colspan" };

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ushort RowSpanValue = 1;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected ushort ColSpanValue = 1;

    protected TableCellAttributes()
    {
    }

    public override abstract string GetName2();

    public override abstract DocumentNode CreateNode();

    public int RowSpan()
    {
        return RowSpanValue;
    }

    /// <summary>
    /// Accepts 1 through 65534; ushort.MaxValue itself is rejected.
    /// </summary>
    public void RowSpan(int value)
    {
        if (value < 1 || value >= ushort.MaxValue)
        {
            throw new ArgumentOutOfRangeException(nameof(value));
        }

        RowSpanValue = (ushort)value;
    }

    public int ColSpan()
    {
        return ColSpanValue;
    }

    /// <summary>
    /// Accepts only 1 through 1000, a narrower range than the row span setter allows.
    /// </summary>
    public void ColSpan(int value)
    {
        if (value < 1 || value > 1000)
        {
            throw new ArgumentOutOfRangeException(nameof(value));
        }

        ColSpanValue = (ushort)value;
    }

    public bool HasRowSpan()
    {
        return RowSpanValue > 1;
    }

    public bool HasColSpan()
    {
        return ColSpanValue > 1;
    }

    public override ContentCategories CreateWriter()
    {
        return ContentCategories.None;
    }

    protected internal override ContentCategories GetContentCategory()
    {
        return ContentCategories.Flow;
    }

    /// <summary>
    /// The child is not used. A span is written only when it is above 1, so a cell with the default
    /// of 1 gets no span attribute.
    /// </summary>
    protected internal override void AddChild(IStringAttributes child)
    {
        if (HasRowSpan())
        {
            Attributes.SetValue("rowspan", RowSpanValue.ToString());
        }

        if (HasColSpan())
        {
            Attributes.SetValue("colspan", ColSpanValue.ToString());
        }
    }

    protected static void ReadSpanAttributes(TableCellAttributes cell, NamedItemCollection2 attributes)
    {
        // With a null or empty collection, the spans keep their current values and no attributes
        // are copied.
        if (SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(attributes))
        {
            return;
        }

        {
            string? rowSpanText = attributes.GetValue("rowspan");
            if (!TextDirectionAlt.IsEmpty(rowSpanText))
            {
                // Parsed as an invariant integer. "3" sets the span to 3, while "1", "0", "-2",
                // text and values above 65535 leave it unchanged.
                if (ushort.TryParse(rowSpanText, NumberStyles.Integer, CultureInfo.InvariantCulture, out ushort rowSpan) && rowSpan > 1)
                {
                    cell.RowSpanValue = rowSpan;
                }
            }
        }

        {
            string? colSpanText = attributes.GetValue("colspan");
            if (!TextDirectionAlt.IsEmpty(colSpanText))
            {
                // The same parsing accepts up to 65535 here, and ColSpan(int)'s limit of 1000 is
                // not applied.
                if (ushort.TryParse(colSpanText, NumberStyles.Integer, CultureInfo.InvariantCulture, out ushort colSpan) && colSpan > 1)
                {
                    cell.ColSpanValue = colSpan;
                }
            }
        }

        NamedItemCollection2.CopyExcept(attributes, cell.GetContext(), SpanAttributeNames);
    }
}
