using System.Runtime.CompilerServices;

/// <summary>
/// Represents table cell element (&lt;td&gt; HTML element).
/// <para>Example of HTML-markup for this elements is following: &lt;table&gt;&lt;tr&gt;&lt;td&gt;Footer&lt;/td&gt;&lt;/tr&gt;&lt;/table&gt;</para>
/// </summary>
internal sealed class TableDataCell2 : TableCellAttributes
{
  /// <summary>
  /// The element tag name.
  /// </summary>
  public const string TagName = "td";

  /// <summary>Gets the element's tag name.</summary>
  [SpecialName]
  public override string GetName2() => TableDataCell2.TagName;

  /// <summary>Creates a new instance of this class.</summary>
  /// <returns>The cloned element instance.</returns>
  public override DocumentNode __n1ecfacae89305e9d8fee15be()
  {
    // The clone copies the row and column spans as values first. The attribute copy that follows
    // is also given SpanAttributeNames.
    TableDataCell2 tableCell = new TableDataCell2();
    tableCell.RowSpanValue = this.RowSpanValue;
    tableCell.ColSpanValue = this.ColSpanValue;
    NamedItemCollection2.bebb(this.GetContext(), tableCell.GetContext(), TableCellAttributes.SpanAttributeNames);
    return tableCell;
  }

  /// <summary>
  /// Builds a cell from parsed attributes. The span values are read by ReadSpanAttributes in the
  /// base class.
  /// </summary>
  internal static TableDataCell2 FromElement(NamedItemCollection2 attributes)
  {
    TableDataCell2 tableCell = new TableDataCell2();
    TableCellAttributes.ReadSpanAttributes(tableCell, attributes);
    return tableCell;
  }
}
