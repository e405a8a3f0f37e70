/// <summary>
/// Models the "rp" element with no content categories, and ignores every child added to it. A clone
/// copies asut and passes both contexts to NamedItemCollection2.bebb.
/// </summary>
internal sealed class RubyParenthesisElement : TextAccumulator
{
	public const string TagName = "rp";

	public override string GetName2()
	{
		return TagName;
	}

	public override ContentCategories CreateWriter()
	{
		return ContentCategories.None;
	}

	protected internal override void AddChild(IStringAttributes analyzer)
	{
	}

	public override DocumentNode __n1ecfacae89305e9d8fee15be()
	{
		RubyParenthesisElement obj = new RubyParenthesisElement
		{
			asut = asut
		};
		NamedItemCollection2.bebb(GetContext(), obj.GetContext(), null);
		return obj;
	}
}
