/// <summary>
/// Accepts a document only if the base FormatMatcher check recognises it and it contains one
/// particular key. That key's value, lowercased with the invariant culture, must also equal one of
/// two resource strings.
/// </summary>
internal sealed class ExtensionFormatHandler : FormatMatcher
{
	public override bool Matches(IDrawingDocument document, string name)
	{
		if (!FormatMatcher.IsRecognizedFormat(document))
		{
			return false;
		}
		if (!document.Contains(ResourceStrings2.GetString(-923506363)))
		{
			return false;
		}
		string text = document.GetValue(ResourceStrings2.GetString(-923506363)).ToLowerInvariant();
		return text.Equals(ResourceStrings2.GetString(-923311240)) || text.Equals(ResourceStrings2.GetString(-923326934));
	}
}
