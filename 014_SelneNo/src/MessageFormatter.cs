/// <summary>
/// Builds a message by putting the glyph's ToString and the detail text into a decoded format
/// string.
/// </summary>
internal sealed class MessageFormatter : ParseException2
{
	private static string FormatMessage(GlyphBase glyph, string detail)
	{
		string text = StringDecoder.DecodeString(312477419);
		string text2 = glyph.ToString();
		return string.Format(text, text2, detail);
	}
}
