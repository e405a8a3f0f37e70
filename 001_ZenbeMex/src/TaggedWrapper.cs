/// <summary>
/// Passes the parse result to RangeBase with its flag fixed to false.
/// </summary>
internal sealed class TaggedWrapper : RangeBase
{
	public TaggedWrapper(ParseResult result) : base(result, false)
	{
	}
}
