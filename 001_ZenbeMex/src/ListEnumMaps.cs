/// <summary>
/// Contains lists numbering property conversion arrays used by the library.
/// </summary>
internal sealed class ListEnumMaps
{
	/// <summary>
	/// Runs once, before first use, and fills the three shared tables; each one maps three texts
	/// from StringTable2 to the codes 0, 1 and 2 in that order.
	/// </summary>
	static ListEnumMaps()
	{
		ListEnumMaps.alignmentNames = new NameCodeTable();
		ListEnumMaps.trailingCharacterNames = new NameCodeTable();
		ListEnumMaps.numberKindNames = new NameCodeTable();
		ListEnumMaps.numberKindNames.Add(StringTable2.Lookup(-2076660561), 0);
		ListEnumMaps.numberKindNames.Add(StringTable2.Lookup(-2076660515), 1);
		ListEnumMaps.numberKindNames.Add(StringTable2.Lookup(-2076660532), 2);
		ListEnumMaps.trailingCharacterNames.Add(StringTable2.Lookup(-2076980878), 0);
		ListEnumMaps.trailingCharacterNames.Add(StringTable2.Lookup(-2076660491), 1);
		ListEnumMaps.trailingCharacterNames.Add(StringTable2.Lookup(-2076660511), 2);
		ListEnumMaps.alignmentNames.Add(StringTable2.Lookup(-2076939395), 0);
		ListEnumMaps.alignmentNames.Add(StringTable2.Lookup(-2076873741), 1);
		ListEnumMaps.alignmentNames.Add(StringTable2.Lookup(-2076799633), 2);
	}

	public ListEnumMaps()
	{
	}

	/// <summary>
	/// Each Parse method casts the code that GetCodeOr returns for the name, passing 0 as the
	/// fallback. Each Format method passes the enum's int code to GetNameOr with string.Empty as
	/// the fallback.
	/// </summary>
	internal static ZenbeMex.Lists.ListLevelAlignment ParseLevelAlignment(string d)
	{
		return (ZenbeMex.Lists.ListLevelAlignment)ListEnumMaps.alignmentNames.GetCodeOr(d, 0);
	}

	internal static string FormatLevelAlignment(ZenbeMex.Lists.ListLevelAlignment d)
	{
		return ListEnumMaps.alignmentNames.GetNameOr((int)d, string.Empty);
	}

	internal static ZenbeMex.Lists.ListTrailingCharacter ParseTrailingCharacter(string d)
	{
		return (ZenbeMex.Lists.ListTrailingCharacter)ListEnumMaps.trailingCharacterNames.GetCodeOr(d, 0);
	}

	internal static string FormatTrailingCharacter(ZenbeMex.Lists.ListTrailingCharacter d)
	{
		return ListEnumMaps.trailingCharacterNames.GetNameOr((int)d, string.Empty);
	}

	/// <summary>
	/// Unlike the other two parsers, this one passes 2 rather than 0 as the fallback code for a
	/// name not in the table.
	/// </summary>
	internal static ListTemplateKind ParseNumberKind(string d)
	{
		return (ListTemplateKind)ListEnumMaps.numberKindNames.GetCodeOr(d, 2);
	}

	internal static string FormatNumberKind(ListTemplateKind d)
	{
		return ListEnumMaps.numberKindNames.GetNameOr((int)d, string.Empty);
	}

	/// <summary>
	/// Built in the static constructor and only read afterwards, so every caller shares the same
	/// three tables.
	/// </summary>
	private static readonly NameCodeTable alignmentNames;

	private static readonly NameCodeTable trailingCharacterNames;

	private static readonly NameCodeTable numberKindNames;
}
