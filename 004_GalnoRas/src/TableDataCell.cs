/// <summary>
/// Represents a td table cell whose row and column spans are read from attributes and carried over
/// when the node is cloned.
/// </summary>
internal sealed class TableDataCell : TableCellSpan
{
    public const string TagName = "td";

    public override string ElementName => TagName;

    protected internal override CssNodeBase CloneNode()
    {
      TableDataCell clone = new TableDataCell();
      clone.RowSpan = RowSpan;
      clone.ColSpan = ColSpan;
      // Span attributes are excluded because the spans were already copied through the properties
      // above.
      AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), TableCellSpan.SpanAttributeNames);
      return clone;
    }

    internal static TableDataCell FromNode(AttributeCollection2 attributes)
    {
      TableDataCell target = new TableDataCell();
      TableCellSpan.ReadSpanAttributes(target, attributes);
      return target;
    }
}
