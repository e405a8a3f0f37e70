/*
 * Static accessors that each return the matching System.Drawing.SystemColors value, so callers can
 * fetch any of these named system colors through one class.
 */
using System.Drawing;

internal static class SystemColorPalette
{
	/// <summary>
	/// Each call reads the SystemColors property again and nothing is cached here; the result is a
	/// known color whose ARGB value is looked up from the platform's color settings when read.
	/// </summary>
	public static Color ActiveBorderColor()
	{
		return SystemColors.ActiveBorder;
	}

	public static Color ActiveCaptionColor()
	{
		return SystemColors.ActiveCaption;
	}

	public static Color ActiveCaptionTextColor()
	{
		return SystemColors.ActiveCaptionText;
	}

	public static Color AppWorkspaceColor()
	{
		return SystemColors.AppWorkspace;
	}

	public static Color ButtonFaceColor()
	{
		return SystemColors.ButtonFace;
	}

	public static Color ButtonHighlightColor()
	{
		return SystemColors.ButtonHighlight;
	}

	public static Color ButtonShadowColor()
	{
		return SystemColors.ButtonShadow;
	}

	/// <summary>
	/// Color equality also compares name and known-color state, so a result differs under == from
	/// Color.FromArgb with the same components; compare ToArgb values instead.
	/// </summary>
	public static Color ControlColor()
	{
		return SystemColors.Control;
	}

	public static Color ControlDarkColor()
	{
		return SystemColors.ControlDark;
	}

	public static Color ControlDarkDarkColor()
	{
		return SystemColors.ControlDarkDark;
	}

	public static Color ControlLightColor()
	{
		return SystemColors.ControlLight;
	}

	public static Color ControlLightLightColor()
	{
		return SystemColors.ControlLightLight;
	}

	public static Color ControlTextColor()
	{
		return SystemColors.ControlText;
	}

	public static Color DesktopColor()
	{
		return SystemColors.Desktop;
	}

	public static Color GradientActiveCaptionColor()
	{
		return SystemColors.GradientActiveCaption;
	}

	public static Color GradientInactiveCaptionColor()
	{
		return SystemColors.GradientInactiveCaption;
	}

	/// <summary>
	/// IsSystemColor is true for each value returned here, which tells these apart from colors
	/// built from numbers.
	/// </summary>
	public static Color GrayTextColor()
	{
		return SystemColors.GrayText;
	}

	public static Color HighlightColor()
	{
		return SystemColors.Highlight;
	}

	public static Color HighlightTextColor()
	{
		return SystemColors.HighlightText;
	}

	public static Color HotTrackColor()
	{
		return SystemColors.HotTrack;
	}

	public static Color InactiveBorderColor()
	{
		return SystemColors.InactiveBorder;
	}

	public static Color InactiveCaptionColor()
	{
		return SystemColors.InactiveCaption;
	}

	public static Color InactiveCaptionTextColor()
	{
		return SystemColors.InactiveCaptionText;
	}

	public static Color InfoColor()
	{
		return SystemColors.Info;
	}

	public static Color InfoTextColor()
	{
		return SystemColors.InfoText;
	}

	public static Color MenuColor()
	{
		return SystemColors.Menu;
	}

	public static Color MenuBarColor()
	{
		return SystemColors.MenuBar;
	}

	public static Color MenuHighlightColor()
	{
		return SystemColors.MenuHighlight;
	}

	public static Color MenuTextColor()
	{
		return SystemColors.MenuText;
	}

	public static Color ScrollBarColor()
	{
		return SystemColors.ScrollBar;
	}

	public static Color WindowColor()
	{
		return SystemColors.Window;
	}

	public static Color WindowFrameColor()
	{
		return SystemColors.WindowFrame;
	}

	/// <summary>
	/// Known colors are never Color.Empty, so callers need not check IsEmpty on any result from
	/// this class.
	/// </summary>
	public static Color WindowTextColor()
	{
		return SystemColors.WindowText;
	}
}
