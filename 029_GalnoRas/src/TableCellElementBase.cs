using System;
using System.Globalization;

internal abstract partial class TableCellElementBase : ElementNode2, IResettable
{
    // Constructor for builder.
    protected TableCellElementBase()
    {
        // Default to spanning neither rows nor columns.
        rowSpan = 1;
        // 1 is the smallest valid span; HasRowSpan, HasColSpan and Reset2 treat 1 as "no span
        // attribute".
        colSpan = 1;
    }

    // Static constructor which initializes all attribute properties.
    static TableCellElementBase()
    {
        // These names are excluded from every attribute copy because the spans are held in fields.
        spanAttributeNames = new string[]
        {
            StringTable.Lookup(678618074),
            StringTable.Lookup(678618068)
        };
    }

    // GETTER for number of rows spanned.
    public int RowSpan()
    {
        return rowSpan;
    }

    // SETTER for number of rows spanned.
    public void RowSpan(int value)
    {
        // Accepts 1 through 65534; 65535 is rejected even though it fits in a ushort.
        if ((value >= ushort.MaxValue) || (value < 1))
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678617894));
        }

        rowSpan = (ushort)value;
    }

    // GETTER for number of columns spanned.
    public int ColSpan()
    {
        return colSpan;
    }

    // SETTER for number of columns spanned.
    public void ColSpan(int value)
    {
        // Column spans are limited to 1 through 1000, a narrower range than row spans, so the cast
        // below never truncates.
        if ((value > 1000) || (value < 1))
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678617907));
        }

        colSpan = (ushort)value;
    }

    // Predicate for whether the cell spans more than one row.
    public bool HasRowSpan()
    {
        return rowSpan > 1;
    }

    // Predicate for whether the cell spans more than one column.
    public bool HasColSpan()
    {
        return colSpan > 1;
    }

    public override ContentCategory Categories()
    {
        return ContentCategory.None;
    }

    protected internal override ContentCategory ChildCount()
    {
        return ContentCategory.Flow;
    }

    public void Reset2()
    {
        // Set the span attributes if they specify more than one span.
        if (HasRowSpan())
        {
            attributeList.SetValue(StringTable.Lookup(678618074),
                rowSpan.ToString());
        }
        if (HasColSpan())
        {
            attributeList.SetValue(StringTable.Lookup(678618068),
                colSpan.ToString());
        }
    }

    // Copier for the row and column spans.
    protected static void ParseSpans(TableCellElementBase a, DeclarationList x)
    {
        // With no attributes, both spans stay at 1 and nothing is copied.
        if (EnumerableExtensions.IsEmptySequence<ICssNode>(x))
        {
            // No attributes to copy.
            return;
        }
        CultureInfo invariant = CultureInfo.InvariantCulture;
        NumberStyles numberStyle = NumberStyles.Integer;
        string valueText = x.GetValueOf(StringTable.Lookup(678618074));
        ushort valueNumber;
        // Text that is not a plain integer, is above 65535, or is 0 or 1 leaves the span
        // unchanged; "3" sets 3, "1" keeps the default.
        if (!TextFlow.IsNullOrEmpty(valueText) && ushort.TryParse(valueText, numberStyle,
            invariant, out valueNumber) && (valueNumber > 1))
        {
            // Has a valid row span.
            a.rowSpan = valueNumber;
        }
        valueText = x.GetValueOf(StringTable.Lookup(678618068));
        if (!TextFlow.IsNullOrEmpty(valueText) && ushort.TryParse(valueText, numberStyle,
            invariant, out valueNumber) && (valueNumber > 1))
        {
            // Has a valid column span.
            a.colSpan = valueNumber;
        }
        // Span attributes are always dropped from the copy, even unparsable ones, so only the
        // field values survive.
        DeclarationList.CopyExcept(x, a.Attributes(), spanAttributeNames);
    }
}
