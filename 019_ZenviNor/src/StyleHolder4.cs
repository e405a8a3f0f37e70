/// <summary>
/// Adds to ArrayHolderBase one fill-brush record, stored and returned without checks.
/// </summary>
internal sealed class StyleHolder4 : ArrayHolderBase
{
	private CadFormatRecord fillBrush;

	public CadFormatRecord GetFillBrush()
	{
		return fillBrush;
	}

	public void SetFillBrush(CadFormatRecord value)
	{
		fillBrush = value;
	}
}
