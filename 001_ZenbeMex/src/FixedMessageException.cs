/// <summary>
/// Exception whose message always comes from one fixed string-table entry.
/// </summary>
internal sealed class FixedMessageException : TitledBase
{
	internal FixedMessageException()
		: base(StringTable2.Lookup(-2076440521))
	{
	}
}
