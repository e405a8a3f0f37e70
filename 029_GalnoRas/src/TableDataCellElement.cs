/// <summary>
/// A table data cell created either empty or from an attribute list. From a list, ParseSpans sets
/// the spans and copies the remaining attributes.
/// </summary>
internal sealed class TableDataCellElement : TableCellElementBase
{
    // Constructor for parser.
    internal TableDataCellElement()
    {
    }

    public override string TagName()
    {
        return StringTable.Lookup(678618756);
    }

    protected internal override Node2 Clone()
    {
        TableDataCellElement dt = new TableDataCellElement();

        // Copy the properties.
        dt.rowSpan = rowSpan;
        // Spans travel as fields while the span attributes are left out of the copy. Reset2 writes
        // them back only when a span exceeds 1.
        dt.colSpan = colSpan;

        // Copy the attributes.
        DeclarationList.CopyExcept(Attributes(), dt.Attributes(), spanAttributeNames);
        return dt;
    }

    internal static TableDataCellElement FromAttributes(DeclarationList a)
    {
        TableDataCellElement dt = new TableDataCellElement();
        ParseSpans(dt, a);
        return dt;
    }
}
