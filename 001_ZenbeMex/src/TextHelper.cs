/// <summary>
/// Lowercases text through UnicodeHelper2.ToLowerChars.
/// </summary>
internal sealed class TextHelper
{
	public TextHelper()
	{
	}

	internal static string ResolveText(string text)
	{
		return UnicodeHelper2.ToLowerChars(text);
	}
}
