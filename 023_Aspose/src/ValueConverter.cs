/*
 * Rebuilds colours: known colours become plain ARGB values, other named colours are recreated by
 * name, and empty stays empty.
 */
using System;

[MarkerAttribute2]
internal static class ValueConverter
{
	[MarkerAttribute2]
	public static Color2 Convert(Color2 d)
	{
		if (d.IsNamedColor())
		{
			return Color2.FromArgb(NamedColors.GetArgb(d.ToKnownColor()));
		}
		if (d.HasName())
		{
			return Color2.FromName(d.GetDisplayName());
		}
		if (d.IsEmpty())
		{
			return Color2.Empty();
		}
		return Color2.FromArgb(d.ToArgb());
	}

	/// <summary>
	/// Null input gives null; otherwise each element is converted in order.
	/// </summary>
	public static Color2[] ConvertAll(Color2[] d)
	{
		Color2[] h = null;
		if (d != null)
		{
			h = new Color2[d.Length];
			for (int br = 0; br < d.Length; br++)
			{
				h[br] = ValueConverter.Convert(d[br]);
			}
		}
		return h;
	}
}
