/*
 * Maps between names and integer ids for footnote and endnote positions, numbering rules, two
 * number style tables, justification modes and editor types. A static constructor fills one
 * SymbolTable per category from StringTable entries. Each category has a FromName method that
 * looks a name up and a ToName method that looks an id up. Six of the eight ToName methods take a
 * boxed enum value and return null for a null argument.
 */
using ZenbeMex;
using ZenbeMex.Notes;
using ZenbeMex.Settings;

internal sealed class EnumMappings
{
	/// <summary>
	/// Footnote and endnote positions both use ids 0 to 3, registered in the order 0, 3, 2, 1.
	/// </summary>
	private static readonly SymbolTable footnotePositions;

	private static readonly SymbolTable endnotePositions;

	/// <summary>
	/// Footnote numbering rules use ids 0 to 2, while endnote numbering rules register only 0 and
	/// 1.
	/// </summary>
	private static readonly SymbolTable footnoteNumberingRules;

	private static readonly SymbolTable endnoteNumberingRules;

	/// <summary>
	/// Both number style tables register the same 21 ids, which are not contiguous. Ids 5 to 8, 12,
	/// 13, 15 and 19 to 23 are absent, so those ids have no name in either table. Each table takes
	/// its names from its own StringTable entries.
	/// </summary>
	private static readonly SymbolTable numberStyles;

	private static readonly SymbolTable numberStylesAlt;

	private static readonly SymbolTable justificationModes;

	/// <summary>
	/// Editor type ids run from 1 to 7. Id 6 is registered first, and its name also serves as the
	/// fallback in EditorTypeToName.
	/// </summary>
	private static readonly SymbolTable editorTypes;

	/// <summary>
	/// The static constructor runs once before the class is first used, so every table is complete
	/// before any lookup. Each Add pairs a StringTable name with an id.
	/// </summary>
	static EnumMappings()
	{
		footnotePositions = new SymbolTable();
		endnotePositions = new SymbolTable();
		footnoteNumberingRules = new SymbolTable();
		endnoteNumberingRules = new SymbolTable();
		numberStyles = new SymbolTable();
		numberStylesAlt = new SymbolTable();
		justificationModes = new SymbolTable();
		editorTypes = new SymbolTable();
		footnotePositions.Add(StringTable.GetString(1247406964), 0);
		footnotePositions.Add(StringTable.GetString(1247406948), 3);
		footnotePositions.Add(StringTable.GetString(1247406934), 2);
		footnotePositions.Add(StringTable.GetString(1247406913), 1);
		endnotePositions.Add(StringTable.GetString(1247406908), 0);
		endnotePositions.Add(StringTable.GetString(1247406883), 3);
		endnotePositions.Add(StringTable.GetString(1247406876), 2);
		endnotePositions.Add(StringTable.GetString(1247406862), 1);
		footnoteNumberingRules.Add(StringTable.GetString(1247406840), 2);
		footnoteNumberingRules.Add(StringTable.GetString(1247406824), 1);
		footnoteNumberingRules.Add(StringTable.GetString(1247406814), 0);
		endnoteNumberingRules.Add(StringTable.GetString(1247406796), 1);
		endnoteNumberingRules.Add(StringTable.GetString(1247406769), 0);
		numberStyles.Add(StringTable.GetString(1247406758), 0);
		numberStyles.Add(StringTable.GetString(1247406736), 1);
		numberStyles.Add(StringTable.GetString(1247406721), 2);
		numberStyles.Add(StringTable.GetString(1247406706), 3);
		numberStyles.Add(StringTable.GetString(1247406691), 4);
		numberStyles.Add(StringTable.GetString(1247406684), 9);
		numberStyles.Add(StringTable.GetString(1247406669), 25);
		numberStyles.Add(StringTable.GetString(1247406642), 18);
		numberStyles.Add(StringTable.GetString(1247406626), 10);
		numberStyles.Add(StringTable.GetString(1247406609), 11);
		numberStyles.Add(StringTable.GetString(1247406599), 16);
		numberStyles.Add(StringTable.GetString(1247406581), 17);
		numberStyles.Add(StringTable.GetString(1247406555), 14);
		numberStyles.Add(StringTable.GetString(1247406539), 24);
		numberStyles.Add(StringTable.GetString(1247406521), 26);
		numberStyles.Add(StringTable.GetString(1247406504), 27);
		numberStyles.Add(StringTable.GetString(1247406494), 28);
		numberStyles.Add(StringTable.GetString(1247406476), 29);
		numberStyles.Add(StringTable.GetString(1247406450), 30);
		numberStyles.Add(StringTable.GetString(1247406432), 31);
		numberStyles.Add(StringTable.GetString(1247406421), 32);
		numberStylesAlt.Add(StringTable.GetString(1247406394), 0);
		numberStylesAlt.Add(StringTable.GetString(1247406379), 1);
		numberStylesAlt.Add(StringTable.GetString(1247406363), 2);
		numberStylesAlt.Add(StringTable.GetString(1247406347), 3);
		numberStylesAlt.Add(StringTable.GetString(1247406331), 4);
		numberStylesAlt.Add(StringTable.GetString(1247406315), 9);
		numberStylesAlt.Add(StringTable.GetString(1247406299), 25);
		numberStylesAlt.Add(StringTable.GetString(1247406287), 18);
		numberStylesAlt.Add(StringTable.GetString(1247406270), 10);
		numberStylesAlt.Add(StringTable.GetString(1247406252), 11);
		numberStylesAlt.Add(StringTable.GetString(1247406225), 16);
		numberStylesAlt.Add(StringTable.GetString(1247406214), 17);
		numberStylesAlt.Add(StringTable.GetString(1247406187), 14);
		numberStylesAlt.Add(StringTable.GetString(1247406170), 24);
		numberStylesAlt.Add(StringTable.GetString(1247406159), 26);
		numberStylesAlt.Add(StringTable.GetString(1247406141), 27);
		numberStylesAlt.Add(StringTable.GetString(1247406114), 28);
		numberStylesAlt.Add(StringTable.GetString(1247406103), 29);
		numberStylesAlt.Add(StringTable.GetString(1247406084), 30);
		numberStylesAlt.Add(StringTable.GetString(1247408105), 31);
		numberStylesAlt.Add(StringTable.GetString(1247408093), 32);
		justificationModes.Add(StringTable.GetString(1247408065), 0);
		justificationModes.Add(StringTable.GetString(1247408050), 1);
		editorTypes.Add(StringTable.GetString(1247408033), 6);
		editorTypes.Add(StringTable.GetString(1247408030), 1);
		editorTypes.Add(StringTable.GetString(1247408011), 2);
		editorTypes.Add(StringTable.GetString(1247408000), 3);
		editorTypes.Add(StringTable.GetString(1247407997), 4);
		editorTypes.Add(StringTable.GetString(1247407978), 5);
		editorTypes.Add(StringTable.GetString(1247407975), 7);
	}

	/// <summary>
	/// Every FromName method is this same direct FindId lookup against its own table.
	/// </summary>
	internal static int FootnotePositionFromName(string name)
	{
		return footnotePositions.FindId(name);
	}

	/// <summary>
	/// The boxed value is unboxed as FootnotePosition and then converted to int. A FootnotePosition
	/// of 3 therefore looks up the name registered with id 3.
	/// </summary>
	internal static string FootnotePositionToName(object value)
	{
		if (value != null)
		{
			return footnotePositions.FindName((int)(FootnotePosition)value);
		}
		return null;
	}

	internal static int EndnotePositionFromName(string name)
	{
		return endnotePositions.FindId(name);
	}

	internal static string EndnotePositionToName(object value)
	{
		if (value != null)
		{
			return endnotePositions.FindName((int)(EndnotePosition)value);
		}
		return null;
	}

	internal static int FootnoteNumberingFromName(string name)
	{
		return footnoteNumberingRules.FindId(name);
	}

	internal static string FootnoteNumberingToName(object value)
	{
		if (value != null)
		{
			return footnoteNumberingRules.FindName((int)(FootnoteNumberingRule)value);
		}
		return null;
	}

	internal static int EndnoteNumberingFromName(string name)
	{
		return endnoteNumberingRules.FindId(name);
	}

	internal static string EndnoteNumberingToName(object value)
	{
		if (value != null)
		{
			return endnoteNumberingRules.FindName((int)(FootnoteNumberingRule)value);
		}
		return null;
	}

	internal static int NumberStyleFromName(string name)
	{
		return numberStyles.FindId(name);
	}

	/// <summary>
	/// Uses the primary number style table. NumberStyleAltToName converts the same NumberStyle ids
	/// against the alternate table.
	/// </summary>
	internal static string NumberStyleToName(object value)
	{
		if (value != null)
		{
			return numberStyles.FindName((int)(NumberStyle)value);
		}
		return null;
	}

	internal static int NumberStyleAltFromName(string name)
	{
		return numberStylesAlt.FindId(name);
	}

	internal static string NumberStyleAltToName(object value)
	{
		if (value != null)
		{
			return numberStylesAlt.FindName((int)(NumberStyle)value);
		}
		return null;
	}

	internal static int JustificationFromName(string name)
	{
		return justificationModes.FindId(name);
	}

	/// <summary>
	/// Takes the enum directly, so unlike the object-based ToName methods there is no null case
	/// here.
	/// </summary>
	internal static string JustificationToName(JustificationMode mode)
	{
		return justificationModes.FindName((int)mode);
	}

	internal static int EditorTypeFromName(string name)
	{
		return editorTypes.FindId(name);
	}

	/// <summary>
	/// Ids not in the table fall back to the name registered for id 6. For example, EditorType
	/// value 0 is never added, so it yields that name.
	/// </summary>
	internal static string EditorTypeToName(EditorType editorType)
	{
		return editorTypes.GetNameOrDefault((int)editorType, StringTable.GetString(1247408033));
	}
}
