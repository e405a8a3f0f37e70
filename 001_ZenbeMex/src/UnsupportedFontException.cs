/// <summary>
/// Error type with no arguments whose message is fetched from StringTable2 and passed to its base.
/// </summary>
internal sealed class UnsupportedFontException : DefaultLayoutBase
{
	internal UnsupportedFontException() : base(StringTable2.Lookup(-2076442247))
	{
	}
}
