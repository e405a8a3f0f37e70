/// <summary>
/// Answers whether a name belongs to a fixed set of reserved names or of mapped keys, and joins the
/// values mapped to the keys into one string. The static constructor fills the three collections
/// once from StringTable entries, and nothing else adds to them. BuildMappedValueList walks
/// mappedKeys in insertion order and looks each key up in keyValueMap.
/// </summary>
[Label]
internal sealed class CodeNameTable
{
	/// <summary>
	/// Holds 22 entries, one of them added twice; the duplicate does not change the result of
	/// Contains.
	/// </summary>
	private static System.Collections.Generic.List<string> reservedNames;

	/// <summary>
	/// Sets the output order of BuildMappedValueList; every entry must also be a key of
	/// keyValueMap, or the lookup throws.
	/// </summary>
	private static System.Collections.Generic.List<string> mappedKeys;

	private static System.Collections.Generic.Dictionary<string, string> keyValueMap;

	static CodeNameTable()
	{
		reservedNames = new System.Collections.Generic.List<string>();
		mappedKeys = new System.Collections.Generic.List<string>();
		keyValueMap = new System.Collections.Generic.Dictionary<string, string>();
		reservedNames.Add(StringTable.GetString(1522685536));
		reservedNames.Add(StringTable.GetString(1522685524));
		reservedNames.Add(StringTable.GetString(1522685528));
		reservedNames.Add(StringTable.GetString(1522685519));
		reservedNames.Add(StringTable.GetString(1522685490));
		reservedNames.Add(StringTable.GetString(1522685473));
		reservedNames.Add(StringTable.GetString(1522685460));
		reservedNames.Add(StringTable.GetString(1522685467));
		reservedNames.Add(StringTable.GetString(1522685454));
		reservedNames.Add(StringTable.GetString(1522685693));
		reservedNames.Add(StringTable.GetString(1522685664));
		reservedNames.Add(StringTable.GetString(1522685655));
		reservedNames.Add(StringTable.GetString(1522672266));
		reservedNames.Add(StringTable.GetString(1522672266));
		reservedNames.Add(StringTable.GetString(1522687353));
		reservedNames.Add(StringTable.GetString(1522687340));
		reservedNames.Add(StringTable.GetString(1522687315));
		reservedNames.Add(StringTable.GetString(1522687302));
		reservedNames.Add(StringTable.GetString(1522687285));
		reservedNames.Add(StringTable.GetString(1522687288));
		reservedNames.Add(StringTable.GetString(1522687279));
		reservedNames.Add(StringTable.GetString(1522687250));
		mappedKeys.Add(StringTable.GetString(1522672266));
		mappedKeys.Add(StringTable.GetString(1522685658));
		mappedKeys.Add(StringTable.GetString(1522685641));
		mappedKeys.Add(StringTable.GetString(1522687353));
		mappedKeys.Add(StringTable.GetString(1522687340));
		mappedKeys.Add(StringTable.GetString(1522687315));
		mappedKeys.Add(StringTable.GetString(1522687302));
		mappedKeys.Add(StringTable.GetString(1522687285));
		mappedKeys.Add(StringTable.GetString(1522687288));
		mappedKeys.Add(StringTable.GetString(1522687279));
		mappedKeys.Add(StringTable.GetString(1522687250));
		// Dictionary.Add throws on a duplicate key, which would surface as a
		// TypeInitializationException the first time the class is used.
		keyValueMap.Add(StringTable.GetString(1522672266), StringTable.GetString(1522687233));
		keyValueMap.Add(StringTable.GetString(1522685658), StringTable.GetString(1522685628));
		keyValueMap.Add(StringTable.GetString(1522685641), StringTable.GetString(1522685602));
		keyValueMap.Add(StringTable.GetString(1522687353), StringTable.GetString(1522687479));
		keyValueMap.Add(StringTable.GetString(1522687340), StringTable.GetString(1522687481));
		keyValueMap.Add(StringTable.GetString(1522687315), StringTable.GetString(1522687459));
		keyValueMap.Add(StringTable.GetString(1522687302), StringTable.GetString(1522687447));
		keyValueMap.Add(StringTable.GetString(1522687285), StringTable.GetString(1522687451));
		keyValueMap.Add(StringTable.GetString(1522687288), StringTable.GetString(1522687439));
		keyValueMap.Add(StringTable.GetString(1522687279), StringTable.GetString(1522685584));
		keyValueMap.Add(StringTable.GetString(1522687250), StringTable.GetString(1522685576));
	}

	/// <summary>
	/// The instance constructor does nothing; every member is static.
	/// </summary>
	public CodeNameTable()
	{
	}

	/// <summary>
	/// Contains uses default string equality, so a match must be exact and case-sensitive.
	/// </summary>
	public static bool IsReservedName(string name)
	{
		return reservedNames.Contains(name);
	}

	public static bool IsMappedKey(string key)
	{
		return mappedKeys.Contains(key);
	}

	public static string BuildMappedValueList()
	{
		string text = string.Empty;
		for (int i = 0; i < mappedKeys.Count; i++)
		{
			// Each value is followed by the separator from the table. The final Remove drops one
			// character, which is the whole trailing separator only when the separator is a single
			// character.
			text = text + keyValueMap[mappedKeys[i]] + StringTable.GetString(1522870010);
		}
		return text.Remove(text.Length - 1, 1);
	}
}
