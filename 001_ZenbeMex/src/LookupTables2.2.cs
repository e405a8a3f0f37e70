/// <summary>
/// Four static tables map strings to integers; they are filled once in the static constructor from
/// string table entries. Typed lookups cast the stored integer to a paragraph style, break kind,
/// number style or field kind. Two small validation helpers, one for arguments and one for
/// attribute values, sit alongside.
/// </summary>
internal static class LookupTables2
{
	private static readonly BookmarkIds numberStyles;

	private static readonly BookmarkIds breakKinds;

	private static readonly BookmarkIds paragraphStyles;

	private static readonly BookmarkIds fieldKinds;

	static LookupTables2()
	{
		// Twenty-three names: two map to 0, none maps to 2, and 13 is added before 12, so the
		// values are not a plain sequence.
		paragraphStyles = new BookmarkIds();
		paragraphStyles.dglr(StringTable2.Lookup(-2076896503), 0);
		paragraphStyles.dglr(StringTable2.Lookup(-2076887218), 1);
		paragraphStyles.dglr(StringTable2.Lookup(-2076887226), 0);
		paragraphStyles.dglr(StringTable2.Lookup(-2076887850), 3);
		paragraphStyles.dglr(StringTable2.Lookup(-2076887242), 4);
		paragraphStyles.dglr(StringTable2.Lookup(-2076903815), 5);
		paragraphStyles.dglr(StringTable2.Lookup(-2076903817), 6);
		paragraphStyles.dglr(StringTable2.Lookup(-2076903827), 7);
		paragraphStyles.dglr(StringTable2.Lookup(-2076890253), 8);
		paragraphStyles.dglr(StringTable2.Lookup(-2076903836), 9);
		paragraphStyles.dglr(StringTable2.Lookup(-2076887898), 10);
		paragraphStyles.dglr(StringTable2.Lookup(-2076903789), 11);
		paragraphStyles.dglr(StringTable2.Lookup(-2076903798), 13);
		paragraphStyles.dglr(StringTable2.Lookup(-2076903807), 12);
		paragraphStyles.dglr(StringTable2.Lookup(-2076903752), 14);
		paragraphStyles.dglr(StringTable2.Lookup(-2076903753), 15);
		paragraphStyles.dglr(StringTable2.Lookup(-2076903762), 16);
		paragraphStyles.dglr(StringTable2.Lookup(-2076903771), 17);
		paragraphStyles.dglr(StringTable2.Lookup(-2076887882), 18);
		paragraphStyles.dglr(StringTable2.Lookup(-2076887210), 19);
		paragraphStyles.dglr(StringTable2.Lookup(-2076903716), 20);
		paragraphStyles.dglr(StringTable2.Lookup(-2076903733), 21);
		paragraphStyles.dglr(StringTable2.Lookup(-2076887250), 22);
		// Ten names for the values 0 to 9.
		numberStyles = new BookmarkIds();
		numberStyles.dglr(StringTable2.Lookup(-2076903742), 0);
		numberStyles.dglr(StringTable2.Lookup(-2076903694), 1);
		numberStyles.dglr(StringTable2.Lookup(-2076903711), 2);
		numberStyles.dglr(StringTable2.Lookup(-2076907242), 3);
		numberStyles.dglr(StringTable2.Lookup(-2076907262), 4);
		numberStyles.dglr(StringTable2.Lookup(-2076907213), 5);
		numberStyles.dglr(StringTable2.Lookup(-2076907225), 6);
		numberStyles.dglr(StringTable2.Lookup(-2076907172), 7);
		numberStyles.dglr(StringTable2.Lookup(-2076907199), 8);
		numberStyles.dglr(StringTable2.Lookup(-2076907150), 9);
		// Nine names for the values 0 to 8.
		breakKinds = new BookmarkIds();
		breakKinds.dglr(StringTable2.Lookup(-2076903653), 0);
		breakKinds.dglr(StringTable2.Lookup(-2076903662), 1);
		breakKinds.dglr(StringTable2.Lookup(-2076887514), 2);
		breakKinds.dglr(StringTable2.Lookup(-2076907167), 3);
		breakKinds.dglr(StringTable2.Lookup(-2076907112), 4);
		breakKinds.dglr(StringTable2.Lookup(-2076847122), 5);
		breakKinds.dglr(StringTable2.Lookup(-2076907113), 6);
		breakKinds.dglr(StringTable2.Lookup(-2076907123), 7);
		breakKinds.dglr(StringTable2.Lookup(-2076907077), 8);
		// Sixteen names for the values 0 to 15; the first name takes 1 and the second takes 0.
		fieldKinds = new BookmarkIds();
		fieldKinds.dglr(StringTable2.Lookup(-2076907087), 1);
		fieldKinds.dglr(StringTable2.Lookup(-2076907097), 0);
		fieldKinds.dglr(StringTable2.Lookup(-2076907055), 2);
		fieldKinds.dglr(StringTable2.Lookup(-2076900858), 3);
		fieldKinds.dglr(StringTable2.Lookup(-2076907069), 4);
		fieldKinds.dglr(StringTable2.Lookup(-2076907022), 5);
		fieldKinds.dglr(StringTable2.Lookup(-2076907039), 6);
		fieldKinds.dglr(StringTable2.Lookup(-2076907497), 7);
		fieldKinds.dglr(StringTable2.Lookup(-2076907520), 8);
		fieldKinds.dglr(StringTable2.Lookup(-2076907466), 9);
		fieldKinds.dglr(StringTable2.Lookup(-2076907476), 10);
		fieldKinds.dglr(StringTable2.Lookup(-2076907437), 11);
		fieldKinds.dglr(StringTable2.Lookup(-2076907454), 12);
		fieldKinds.dglr(StringTable2.Lookup(-2076907408), 13);
		fieldKinds.dglr(StringTable2.Lookup(-2076885174), 14);
		fieldKinds.dglr(StringTable2.Lookup(-2076907424), 15);
	}

	internal static void ThrowIfSame(string paramName, object value, object forbidden)
	{
		// Both parameters are object, so this compares references. Separately boxed value types
		// are never equal, even for the same number, so ThrowIfSame("x", 5, 5) does not throw.
		if (value == forbidden)
		{
			throw new System.ArgumentOutOfRangeException(paramName);
		}
	}

	public static ParagraphStyle GetParagraphStyle(string name)
	{
		return (ParagraphStyle)paragraphStyles[name];
	}

	public static AngleUnit GetBreakKind(string name)
	{
		return (AngleUnit)breakKinds[name];
	}

	internal static string GetFieldArgument(XmlReaderWrapper reader, string name)
	{
		string text = reader.GetAttribute(name, string.Empty);
		// The value must be '#' followed by at least one character. "#ab" returns "ab", while "#"
		// or an empty value throws InvalidOperationException.
		if (string.IsNullOrEmpty(text) || text.Length < 2 || text[0] != '#')
		{
			throw new System.InvalidOperationException();
		}
		return text.Substring(1);
	}

	public static NumberStyle2 GetNumberStyle(string name)
	{
		return (NumberStyle2)numberStyles[name];
	}

	public static FieldKind3 GetFieldKind(string name)
	{
		return (FieldKind3)fieldKinds[name];
	}
}
