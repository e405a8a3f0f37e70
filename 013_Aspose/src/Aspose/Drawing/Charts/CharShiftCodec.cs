/*
 * Converts characters between the U+F020–U+F0FF range and 0x20–0xFF by subtracting or adding
 * 0xF000, and checks or rewrites names against entries fetched from StringTable.
 */
using System.Text;

namespace Aspose.Drawing.Charts;

internal static class CharShiftCodec
{
	public static bool HasExcludedSubstring(string value)
	{
		// True as soon as any of four table strings occurs in value; the checks stop at the first
		// match.
		return 0 <= value.IndexOf(StringTable.d(2013307956)) || 0 <= value.IndexOf(StringTable.d(2013307961)) || 0 <= value.IndexOf(StringTable.d(2013307944)) || 0 <= value.IndexOf(StringTable.d(2013307928));
	}
	public static string MapLegacyName(string name)
	{
		// Only exact matches are replaced, the second and third inputs share one result, and any
		// other name comes back unchanged.
		if(name == StringTable.d(2013307915))
		{
			return StringTable.d(2013321673);
		}
		if(name == StringTable.d(2013308158))
		{
			return StringTable.d(2013321328);
		}
		if(name == StringTable.d(2013308128))
		{
			return StringTable.d(2013321328);
		}
		if(name == StringTable.d(2013308115))
		{
			return StringTable.d(2013325555);
		}
		if(name == StringTable.d(2013308111))
		{
			return StringTable.d(2013308081);
		}
		return name;
	}
	public static char DecodeChar(char c)
	{
		if(!IsShiftedChar(c))
		{
			return c;
		}
		return (char)(c - 61440);
	}
	public static string DecodeString(string value)
	{
		StringBuilder stringBuilder = new StringBuilder(value.Length);
		for(int i = 0; i < value.Length; i++)
		{
			stringBuilder.Append(CharShiftCodec.DecodeChar(value[i]));
		}
		return stringBuilder.ToString();
	}
	public static bool IsShiftedChar(char c)
	{
		return c >= '\uf020' && c <= '\uf0ff';
	}
	public static char EncodeChar(char c)
	{
		// There is no range check here, so only inputs 0x20–0xFF round-trip through DecodeChar.
		return (char)(c + 61440);
	}
}
