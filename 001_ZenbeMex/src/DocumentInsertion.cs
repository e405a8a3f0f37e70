/// <summary>
/// Range over a parse result that always passes true to RangeBase.
/// </summary>
internal sealed class DocumentInsertion : RangeBase
{
	public DocumentInsertion(ParseResult result) : base(result, true)
	{
	}
}
