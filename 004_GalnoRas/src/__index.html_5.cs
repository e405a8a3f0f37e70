/// <summary>
/// Represents the tfoot element. A clone is a new element that gets attributes through CopyExcept
/// with a null exclusion, but no child nodes.
/// </summary>
internal sealed class TableFooterElement2 : RestrictedChildElement
{
    public const string TagName = "tfoot";
    public override string ElementName => TagName;
    protected internal override CssNodeBase CloneNode()
    {
        var clone = new TableFooterElement2();
        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
        return clone;
    }
}
