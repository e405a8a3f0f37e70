/// <summary>
/// Abstract matcher that decides whether a string matches, given a MarkedStack.
/// </summary>
internal abstract class StringMatcherBase
{
	public abstract bool Matches(string p0, MarkedStack p1);

	protected StringMatcherBase()
	{
	}
}
