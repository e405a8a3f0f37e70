/*
 * Checks names against fixed resource strings and moves characters to and from the U+F020–U+F0FF
 * band by an offset of 0xF000 (61440).
 */
using System.Text;

internal static class PrivateAreaTextMapper
{
	public static bool IsUnsupportedName(string name)
	{
		return 0 <= name.IndexOf(ResourceStrings.GetString(-1405718617)) || 0 <= name.IndexOf(ResourceStrings.GetString(-1405718616)) || 0 <= name.IndexOf(ResourceStrings.GetString(-1405718597)) || 0 <= name.IndexOf(ResourceStrings.GetString(-1405718581));
	}

	public static string MapLegacyName(string name)
	{
		// Two different input names map to the same result, and any name that does not match comes
		// back unchanged.
		if (name == ResourceStrings.GetString(-1405718566))
		{
			return ResourceStrings.GetString(-1405742568);
		}
		if (name == ResourceStrings.GetString(-1405718559))
		{
			return ResourceStrings.GetString(-1405742493);
		}
		if (name == ResourceStrings.GetString(-1405718541))
		{
			return ResourceStrings.GetString(-1405742493);
		}
		if (name == ResourceStrings.GetString(-1405718782))
		{
			return ResourceStrings.GetString(-1405738014);
		}
		if (name == ResourceStrings.GetString(-1405718754))
		{
			return ResourceStrings.GetString(-1405718752);
		}
		return name;
	}

	/// <summary>
	/// Only characters inside the shifted band are moved back: U+F041 becomes U+0041, while U+F010
	/// stays as it is.
	/// </summary>
	public static char RestoreChar(char c)
	{
		if (!IsShiftedChar(c))
		{
			return c;
		}
		return (char)(c - 61440);
	}

	public static string RestoreText(string text)
	{
		StringBuilder stringBuilder = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			stringBuilder.Append(RestoreChar(text[i]));
		}
		return stringBuilder.ToString();
	}

	public static bool IsShiftedChar(char c)
	{
		return c >= '\uf020' && c <= '\uf0ff';
	}

	/// <summary>
	/// Adds the offset with no range check, so only inputs from U+0020 to U+00FF land in the band
	/// that RestoreChar undoes.
	/// </summary>
	public static char ShiftChar(char c)
	{
		return (char)(c + 61440);
	}
}
