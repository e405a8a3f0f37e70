/*
 * Converts colours between Color2 values, text and packed integers. ParseColor tries hex notation,
 * then one alias name, then a table of system colour names built on first use in the static
 * systemColorsByName, then ColorConverterHelper, stopping at the first non-empty result.
 * ColorToName goes the other way using the same resource ids the table is keyed by.
 * ColorFromSystemIndex and GetSystemColorArgb map system colours to and from integers whose top
 * byte is 0x80 plus an index. Other colours use red, green and blue packed from the low byte up,
 * as ColorToArgbKey does.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

internal sealed class SystemColorConverter
{
	/// <summary>
	/// Null until a ParseColor call first reaches the name lookup; then it holds 27
	/// name-to-system-colour entries.
	/// </summary>
	private static Dictionary<string, Color2> systemColorsByName;

	/// <summary>
	/// Returns Color2.Empty for null or empty text; each later stage runs only while the colour is
	/// still empty, so an earlier match wins.
	/// </summary>
	public static Color2 ParseColor(string text)
	{
		Color2 color = Color2.Empty;
		if (text == null || text.Length == 0)
		{
			return color;
		}
		// Only '#' followed by exactly six or three characters takes the hex path, and
		// Convert.ToInt32 throws FormatException on a non-hex digit; other '#' strings, such as
		// "#12345", go on to the later stages.
		if (text[0] == '#' && (text.Length == 7 || text.Length == 4))
		{
			if (text.Length == 7)
			{
				// Digit pairs give red, green and blue: "#1a2b3c" yields 26, 43, 60.
				color = Color2.FromArgb(Convert.ToInt32(text.Substring(1, 2), 16), Convert.ToInt32(text.Substring(3, 2), 16), Convert.ToInt32(text.Substring(5, 2), 16));
			}
			else
			{
				// Each short-form digit is doubled: "#abc" becomes "aa", "bb", "cc", that is 170,
				// 187, 204.
				string red = new string(text[1], 1);
				string green = new string(text[2], 1);
				string blue = new string(text[3], 1);
				color = Color2.FromArgb(Convert.ToInt32(red + red, 16), Convert.ToInt32(green + green, 16), Convert.ToInt32(blue + blue, 16));
			}
		}
		// Case-insensitive match against one resource name; ColorToName writes this same name for
		// the alias colour, so the two round-trip.
		if (color.IsEmpty() && string.Equals(text, ResourceStrings2.GetString(-923575228), StringComparison.OrdinalIgnoreCase))
		{
			color = Color2.GetAliasColor();
		}
		if (color.IsEmpty())
		{
			// Built on the first lookup that needs it and kept in the static field afterwards.
			if (systemColorsByName == null)
			{
				InitializeSystemColors();
			}
			Color2 value = Color2.Empty;
			// The dictionary uses the default case-sensitive comparer, so the text is lowered with
			// the invariant culture first; only keys stored in lower case can match.
			if (systemColorsByName.TryGetValue(text.ToLower(CultureInfo.InvariantCulture), out value))
			{
				color = value;
			}
		}
		if (color.IsEmpty())
		{
			// Last stage: whatever ColorConverterHelper returns is cast to Color2, so a result of
			// another type makes the cast throw.
			color = (Color2)ColorConverterHelper.ConvertFromString(null, text);
		}
		return color;
	}

	/// <summary>
	/// Returns string.Empty for an empty colour. A system colour becomes its resource name, or
	/// string.Empty if unlisted. A named colour becomes its name. Any other colour becomes a prefix
	/// plus red, green and blue, each formatted with one resource format string.
	/// </summary>
	public static string ColorToName(Color2 color)
	{
		string result = string.Empty;
		if (color.IsEmpty())
		{
			return result;
		}
		// Several system colours share one name, such as Highlight and HotTrack, or ActiveCaption
		// and GradientActiveCaption. Every id returned here is also a key in
		// InitializeSystemColors, so ParseColor maps the name back to the colour that table stores
		// for it.
		if (KnownColorHelper.IsSystemColor(color))
		{
			switch (KnownColorHelper.ToKnownColor(color))
			{
			case KnownSystemColor.ActiveBorder:
				return ResourceStrings2.GetString(-923510102);
			case KnownSystemColor.ActiveCaptionText:
				return ResourceStrings2.GetString(-923510219);
			case KnownSystemColor.AppWorkspace:
				return ResourceStrings2.GetString(-923510125);
			case KnownSystemColor.Control:
				return ResourceStrings2.GetString(-923510176);
			case KnownSystemColor.ControlDark:
				return ResourceStrings2.GetString(-923510199);
			case KnownSystemColor.ControlDarkDark:
				return ResourceStrings2.GetString(-923509912);
			case KnownSystemColor.ControlLight:
				return ResourceStrings2.GetString(-923510176);
			case KnownSystemColor.ControlLightLight:
				return ResourceStrings2.GetString(-923510145);
			case KnownSystemColor.ControlText:
				return ResourceStrings2.GetString(-923510234);
			case KnownSystemColor.Desktop:
				return ResourceStrings2.GetString(-923514787);
			case KnownSystemColor.GrayText:
				return ResourceStrings2.GetString(-923510269);
			case KnownSystemColor.Highlight:
			case KnownSystemColor.HotTrack:
				return ResourceStrings2.GetString(-923510252);
			case KnownSystemColor.HighlightText:
				return ResourceStrings2.GetString(-923509788);
			case KnownSystemColor.InactiveBorder:
				return ResourceStrings2.GetString(-923509776);
			case KnownSystemColor.InactiveCaption:
				return ResourceStrings2.GetString(-923509813);
			case KnownSystemColor.InactiveCaptionText:
				return ResourceStrings2.GetString(-923509851);
			case KnownSystemColor.Info:
				return ResourceStrings2.GetString(-923509829);
			case KnownSystemColor.InfoText:
				return ResourceStrings2.GetString(-923509866);
			case KnownSystemColor.Menu:
				return ResourceStrings2.GetString(-923520309);
			case KnownSystemColor.MenuText:
				return ResourceStrings2.GetString(-923509913);
			case KnownSystemColor.ScrollBar:
				return ResourceStrings2.GetString(-923520938);
			case KnownSystemColor.Window:
				return ResourceStrings2.GetString(-923519747);
			case KnownSystemColor.WindowFrame:
				return ResourceStrings2.GetString(-923509985);
			case KnownSystemColor.WindowText:
				return ResourceStrings2.GetString(-923509523);
			case KnownSystemColor.ActiveCaption:
			case KnownSystemColor.GradientActiveCaption:
				return ResourceStrings2.GetString(-923510137);
			case KnownSystemColor.GradientInactiveCaption:
				return ResourceStrings2.GetString(-923509813);
			case KnownSystemColor.MenuBar:
				return ResourceStrings2.GetString(-923520309);
			case KnownSystemColor.MenuHighlight:
				return ResourceStrings2.GetString(-923509788);
			default:
				return result;
			}
		}
		if (color.IsNamedColor())
		{
			// The alias colour is tested before GetName so it is written under the name ParseColor
			// accepts for it.
			if (color == Color2.GetAliasColor())
			{
				result = ResourceStrings2.GetString(-923575228);
			}
			else
			{
				result = color.GetName();
			}
		}
		else
		{
			// Channels are written red, green, blue in that order, each with the same resource
			// format string.
			result = ResourceStrings2.GetString(-923331296) + color.GetR().ToString(ResourceStrings2.GetString(-923323155), null) + color.GetG().ToString(ResourceStrings2.GetString(-923323155), null) + color.GetB().ToString(ResourceStrings2.GetString(-923323155), null);
		}
		return result;
	}

	/// <summary>
	/// Passes the value unchanged to ColorFromSystemIndex.
	/// </summary>
	public static Color2 ColorFromKnownValue(int value)
	{
		int systemValue = value;
		return ColorFromSystemIndex(systemValue);
	}

	/// <summary>
	/// A value whose top byte is 0x80 and whose low bits are 30 or less is a system colour index.
	/// Unlisted indices fall through to the RGB decode.
	/// </summary>
	public static Color2 ColorFromSystemIndex(int value)
	{
		// The masked value is cast to int so a top byte of exactly 0x80 compares equal to
		// int.MinValue.
		if ((int)(value & 0xFF000000u) == int.MinValue && (value & 0xFFFFFF) <= 30)
		{
			// Subtracting int.MinValue strips the 0x80 top byte and leaves the index: 0x8000000F
			// gives 15, which is Control.
			switch (value - int.MinValue)
			{
			case 6:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.WindowFrame);
			case 7:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.MenuText);
			case 8:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.WindowText);
			case 9:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.ActiveCaptionText);
			case 10:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.ActiveBorder);
			case 11:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.InactiveBorder);
			case 12:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.AppWorkspace);
			case 13:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.Highlight);
			case 14:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.HighlightText);
			case 15:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.Control);
			case 16:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.ControlDark);
			case 17:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.GrayText);
			case 18:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.ControlText);
			case 19:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.InactiveCaptionText);
			case 20:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.ControlLightLight);
			case 21:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.ControlDarkDark);
			case 22:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.ControlLight);
			case 23:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.InfoText);
			case 24:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.Info);
			case 0:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.ScrollBar);
			case 1:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.Desktop);
			case 2:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.ActiveCaption);
			case 3:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.InactiveCaption);
			case 4:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.Menu);
			case 5:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.Window);
			case 27:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.GradientActiveCaption);
			case 28:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.GradientInactiveCaption);
			case 29:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.MenuHighlight);
			case 30:
				return KnownColorHelper.FromKnownColor(KnownSystemColor.MenuBar);
			}
		}
		// RGB decode: low byte red, next green, next blue, top byte ignored. 0x00336699 gives 153,
		// 102, 51, and 0x80000020 (index 32, above 30) gives red 32 with green and blue 0.
		return NamedColorResolver.FromArgb(Color2.FromArgb((byte)value, (byte)(value >> 8), (byte)(value >> 16)).ToArgb());
	}

	/// <summary>
	/// Inverse of the RGB decode above: red 153, green 102, blue 51 pack to 0x00336699; with
	/// channels in 0 to 255 the top byte stays 0, so the result is never read as a system index.
	/// </summary>
	public static int ColorToArgbKey(Color2 color)
	{
		return ((color.GetR() | (color.GetG() << 8)) | (color.GetB() << 16));
	}

	/// <summary>
	/// Each listed system colour maps to int.MinValue plus the index ColorFromSystemIndex decodes,
	/// for example ActiveBorder as -2147483638, which is int.MinValue + 10 and hits case 10; other
	/// colours fall back to ColorToArgbKey.
	/// </summary>
	public static int GetSystemColorArgb(Color2 color)
	{
		switch (KnownColorHelper.ToKnownColor(color))
		{
		case KnownSystemColor.ActiveBorder:
			return -2147483638;
		case KnownSystemColor.ActiveCaption:
			return -2147483646;
		case KnownSystemColor.ActiveCaptionText:
			return -2147483639;
		case KnownSystemColor.AppWorkspace:
			return -2147483636;
		case KnownSystemColor.Control:
			return -2147483633;
		case KnownSystemColor.ControlDark:
			return -2147483632;
		case KnownSystemColor.ControlDarkDark:
			return -2147483627;
		case KnownSystemColor.ControlLight:
			return -2147483626;
		case KnownSystemColor.ControlLightLight:
			return -2147483628;
		case KnownSystemColor.ControlText:
			return -2147483630;
		case KnownSystemColor.Desktop:
			return -2147483647;
		case KnownSystemColor.GrayText:
			return -2147483631;
		case KnownSystemColor.Highlight:
			return -2147483635;
		case KnownSystemColor.HighlightText:
			return -2147483634;
		case KnownSystemColor.HotTrack:
			return -2147483622;
		case KnownSystemColor.InactiveBorder:
			return -2147483637;
		case KnownSystemColor.InactiveCaption:
			return -2147483645;
		case KnownSystemColor.InactiveCaptionText:
			return -2147483629;
		case KnownSystemColor.Info:
			return -2147483624;
		case KnownSystemColor.InfoText:
			return -2147483625;
		case KnownSystemColor.Menu:
			return -2147483644;
		case KnownSystemColor.MenuText:
			return -2147483641;
		case KnownSystemColor.ScrollBar:
			return int.MinValue;
		case KnownSystemColor.Window:
			return -2147483643;
		case KnownSystemColor.WindowFrame:
			return -2147483642;
		case KnownSystemColor.WindowText:
			return -2147483640;
		// ButtonShadow, ButtonFace and ButtonHighlight reuse the codes of ControlDark, Control and
		// ControlLightLight, so decoding those codes returns the latter colours.
		case KnownSystemColor.ButtonShadow:
			return -2147483632;
		case KnownSystemColor.ButtonFace:
			return -2147483633;
		case KnownSystemColor.ButtonHighlight:
			return -2147483628;
		case KnownSystemColor.GradientActiveCaption:
			return -2147483621;
		case KnownSystemColor.GradientInactiveCaption:
			return -2147483620;
		case KnownSystemColor.MenuBar:
			return -2147483618;
		case KnownSystemColor.MenuHighlight:
			return -2147483619;
		default:
			return ColorToArgbKey(color);
		}
	}

	/// <summary>
	/// Adds 27 entries, matching the initial capacity; Add throws ArgumentException on a duplicate
	/// key, so every id here must yield a distinct string. Control and ControlLightLight are each
	/// reachable under two names.
	/// </summary>
	private static void InitializeSystemColors()
	{
		systemColorsByName = new Dictionary<string, Color2>(27);
		systemColorsByName.Add(ResourceStrings2.GetString(-923510102), KnownColorHelper.FromKnownColor(KnownSystemColor.ActiveBorder));
		systemColorsByName.Add(ResourceStrings2.GetString(-923510137), KnownColorHelper.FromKnownColor(KnownSystemColor.ActiveCaption));
		systemColorsByName.Add(ResourceStrings2.GetString(-923510125), KnownColorHelper.FromKnownColor(KnownSystemColor.AppWorkspace));
		systemColorsByName.Add(ResourceStrings2.GetString(-923514787), KnownColorHelper.FromKnownColor(KnownSystemColor.Desktop));
		systemColorsByName.Add(ResourceStrings2.GetString(-923510176), KnownColorHelper.FromKnownColor(KnownSystemColor.Control));
		systemColorsByName.Add(ResourceStrings2.GetString(-923510145), KnownColorHelper.FromKnownColor(KnownSystemColor.ControlLightLight));
		systemColorsByName.Add(ResourceStrings2.GetString(-923510199), KnownColorHelper.FromKnownColor(KnownSystemColor.ControlDark));
		systemColorsByName.Add(ResourceStrings2.GetString(-923510234), KnownColorHelper.FromKnownColor(KnownSystemColor.ControlText));
		systemColorsByName.Add(ResourceStrings2.GetString(-923510219), KnownColorHelper.FromKnownColor(KnownSystemColor.ActiveCaptionText));
		systemColorsByName.Add(ResourceStrings2.GetString(-923510269), KnownColorHelper.FromKnownColor(KnownSystemColor.GrayText));
		systemColorsByName.Add(ResourceStrings2.GetString(-923510252), KnownColorHelper.FromKnownColor(KnownSystemColor.Highlight));
		systemColorsByName.Add(ResourceStrings2.GetString(-923509788), KnownColorHelper.FromKnownColor(KnownSystemColor.HighlightText));
		systemColorsByName.Add(ResourceStrings2.GetString(-923509776), KnownColorHelper.FromKnownColor(KnownSystemColor.InactiveBorder));
		systemColorsByName.Add(ResourceStrings2.GetString(-923509813), KnownColorHelper.FromKnownColor(KnownSystemColor.InactiveCaption));
		systemColorsByName.Add(ResourceStrings2.GetString(-923509851), KnownColorHelper.FromKnownColor(KnownSystemColor.InactiveCaptionText));
		systemColorsByName.Add(ResourceStrings2.GetString(-923509829), KnownColorHelper.FromKnownColor(KnownSystemColor.Info));
		systemColorsByName.Add(ResourceStrings2.GetString(-923509866), KnownColorHelper.FromKnownColor(KnownSystemColor.InfoText));
		systemColorsByName.Add(ResourceStrings2.GetString(-923520309), KnownColorHelper.FromKnownColor(KnownSystemColor.Menu));
		systemColorsByName.Add(ResourceStrings2.GetString(-923509913), KnownColorHelper.FromKnownColor(KnownSystemColor.MenuText));
		systemColorsByName.Add(ResourceStrings2.GetString(-923520938), KnownColorHelper.FromKnownColor(KnownSystemColor.ScrollBar));
		systemColorsByName.Add(ResourceStrings2.GetString(-923509912), KnownColorHelper.FromKnownColor(KnownSystemColor.ControlDarkDark));
		systemColorsByName.Add(ResourceStrings2.GetString(-923509951), KnownColorHelper.FromKnownColor(KnownSystemColor.Control));
		systemColorsByName.Add(ResourceStrings2.GetString(-923509936), KnownColorHelper.FromKnownColor(KnownSystemColor.ControlLight));
		systemColorsByName.Add(ResourceStrings2.GetString(-923509974), KnownColorHelper.FromKnownColor(KnownSystemColor.ControlLightLight));
		systemColorsByName.Add(ResourceStrings2.GetString(-923519747), KnownColorHelper.FromKnownColor(KnownSystemColor.Window));
		systemColorsByName.Add(ResourceStrings2.GetString(-923509985), KnownColorHelper.FromKnownColor(KnownSystemColor.WindowFrame));
		systemColorsByName.Add(ResourceStrings2.GetString(-923509523), KnownColorHelper.FromKnownColor(KnownSystemColor.WindowText));
	}
}
