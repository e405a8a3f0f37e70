/*
 * Provides one shared Font, created once, with a name from StringTable, size 1 and regular style.
 */
using SelneNo;

internal static class FontDefaults
{
	public static readonly Font DefaultFont = new Font(StringTable.GetString(1522912651), 1f, FontStyle.Regular);
}
