/// <summary>
/// Represents the "thead" element. Cloning builds a new instance and copies attributes through
/// CopyExcept, passing null as its last argument.
/// </summary>
internal sealed class TableHeadElement : RestrictedChildElement {
	public const string TagName = "thead";

    public override string GetElementName() {
		return TagName;
	}

    protected internal override CssNodeBase CloneNode() {
		TableHeadElement node = new TableHeadElement();
		AttributeCollection2.CopyExcept(GetAttributes(), node.GetAttributes(), null);
		return node;
	}
}
