internal sealed partial class OverflowYProvider : StyleBase
{
	internal static OverflowYProvider Create(CssStyle style)
	{
		return new OverflowYProvider(style);
	}

	/// <summary>
	/// Looks up the OverflowY property through dpqs and wraps the result in an ItemSet2.
	/// </summary>
	public ItemSet2 GetOverflowY()
	{
		return ItemSet2.Create(dpqs(CssProperty.OverflowY));
	}
}
