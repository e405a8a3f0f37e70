/// <summary>
/// Models an HTML tr element in the editor's CSS node tree. Its child validation allows only td,
/// th, script and template elements. It refuses direct text in both directions and clones its
/// attributes only. GetCells gathers the row's element children that are TableCellSpan instances.
/// </summary>
internal sealed class TableRowElement : ParentElement
{
    public const string TagName = "tr";

    public override string GetTagName()
    {
        return TagName;
    }

    public override ElementCategory GetNodeType()
    {
        return ElementCategory.None;
    }

    protected internal override ElementCategory ContentCategory()
    {
        return ElementCategory.None;
    }

    /// <summary>
    /// A null child throws, while a child with a disallowed tag returns an ErrorMessage naming it;
    /// ErrorMessage.Empty signals acceptance.
    /// </summary>
    public override ErrorMessage ValidateChild<T>(T childElement)
    {
        if (ValueValidator.IsNull(childElement))
        {
            throw new System.ArgumentNullException("childElement");
        }
        // Tag comparison is exact and case-sensitive, so "TD" would be rejected.
        if (childElement.GetTagName() != "td" && childElement.GetTagName() != "th" && childElement.GetTagName() != "script" && childElement.GetTagName() != "template")
        {
            return new ErrorMessage(string.Format("Only TD and TH elements, and script-supporting SCRIPT and TEMPLATE elements, can be added as child to the TR element, but not the specified '{0}' element", childElement.GetTagName()));
        }
        return ErrorMessage.Empty;
    }

    public override bool AcceptsChildren()
    {
        return false;
    }

    public override ParentElement AppendText(string text)
    {
        // Both text operations always throw, whatever text is passed.
        throw new System.InvalidOperationException("This operation is permitted - TR element cannot have child text nodes");
    }

    public override ParentElement PrependText(string text)
    {
        throw new System.InvalidOperationException("This operation is permitted - TR element cannot have child text nodes");
    }

    protected internal override CssNodeBase CloneNode()
    {
        TableRowElement clone = new TableRowElement();
        // Copies every attribute, null being passed as the exclusion argument; child elements are
        // not copied, so the clone starts empty.
        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
        return clone;
    }

    public System.Collections.Generic.List<TableCellSpan> GetCells()
    {
        // Capacity is sized to the element child count, the most the loop can add, and TrimExcess
        // drops the unused slots when non-cell elements are skipped.
        System.Collections.Generic.List<TableCellSpan> cells = new System.Collections.Generic.List<TableCellSpan>(base.ElementChildCount());
        foreach (CssNodeBase node in base.Elements())
        {
            TableCellSpan cell = node as TableCellSpan;
            if (cell == null)
            {
                continue;
            }
            cells.Add(cell);
        }
        cells.TrimExcess();
        return cells;
    }
}
