/*
 * Maps a language id, or the one a font provider yields, to a CultureInfo, falling back to the
 * invariant culture when the id is 0.
 */
using System.Globalization;

internal sealed class CultureHelper2
{
	public static CultureInfo GetCulture(short languageId)
	{
		languageId = CultureHelper.qit(languageId);
		if (languageId != 0)
		{
			return new CultureInfo(languageId & 0xFFFF, false);
		}
		return CultureInfo.InvariantCulture;
	}

	internal static CultureInfo GetCulture(IFontProvider provider)
	{
		short num = CultureHelper.qit(provider);
		if (num != 0)
		{
			return CultureRegistry.Default2.agde(num);
		}
		return CultureInfo.InvariantCulture;
	}
}
