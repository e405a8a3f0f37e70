/// <summary>
/// Provides representation of &lt;section/&gt; html element.
/// </summary>
sealed class SectionElement2 : ElementBase6
{
	public const string TagName = "section";

	public override string GetTagName()
	{
		return TagName;
	}

	/// <summary>
	/// Builds a new SectionElement2 and passes both elements' contexts to NamedItemCollection2.bebb
	/// before returning the new element.
	/// </summary>
	public override DocumentNode __n1ecfacae89305e9d8fee15be()
	{
		SectionElement2 clone = new SectionElement2();
		NamedItemCollection2.bebb(GetContext(), clone.GetContext(), null);

		return clone;
	}
}
