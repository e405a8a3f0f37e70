/*
 * Converts settings between text and enum codes in both directions, mostly through four
 * NameCodeTable lookups filled once in the static constructor. Each Parse or Format method passes
 * a fixed code or text as the fallback for unmatched input.
 */
using ZenbeMex;
using ZenbeMex.Settings;

internal sealed class SettingsConverter
{
	private static readonly NameCodeTable protectionTypes;

	private static readonly NameCodeTable justificationModes;

	private static readonly NameCodeTable zoomTypes;

	private static readonly NameCodeTable storedModes;

	static SettingsConverter()
	{
		protectionTypes = new NameCodeTable();
		justificationModes = new NameCodeTable();
		zoomTypes = new NameCodeTable();
		storedModes = new NameCodeTable();
		zoomTypes.Add(StringTable2.Lookup(-2076936680), 0);
		zoomTypes.Add(StringTable2.Lookup(-2076660728), 1);
		zoomTypes.Add(StringTable2.Lookup(-2076660680), 2);
		zoomTypes.Add(StringTable2.Lookup(-2076660695), 3);
		storedModes.Add(StringTable2.Lookup(-2076993954), 1);
		storedModes.Add(StringTable2.Lookup(-2076660646), 2);
		justificationModes.Add(StringTable2.Lookup(-2076660651), 1);
		justificationModes.Add(StringTable2.Lookup(-2076660621), 2);
		justificationModes.Add(StringTable2.Lookup(-2076997614), 0);
		protectionTypes.Add(StringTable2.Lookup(-2076303175), 0);
		protectionTypes.Add(StringTable2.Lookup(-2076993839), 1);
		protectionTypes.Add(StringTable2.Lookup(-2076993854), 2);
		protectionTypes.Add(StringTable2.Lookup(-2076660598), 3);
		// The same lookup string is registered for zoom code 0 and protection code -1, and it also
		// serves as the fallback text in FormatProtectionType and FormatZoomType.
		protectionTypes.Add(StringTable2.Lookup(-2076936680), -1);
	}

	internal static ProtectionType ParseProtectionType(string text)
	{
		return (ProtectionType)protectionTypes.GetCodeOr(text, -1);
	}

	/// <summary>
	/// An unregistered value formats as the text registered for -1, and that text parses back to
	/// -1.
	/// </summary>
	internal static string FormatProtectionType(ProtectionType value)
	{
		return protectionTypes.GetNameOr((int)value, StringTable2.Lookup(-2076936680));
	}

	internal static JustificationMode ParseJustificationMode(string text)
	{
		return (JustificationMode)justificationModes.GetCodeOr(text, 0);
	}

	internal static string FormatJustificationMode(JustificationMode value)
	{
		return justificationModes.GetNameOr((int)value, StringTable2.Lookup(-2076997614));
	}

	/// <summary>
	/// Only one exact string yields 1 and anything else, null included, yields 0; FormatToggle
	/// writes 0 back as an empty string.
	/// </summary>
	internal static PageNumberAlignment ParseToggle(string text)
	{
		if (!(text == StringTable2.Lookup(-2076997625)))
		{
			return (PageNumberAlignment)0;
		}
		return (PageNumberAlignment)1;
	}

	internal static string FormatToggle(PageNumberAlignment value)
	{
		if (value != (PageNumberAlignment)1)
		{
			return string.Empty;
		}
		return StringTable2.Lookup(-2076997625);
	}

	/// <summary>
	/// Two different strings both give Outline, but FormatViewType writes only the second, so the
	/// first does not round-trip. Unmatched text gives PageLayout.
	/// </summary>
	internal static ViewType ParseViewType(string text)
	{
		if (text == StringTable2.Lookup(-2076939930))
		{
			return ViewType.Normal;
		}
		if (text == StringTable2.Lookup(-2076936633))
		{
			return ViewType.PageLayout;
		}
		if (text == StringTable2.Lookup(-2076997581))
		{
			return ViewType.Outline;
		}
		if (text == StringTable2.Lookup(-2076660550))
		{
			return ViewType.Outline;
		}
		if (text == StringTable2.Lookup(-2076997549))
		{
			return ViewType.Web;
		}
		return ViewType.PageLayout;
	}

	internal static string FormatViewType(ViewType value)
	{
		switch (value)
		{
		case ViewType.Normal:
			return StringTable2.Lookup(-2076939930);
		case ViewType.PageLayout:
			return StringTable2.Lookup(-2076936633);
		case ViewType.Outline:
			return StringTable2.Lookup(-2076660550);
		case ViewType.Web:
			return StringTable2.Lookup(-2076997549);
		default:
			return StringTable2.Lookup(-2076936633);
		}
	}

	internal static ZoomType ParseZoomType(string text)
	{
		return (ZoomType)zoomTypes.GetCodeOr(text, 0);
	}

	internal static string FormatZoomType(ZoomType value)
	{
		return zoomTypes.GetNameOr((int)value, StringTable2.Lookup(-2076936680));
	}

	internal static DisplayUnit ParseStoredMode(string text)
	{
		return (DisplayUnit)storedModes.GetCodeOr(text, 0);
	}

	/// <summary>
	/// Values with no registered name, 0 included, format as an empty string, while ParseStoredMode
	/// passes 0 as its fallback.
	/// </summary>
	internal static string FormatStoredMode(DisplayUnit value)
	{
		return storedModes.GetNameOr((int)value, string.Empty);
	}
}
