/// <summary>
/// Translates character codes for two specific fonts into replacement codes, using fixed per-font
/// tables that the static constructor builds once.
/// </summary>
internal sealed class SymbolCharMap
{
	private static readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<int, int>> symbolMaps;

	static SymbolCharMap()
	{
		symbolMaps = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<int, int>>();
		// Four codes for the first font name; the second font has a single entry.
		System.Collections.Generic.Dictionary<int, int> primaryMap = new System.Collections.Generic.Dictionary<int, int>();
		primaryMap.Add(61607, 9642);
		primaryMap.Add(61558, 10070);
		primaryMap.Add(61656, 10146);
		primaryMap.Add(61692, 10003);
		System.Collections.Generic.Dictionary<int, int> secondaryMap = new System.Collections.Generic.Dictionary<int, int>();
		secondaryMap.Add(61623, 8226);
		symbolMaps.Add(StringTable.Get(1247146768), primaryMap);
		symbolMaps.Add(StringTable.Get(1247146819), secondaryMap);
	}

	public SymbolCharMap()
	{
	}

	internal static int MapSymbolCode(int code, string fontName)
	{
		// Returns 0 when the font name is not a key or the code is absent from that font's table;
		// font names must match exactly, including case.
		if (!(!symbolMaps.ContainsKey(fontName) ? false : symbolMaps[fontName].ContainsKey(code)))
		{
			return 0;
		}
		return symbolMaps[fontName][code];
	}
}
