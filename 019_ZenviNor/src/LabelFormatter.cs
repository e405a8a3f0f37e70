/// <summary>
/// Fills a resource format string with the key's text and the label.
/// </summary>
internal sealed class LabelFormatter : LabelFormatterBase
{
	private static string FormatLabel(EquatableKey key, string label)
	{
		return string.Format(ResourceStrings2.GetString(-923710916), key.ToString(), label);
	}
}
