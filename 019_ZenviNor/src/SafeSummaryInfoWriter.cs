/// <summary>
/// Writes text with the flag set, writing an empty string in place of null.
/// </summary>
internal sealed class SafeSummaryInfoWriter : CodePageStringHandler
{
	protected override void WriteText(string value)
	{
		if (value == null)
		{
			value = string.Empty;
		}
		WriteStringFlag(value, true);
	}
}
