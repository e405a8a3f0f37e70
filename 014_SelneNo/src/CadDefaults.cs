/*
 * Shared defaults: three strings read once from StringTable when the type initializes, the first
 * two from the same entry, plus two integers.
 */
using System;


[Label]
internal sealed class CadDefaults
{
	private CadDefaults()
	{
	}

	public static readonly String DefaultName = StringTable.GetString(1523015396);

	public static readonly String DefaultAlternateName = StringTable.GetString(1523015396);

	public static readonly String DefaultSecondaryName = StringTable.GetString(1523015174);

	public static readonly int DefaultFirstValue = 26;

	public static readonly int DefaultSecondValue = 10;
}
