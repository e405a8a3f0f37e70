/// <summary>
/// Element node that reports both the Flow and Phrasing categories while ChildCount returns
/// Phrasing alone; Clone builds a new TableBuilder holding a copy of the attributes only.
/// </summary>
internal sealed class TableBuilder : ElementNode2 {
	public override string TagName() {
		return StringTable.Lookup(678580584);
	}

	public override ContentCategory ContentCategories() {
		return ContentCategory.Flow | ContentCategory.Phrasing;
	}

	protected internal override ContentCategory ChildCount() {
		return ContentCategory.Phrasing;
	}

	protected internal override Node2 Clone() {
		TableBuilder tableBuilder = new TableBuilder();
		DeclarationList.CopyExcept(Attributes(), tableBuilder.Attributes(), null);
		return tableBuilder;
	}
}
