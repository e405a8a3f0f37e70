/// <summary>
/// Rebuilds colors in plain forms. Known colors become their table ARGB value, named colors are
/// re-created by name, empty stays empty, and all others are rebuilt from ARGB. NormalizeAll maps
/// an array element by element and returns null for null.
/// </summary>
[MarkerAttribute2]
internal static class ValueNormalizer
{
	[MarkerAttribute2]
	public static Color2 Normalize(Color2 color)
	{
		if (color.IsKnownColor())
		{
			return Color2.FromArgb(KnownColorTable.ToArgb(color.ToKnownColor()));
		}
		else if (color.IsNamedColor())
		{
			return Color2.FromName(color.GetName());
		}
		else if (color.IsEmpty())
		{
			return Color2.Empty();
		}

		return Color2.FromArgb(color.ToArgb());
	}

	public static Color2[] NormalizeAll(Color2[] colors)
	{
		Color2[] result = null;
		if (colors != null)
		{
			result = new Color2[colors.Length];
			for (int index = 0; index < colors.Length; index++)
			{
				result[index] = ValueNormalizer.Normalize(colors[index]);
			}
		}

		return result;
	}
}
