/*
 * Maps flag names to integer codes through two NameCodeTable instances filled once in the static
 * constructor, one of plain codes and one of aliases. GetCode looks names up in the plain table,
 * while GetAliasCode and GetName use the alias table in both directions, GetName taking a
 * FontSlot2 cast to int.
 */
using ZenbeMex.Shaping;


internal static class FlagNameTable
{
	private static readonly NameCodeTable codes;

	private static readonly NameCodeTable aliases;

	static FlagNameTable()
	{
		codes = new NameCodeTable();
		aliases = new NameCodeTable();
		// Alias codes fall into two groups of four, 65537 to 65540 and 131073 to 131076.
		aliases.Add("fsdiagonal", 65540);
		aliases.Add("fsVerticalInDiagonalDown", 65537);
		aliases.Add("fsHorizontalInDiagonalDown", 65539);
		aliases.Add("fsdiagonalcrossed", 65538);
		aliases.Add("fsleftline", 131076);
		aliases.Add("fsVerticalInLeft", 131073);
		aliases.Add("fsHorizontalInLeft", 131075);
		aliases.Add("fsLeftHorizontalLine", 131074);
		codes.Add("cstate", 0);
		codes.Add("ffdatetime", 1);
		codes.Add("ffnum", 2);
		codes.Add("ffdate", 3);
		codes.Add("cdate", 4);
		codes.Add("cpcdate", 5);
		codes.Add("cdatetime", 6);
		codes.Add("cpcdatetime", 7);
		codes.Add("ffonCheck", 8);
		codes.Add("fsfsstop", 9);
		codes.Add("fsphantomgraphics", 10);
		codes.Add("fsnocrossedoutput", 11);
		codes.Add("fscenterinactivepage", 14);
		codes.Add("fsWordZeroTableBlack", 12);
		codes.Add("fswzhideifnegative", 15);
		codes.Add("fsnoemptyfieldresult", 13);
	}

	internal static int GetCode(string name)
	{
		return codes.GetCode(name);
	}

	internal static string GetName(FontSlot2 slot)
	{
		return aliases.GetName((int)slot);
	}

	internal static int GetAliasCode(string val)
	{
		return aliases.GetCode(val);
	}
}
