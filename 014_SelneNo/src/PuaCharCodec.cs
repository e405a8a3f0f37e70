/*
 * Converts characters and font names for symbol fonts whose characters sit in the private-use
 * range U+F020 to U+F0FF. StripPuaOffset subtracts 0xF000 only inside that range, while
 * AddPuaOffset adds it unconditionally. ShouldUseFallback tests a font name for any of four stored
 * substrings, and MapFontName replaces five exact names, two of which share a target.
 */
using System.Text;

internal static class PuaCharCodec
{
	public static bool ShouldUseFallback(string fontName)
	{
		// A null font name throws on the first IndexOf call.
		return 0 <= fontName.IndexOf(StringTable.GetString(1522799640)) || 0 <= fontName.IndexOf(StringTable.GetString(1522891435)) || 0 <= fontName.IndexOf(StringTable.GetString(1522891416)) || 0 <= fontName.IndexOf(StringTable.GetString(1522891400));
	}

	public static string MapFontName(string fontName)
	{
		if (fontName == StringTable.GetString(1522890105))
		{
			return StringTable.GetString(1522890082);
		}
		if (fontName == StringTable.GetString(1522890070))
		{
			return StringTable.GetString(1522890052);
		}
		if (fontName == StringTable.GetString(1522890034))
		{
			return StringTable.GetString(1522890052);
		}
		if (fontName == StringTable.GetString(1522890019))
		{
			return StringTable.GetString(1523014845);
		}
		if (fontName == StringTable.GetString(1522890015))
		{
			return StringTable.GetString(1522889997);
		}
		return fontName;
	}

	public static char StripPuaOffset(char c)
	{
		if (!IsPuaSymbol(c))
		{
			return c;
		}
		return (char)(c - '\uF000');
	}

	public static string StripPuaOffset(string text)
	{
		StringBuilder stringBuilder = new StringBuilder(text.Length);
		for (int num = 0; num < text.Length; num++)
		{
			stringBuilder.Append(StripPuaOffset(text[num]));
		}
		return stringBuilder.ToString();
	}

	public static bool IsPuaSymbol(char c)
	{
		return c >= '\uF020' && c <= '\uF0FF';
	}

	public static char AddPuaOffset(char c)
	{
		return (char)(c + '\uF000');
	}
}
