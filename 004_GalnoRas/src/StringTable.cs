/// <summary>
/// Declares nine abstract string accessors. CreateStringTable returns an XpsNamespaces instance
/// when useFirst is true and an XpsNamespaces2 instance otherwise, so callers choose the
/// implementation by flag.
/// </summary>
internal abstract class StringTable
{
	public abstract string __n3a454d7964ade22debc82b51();

	public abstract string GetSubtitleText();

	public abstract string GetBodyText();

	public abstract string GetLabelText();

	public abstract string __n8ca9c537bdbe5553d4818a6d();

	public abstract string GetSuffixText();

	public abstract string GetHintText();

	public abstract string GetErrorText();

	public abstract string GetNoticeText();

	public static StringTable CreateStringTable(bool useFirst)
	{
		if (useFirst)
		{
			return new XpsNamespaces();
		}

		return new XpsNamespaces2();
	}
}
