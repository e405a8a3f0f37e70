/// <summary>
/// Renders a status as text: ToString picks one of eleven pooled strings for indices 0 to 10 from
/// GetStatusIndex, or a fallback otherwise, then prefixes a fixed pooled string.
/// </summary>
internal sealed class StatusLabel : ItemFactory
{
	private static readonly string[] statusTexts = new string[11]
	{
		StringPool.Lookup(-188309392),
		StringPool.Lookup(-188309438),
		StringPool.Lookup(-188309410),
		StringPool.Lookup(-188309461),
		StringPool.Lookup(-188309502),
		StringPool.Lookup(-188309475),
		StringPool.Lookup(-188309258),
		StringPool.Lookup(-188309300),
		StringPool.Lookup(-188309294),
		StringPool.Lookup(-188309330),
		StringPool.Lookup(-188309375)
	};

	public override string ToString()
	{
		int index = GetStatusIndex();
		string text = (index < 0 || index > 10) ? StringPool.Lookup(-188309358) : statusTexts[index];
		return StringPool.Lookup(-188308640) + text;
	}
}
