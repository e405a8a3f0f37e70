/// <summary>
/// Wraps a NumericValue2 as a component that reports CssTokenType.NumberToken and prints as its
/// owner's text.
/// </summary>
internal sealed class NumberToken : ComponentBase
{
	public NumberToken(NumericValue2 parent) : base(parent, parent.les())
	{
	}

	public override CssTokenType __ne21344cafc12eb069cfbe3db()
	{
		return CssTokenType.NumberToken;
	}

	public override string ToString()
	{
		return this.GetOwner().ToString();
	}
}
