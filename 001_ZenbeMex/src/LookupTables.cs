/*
 * Holds one lookup entry and a key array as static readonly fields, settable only during type
 * initialization.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fonts;
using ZenbeMex.Replacing;
using ZenbeMex.Tables;

internal static partial class LookupTables
{
	private static readonly LookupEntry entry;

	private static readonly string[] keys;

}
