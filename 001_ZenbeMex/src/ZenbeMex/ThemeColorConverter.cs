/*
 * Converts between ThemeColor values and their names in StringTable2. Nine colors, Dark2 through
 * Background2, have two names: ParseThemeColor accepts either, FormatThemeColor writes the first
 * and FormatThemeColorKey writes the second. The accents have a single name that both writers
 * share, and Dark1 is written under different ids by the two writers.
 */
using System;
using System.Linq;
using ZenbeMex.Themes;

namespace ZenbeMex
{
	internal static class ThemeColorConverter
	{
		/// <summary>
		/// Returns None for input that StringHelper.IsValid rejects; otherwise the comparisons run
		/// in order and the first match wins.
		/// </summary>
		internal static ThemeColor ParseThemeColor(string value)
		{
			if (!StringHelper.IsValid(value))
			{
				return ThemeColor.None;
			}
			if (value != null)
			{
				if (value == StringTable2.Lookup(-2076799568))
				{
					return ThemeColor.Accent1;
				}
				if (value == StringTable2.Lookup(-2076799582))
				{
					return ThemeColor.Accent2;
				}
				if (value == StringTable2.Lookup(-2076799524))
				{
					return ThemeColor.Accent3;
				}
				if (value == StringTable2.Lookup(-2076799538))
				{
					return ThemeColor.Accent4;
				}
				if (value == StringTable2.Lookup(-2076799496))
				{
					return ThemeColor.Accent5;
				}
				if (value == StringTable2.Lookup(-2076799510))
				{
					return ThemeColor.Accent6;
				}
				if (value == StringTable2.Lookup(-2076799992))
				{
					return ThemeColor.Dark1;
				}
				// From Dark2 on, each color accepts either of two names.
				if (value == StringTable2.Lookup(-2076799994) || value == StringTable2.Lookup(-2076794293))
				{
					return ThemeColor.Dark2;
				}
				if (value == StringTable2.Lookup(-2076799940) || value == StringTable2.Lookup(-2076793952))
				{
					return ThemeColor.FollowedHyperlink;
				}
				if (value == StringTable2.Lookup(-2076793872) || value == StringTable2.Lookup(-2076799955))
				{
					return ThemeColor.Hyperlink;
				}
				if (value == StringTable2.Lookup(-2076799911) || value == StringTable2.Lookup(-2076793888))
				{
					return ThemeColor.Light1;
				}
				if (value == StringTable2.Lookup(-2076799913) || value == StringTable2.Lookup(-2076794349))
				{
					return ThemeColor.Light2;
				}
				if (value == StringTable2.Lookup(-2076799879) || value == StringTable2.Lookup(-2076793912))
				{
					return ThemeColor.Text1;
				}
				if (value == StringTable2.Lookup(-2076799881) || value == StringTable2.Lookup(-2076793916))
				{
					return ThemeColor.Text2;
				}
				if (value == StringTable2.Lookup(-2076799516) || value == StringTable2.Lookup(-2076794354))
				{
					return ThemeColor.Background1;
				}
				if (value == StringTable2.Lookup(-2076799982) || value == StringTable2.Lookup(-2076794308))
				{
					return ThemeColor.Background2;
				}
			}
			// Any valid string that matches no name falls back to Dark1, as does a null that
			// passes IsValid.
			return ThemeColor.Dark1;
		}

		/// <summary>
		/// Returns the first name of each color, the one ParseThemeColor compares first; None gives
		/// an empty string.
		/// </summary>
		internal static string FormatThemeColor(ThemeColor themeColor)
		{
			switch (themeColor)
			{
			case ThemeColor.Accent1:
				return StringTable2.Lookup(-2076799568);
			case ThemeColor.Accent2:
				return StringTable2.Lookup(-2076799582);
			case ThemeColor.Accent3:
				return StringTable2.Lookup(-2076799524);
			case ThemeColor.Accent4:
				return StringTable2.Lookup(-2076799538);
			case ThemeColor.Accent5:
				return StringTable2.Lookup(-2076799496);
			case ThemeColor.Accent6:
				return StringTable2.Lookup(-2076799510);
			case ThemeColor.Dark1:
				return StringTable2.Lookup(-2076799992);
			case ThemeColor.Dark2:
				return StringTable2.Lookup(-2076799994);
			case ThemeColor.FollowedHyperlink:
				return StringTable2.Lookup(-2076799940);
			case ThemeColor.Hyperlink:
				return StringTable2.Lookup(-2076799955);
			case ThemeColor.Light1:
				return StringTable2.Lookup(-2076799911);
			case ThemeColor.Light2:
				return StringTable2.Lookup(-2076799913);
			case ThemeColor.Text1:
				return StringTable2.Lookup(-2076799879);
			case ThemeColor.Text2:
				return StringTable2.Lookup(-2076799881);
			case ThemeColor.Background1:
				return StringTable2.Lookup(-2076799516);
			case ThemeColor.Background2:
				return StringTable2.Lookup(-2076799982);
			case ThemeColor.None:
				return string.Empty;
			}
			// Any value outside the listed cases throws.
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076794334));
		}

		/// <summary>
		/// Returns the second name for colors that have two, and the shared name for the accents;
		/// None has no case here and so throws.
		/// </summary>
		internal static string FormatThemeColorKey(ThemeColor themeColor)
		{
			switch (themeColor)
			{
			case ThemeColor.Accent1:
				return StringTable2.Lookup(-2076799568);
			case ThemeColor.Accent2:
				return StringTable2.Lookup(-2076799582);
			case ThemeColor.Accent3:
				return StringTable2.Lookup(-2076799524);
			case ThemeColor.Accent4:
				return StringTable2.Lookup(-2076799538);
			case ThemeColor.Accent5:
				return StringTable2.Lookup(-2076799496);
			case ThemeColor.Accent6:
				return StringTable2.Lookup(-2076799510);
			case ThemeColor.Background1:
				return StringTable2.Lookup(-2076794354);
			case ThemeColor.Background2:
				return StringTable2.Lookup(-2076794308);
			// ParseThemeColor does not check Dark1's key id, so parsing that key gives Dark1
			// through the fallback, unless its text equals one of the checked names.
			case ThemeColor.Dark1:
				return StringTable2.Lookup(-2076794273);
			case ThemeColor.Dark2:
				return StringTable2.Lookup(-2076794293);
			case ThemeColor.FollowedHyperlink:
				return StringTable2.Lookup(-2076793952);
			case ThemeColor.Hyperlink:
				return StringTable2.Lookup(-2076793872);
			case ThemeColor.Light1:
				return StringTable2.Lookup(-2076793888);
			case ThemeColor.Light2:
				return StringTable2.Lookup(-2076794349);
			case ThemeColor.Text1:
				return StringTable2.Lookup(-2076793912);
			case ThemeColor.Text2:
				return StringTable2.Lookup(-2076793916);
			}
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076794297));
		}
	}
}
