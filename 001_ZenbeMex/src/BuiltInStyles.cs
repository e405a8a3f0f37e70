/// <summary>
/// Turns a style name and style type into a lookup key that pairs a name with a style identifier.
/// Two static maps, one for paragraph styles and one for character styles, are filled from
/// string-table entries when the class is first used and are then only read. ResolveStyle picks a
/// map by style type and looks up the name. A hit is rewritten to the name that WordEnumConverter
/// formats for the stored identifier. A miss, any other style type, or a formatted name with no
/// text yields a User key instead.
/// </summary>
internal static class BuiltInStyles
{
	/// <summary>
	/// Shared by every ResolveStyle call; keys come from the string table and values are later cast
	/// to StyleIdentifier.
	/// </summary>
	private static readonly StringIntDictionary ParagraphStyles = CreateParagraphStyleMap();

	private static readonly StringIntDictionary CharacterStyles = CreateCharacterStyleMap();

	/// <summary>
	/// The returned key's name is the caller's spelling only when the name is treated as a user
	/// style; a matched built-in style gets the converter's name.
	/// </summary>
	internal static StyleLookupKey ResolveStyle(string styleName, ZenbeMex.StyleType styleType)
	{
		StringIntDictionary map;
		switch (styleType)
		{
		case ZenbeMex.StyleType.Paragraph:
			map = ParagraphStyles;
			break;
		case ZenbeMex.StyleType.Character:
			map = CharacterStyles;
			break;
		default:
			// Any style type other than Paragraph or Character drops the caller's name entirely
			// and returns an empty name with User.
			return new StyleLookupKey(string.Empty, ZenbeMex.StyleIdentifier.User);
		}
		if (!map.ContainsKey(styleName))
		{
			// A name absent from the chosen map is kept as given and marked User, so custom styles
			// pass through unchanged.
			return new StyleLookupKey(styleName, ZenbeMex.StyleIdentifier.User);
		}
		// The stored integer is cast straight to the identifier; nothing here checks that it is a
		// defined enum member.
		ZenbeMex.StyleIdentifier identifier = (ZenbeMex.StyleIdentifier)map[styleName];
		// The identifier is formatted with an empty second argument, then passed through
		// ResolveStringAlias, so the key's name comes from the converter rather than from the
		// caller's text.
		string name = WordEnumConverter.ResolveStringAlias(WordEnumConverter.FormatStyleIdentifier(identifier, string.Empty));
		// If formatting gives no usable text, a built-in key with a blank name is avoided by
		// falling back to the caller's name and User.
		if (!StringHelper.HasText(name))
		{
			return new StyleLookupKey(styleName, ZenbeMex.StyleIdentifier.User);
		}
		// Example: a name found in the paragraph map with value 153 returns the converter's name
		// for identifier 153, paired with that identifier.
		return new StyleLookupKey(name, identifier);
	}

	/// <summary>
	/// Each string-table entry is paired with the integer identifier that ResolveStyle casts it to;
	/// 84 entries are added.
	/// </summary>
	private static StringIntDictionary CreateParagraphStyleMap()
	{
		StringIntDictionary map = new StringIntDictionary();
		map.Add(StringTable.GetString(1247736603), 153);
		map.Add(StringTable.GetString(1247736586), 66);
		map.Add(StringTable.GetString(1247736568), 80);
		map.Add(StringTable.GetString(1247736557), 81);
		map.Add(StringTable.GetString(1247736530), 77);
		map.Add(StringTable.GetString(1247736509), 78);
		map.Add(StringTable.GetString(1247736479), 67);
		map.Add(StringTable.GetString(1247736455), 82);
		map.Add(StringTable.GetString(1247736430), 83);
		map.Add(StringTable.GetString(1247736405), 63);
		map.Add(StringTable.GetString(1247736388), 106);
		map.Add(StringTable.GetString(1247736364), 30);
		map.Add(StringTable.GetString(1247736343), 76);
		map.Add(StringTable.GetString(1247736321), 89);
		map.Add(StringTable.GetString(1247736308), 91);
		map.Add(StringTable.GetString(1247736283), 43);
		map.Add(StringTable.GetString(1247736270), 32);
		map.Add(StringTable.GetString(1247736254), 29);
		map.Add(StringTable.GetString(1247736224), 31);
		map.Add(StringTable.GetString(1247736208), 7);
		map.Add(StringTable.GetString(1247736198), 8);
		map.Add(StringTable.GetString(1247736180), 9);
		map.Add(StringTable.GetString(1247736154), 181);
		map.Add(StringTable.GetString(1247736140), 45);
		map.Add(StringTable.GetString(1247736113), 73);
		map.Add(StringTable.GetString(1247736090), 79);
		map.Add(StringTable.GetString(1247736077), 90);
		map.Add(StringTable.GetString(1247736050), 180);
		map.Add(StringTable.GetString(1247736035), 75);
		map.Add(StringTable.GetString(1247736023), 64);
		map.Add(StringTable.GetString(1247736004), 74);
		map.Add(StringTable.GetString(1247735978), 62);
		map.Add(StringTable.GetString(1247735963), 265);
		map.Add(StringTable.GetString(1247735949), 84);
		map.Add(StringTable.GetString(1247735922), 34);
		map.Add(StringTable.GetString(1247735905), 36);
		map.Add(StringTable.GetString(1247735880), 37);
		map.Add(StringTable.GetString(1247735856), 10);
		map.Add(StringTable.GetString(1247735840), 11);
		map.Add(StringTable.GetString(1247735824), 12);
		map.Add(StringTable.GetString(1247735808), 13);
		map.Add(StringTable.GetString(1247737840), 14);
		map.Add(StringTable.GetString(1247737824), 15);
		map.Add(StringTable.GetString(1247737808), 16);
		map.Add(StringTable.GetString(1247737792), 17);
		map.Add(StringTable.GetString(1247737776), 18);
		map.Add(StringTable.GetString(1247737760), 33);
		map.Add(StringTable.GetString(1247737738), 47);
		map.Add(StringTable.GetString(1247737732), 50);
		map.Add(StringTable.GetString(1247737717), 51);
		map.Add(StringTable.GetString(1247737702), 52);
		map.Add(StringTable.GetString(1247737687), 53);
		map.Add(StringTable.GetString(1247737664), 48);
		map.Add(StringTable.GetString(1247737652), 54);
		map.Add(StringTable.GetString(1247737631), 55);
		map.Add(StringTable.GetString(1247737602), 56);
		map.Add(StringTable.GetString(1247737589), 57);
		map.Add(StringTable.GetString(1247737560), 68);
		map.Add(StringTable.GetString(1247737538), 69);
		map.Add(StringTable.GetString(1247737515), 70);
		map.Add(StringTable.GetString(1247737500), 71);
		map.Add(StringTable.GetString(1247737477), 72);
		map.Add(StringTable.GetString(1247737454), 49);
		map.Add(StringTable.GetString(1247737426), 58);
		map.Add(StringTable.GetString(1247737413), 59);
		map.Add(StringTable.GetString(1247737384), 60);
		map.Add(StringTable.GetString(1247737363), 61);
		map.Add(StringTable.GetString(1247737350), 179);
		map.Add(StringTable.GetString(1247737327), 157);
		map.Add(StringTable.GetString(1247737308), 0);
		map.Add(StringTable.GetString(1247737292), 28);
		map.Add(StringTable.GetString(1247737270), 44);
		map.Add(StringTable.GetString(1247737249), 35);
		map.Add(StringTable.GetString(1247737244), 46);
		map.Add(StringTable.GetString(1247737216), 19);
		map.Add(StringTable.GetString(1247737202), 20);
		map.Add(StringTable.GetString(1247737196), 21);
		map.Add(StringTable.GetString(1247737182), 22);
		map.Add(StringTable.GetString(1247737160), 23);
		map.Add(StringTable.GetString(1247737146), 24);
		map.Add(StringTable.GetString(1247737140), 25);
		map.Add(StringTable.GetString(1247737126), 26);
		map.Add(StringTable.GetString(1247737104), 27);
		map.Add(StringTable.GetString(1247737090), 266);
		return map;
	}

	/// <summary>
	/// Same scheme as the paragraph map, but for character styles; 14 entries are added, consulted
	/// only when the style type is Character.
	/// </summary>
	private static StringIntDictionary CreateCharacterStyleMap()
	{
		StringIntDictionary map = new StringIntDictionary();
		map.Add(StringTable.GetString(1247737078), 264);
		map.Add(StringTable.GetString(1247737051), 39);
		map.Add(StringTable.GetString(1247737025), 42);
		map.Add(StringTable.GetString(1247737007), 86);
		map.Add(StringTable.GetString(1247736980), 38);
		map.Add(StringTable.GetString(1247736945), 85);
		map.Add(StringTable.GetString(1247736934), 261);
		map.Add(StringTable.GetString(1247736909), 263);
		map.Add(StringTable.GetString(1247736875), 40);
		map.Add(StringTable.GetString(1247736863), 41);
		map.Add(StringTable.GetString(1247736835), 371);
		map.Add(StringTable.GetString(1247734768), 156);
		map.Add(StringTable.GetString(1247734751), 260);
		map.Add(StringTable.GetString(1247734727), 262);
		return map;
	}
}
