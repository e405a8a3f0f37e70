/// <summary>The `sub` tag defines a subscripted text.</summary>
/// <remarks>
///   <para>A subscript element defining a subscript, i.e. lower case below baseline characters.</para>
///   <para>Content applies to all contained children, but similar to italic or bold does not create a pargraph.</para>
/// </remarks>
internal sealed class SubscriptElement2 : ElementNode4
{
	public const string TagName = "sub";

	[global::System.Runtime.CompilerServices.SpecialName]
	public override string GetName2() => TagName;

	[global::System.Runtime.CompilerServices.SpecialName]
	public override ContentCategories CreateWriter() => ContentCategories.Flow | ContentCategories.Phrasing;

	[global::System.Runtime.CompilerServices.SpecialName]
	protected internal override ContentCategories GetContentCategory() => ContentCategories.Phrasing;

	protected internal override void AddChild(IStringAttributes result)
	{
	}

	public override DocumentNode CloneNode()
	{
		SubscriptElement2 result = new SubscriptElement2();
		// The clone starts empty and takes only the items copied from this element's context;
		// nothing else is carried over here.
		NamedItemCollection2.CopyItems(GetContext(), result.GetContext(), null);
		return result;
	}
}
