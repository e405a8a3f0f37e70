/*
 * Maps style identifiers to numeric built-in style ids and assigns those ids to Style objects. The
 * static constructor fills builtinIdMap once, keyed by the integer value of a StyleIdentifier.
 * ToBuiltinId reads from that map, and TrySetStyleIdentifier and ApplyBaseStyle write the results
 * onto styles.
 */
using ZenbeMex;

internal static class StyleHelper
{
	#region static

	static StyleHelper()
	{
		// Keys 0-9 map to themselves, and keys 65, 105 and 107 map to 10, 11 and 12.
		builtinIdMap = new ChangeList();
		builtinIdMap.Add(0, 0);
		builtinIdMap.Add(1, 1);
		builtinIdMap.Add(2, 2);
		builtinIdMap.Add(3, 3);
		builtinIdMap.Add(4, 4);
		builtinIdMap.Add(5, 5);
		builtinIdMap.Add(6, 6);
		builtinIdMap.Add(7, 7);
		builtinIdMap.Add(8, 8);
		builtinIdMap.Add(9, 9);
		builtinIdMap.Add(65, 10);
		builtinIdMap.Add(105, 11);
		builtinIdMap.Add(107, 12);
	}

	internal static StyleIdentifier GetStyleIdentifierByName(string name)
	{
		return WordEnumMappings.ParseStyleIdentifier(WordEnumMappings.ResolveStyleAlias(name));
	}

	/// <summary>
	/// The style is first marked User. It then takes the base style's built-in id, or, with no
	/// base, gets a free id from its collection when its current id is one of the mapped values.
	/// </summary>
	internal static void ApplyBaseStyle(Style style, Style baseStyle)
	{
		style.SetIdentifier(StyleIdentifier.User, true);

		if (baseStyle != null)
			style.SetIdentifier(baseStyle.GetBuiltinId(), true);
		else
		{
			if (IsMappedBuiltinId(style.GetBuiltinId()))
				style.SetIdentifier(style.Styles.GetFreeBuiltinId(), true);
		}
	}

	/// <summary>
	/// Returns false only when the identifier is unmapped and there is no fallback; in that case
	/// the built-in id is left as it was.
	/// </summary>
	internal static bool TrySetStyleIdentifier(Style style, StyleIdentifier identifier, Style fallbackStyle, bool apply)
	{
		bool styleSupported = false;
		style.SetIdentifier(identifier, apply);

		int nativeValue = ToBuiltinId(identifier);

		if (nativeValue != UnmappedBuiltinId)
		{
			style.SetIdentifier(nativeValue, apply);
			styleSupported = true;
		}
		else if (fallbackStyle != null)
		{
			style.SetIdentifier(fallbackStyle.GetBuiltinId(), apply);
			styleSupported = true;
		}

		return styleSupported;
	}

	/// <summary>
	/// For example, identifier value 65 gives 10, and an identifier absent from the map gives
	/// 12287.
	/// </summary>
	internal static int ToBuiltinId(StyleIdentifier identifier)
	{
		int nativeValue = builtinIdMap[(int)identifier];

		if (ChangeList.IsNullValue(nativeValue))
			nativeValue = UnmappedBuiltinId;

		return nativeValue;
	}

	/// <summary>
	/// Checks the map's values, not its keys, so 10 counts as mapped even though no key is 10.
	/// </summary>
	internal static bool IsMappedBuiltinId(int builtinId)
	{
		return builtinIdMap.ContainsValue(builtinId);
	}

	internal static bool IsHeadingLevel(int level)
	{
		return level >= 1 && level <= 9;
	}

	internal static bool IsDefaultStyle(Style style)
	{
		return style.StyleIdentifier == StyleIdentifier.DefaultParagraphFont ||
			   style.StyleIdentifier == StyleIdentifier.TableNormal;
	}

	#endregion

	#region fields

	/// <summary>
	/// Returned by ToBuiltinId for identifiers with no entry in the map.
	/// </summary>
	private const int UnmappedBuiltinId = 12287;

	private static readonly ChangeList builtinIdMap;

	#endregion
}
