/// <summary>
/// Represents an output html dd tag
/// </summary>
internal sealed class DescriptionElement : ElementNode4
{
	/// <summary>
	/// name of html tag
	/// </summary>
	public const string TagName = "dd";

	/// <summary>
	/// Gets  name of html tag
	/// </summary>
	public override string GetName2() => TagName;

	/// <summary>
	/// Gets the content categories of the tag.
	/// </summary>
	public override ContentCategories CreateWriter() => ContentCategories.None;

	/// <summary>
	/// Gets whether inline or block level
	/// </summary>
	protected internal override ContentCategories GetContentCategory() => ContentCategories.Flow;

	/// <summary>
	/// Adds a child
	/// </summary>
	protected internal override void AddChild(IStringAttributes child)
	{
		// nothing to do
	}

	/// <summary>
	/// Clones attributes from current object to object
	/// </summary>
	public override DocumentNode Clone()
	{
		// Only the context is carried over to the clone. AddChild ignores children, so this
		// element never holds any to copy.
		DescriptionElement obj = new DescriptionElement();
		NamedItemCollection2.bebb(this.GetContext(), obj.GetContext(), null);
		return obj;
	}
}
