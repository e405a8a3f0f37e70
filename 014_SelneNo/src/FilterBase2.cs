/// <summary>
/// Base for named filters tested against DisplaySettings; Negate wraps this filter in
/// PrefixedSourceWrapper, and And pairs it with another node in CompositeMatcher.
/// </summary>
internal abstract class FilterBase2 : ExpressionNode2
{
	public FilterBase2 Negate()
	{
		return new PrefixedSourceWrapper(this);
	}

	public FilterBase2 And(ExpressionNode2 b)
	{
		return new CompositeMatcher(this, b);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public abstract string GetName();

	public abstract bool Matches(DisplaySettings context);
}
