/// <summary>
/// Cuts the first character and flushes and releases the cached TextBlock. When nothing remains it
/// clears cbsy and flushes again, then makes wrapMode the current mode.
/// </summary>
internal sealed class TokenStepper : TagParserBase
{
	public TokenStepper(TextBlock textBlock)
	{
		Cache = textBlock;
	}

	public override ParseResult ConsumePrefix(ref string text)
	{
		text = text.Substring(1);
		Cache.FlushPending();
		Cache.ReleaseHost();
		if (text.Length < 1)
		{
			Cache.cbsy = string.Empty;
			Cache.FlushPending();
		}
		Cache.currentMode = Cache.wrapMode;
		return ParseResult.jep;
	}
}
