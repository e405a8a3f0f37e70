/// <summary>
/// Exposes thirty-three static getters, each a one-line pass-through that hands a single
/// KnownSystemColor value to KnownColorHelper.cacv and returns the Color2 it produces. Every getter
/// is named Get, then the enum member it passes, then Color, so a new system color follows that
/// same pattern with its matching member. The class keeps no fields and does no caching or
/// conversion of its own. Every result, and whether repeated calls agree, therefore depends
/// entirely on cacv. Although the class is not declared static, it has no instance members, so
/// creating an instance gives access to nothing extra.
/// </summary>
internal sealed class SystemColorProvider
{
	public static Color2 GetActiveBorderColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.ActiveBorder);
	}

	public static Color2 GetActiveCaptionColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.ActiveCaption);
	}

	public static Color2 GetActiveCaptionTextColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.ActiveCaptionText);
	}

	public static Color2 GetAppWorkspaceColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.AppWorkspace);
	}

	public static Color2 GetButtonFaceColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.ButtonFace);
	}

	public static Color2 GetButtonHighlightColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.ButtonHighlight);
	}

	public static Color2 GetButtonShadowColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.ButtonShadow);
	}

	public static Color2 GetControlColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.Control);
	}

	public static Color2 GetControlDarkColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.ControlDark);
	}

	public static Color2 GetControlDarkDarkColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.ControlDarkDark);
	}

	public static Color2 GetControlLightColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.ControlLight);
	}

	public static Color2 GetControlLightLightColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.ControlLightLight);
	}

	public static Color2 GetControlTextColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.ControlText);
	}

	public static Color2 GetDesktopColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.Desktop);
	}

	public static Color2 GetGradientActiveCaptionColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.GradientActiveCaption);
	}

	public static Color2 GetGradientInactiveCaptionColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.GradientInactiveCaption);
	}

	public static Color2 GetGrayTextColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.GrayText);
	}

	public static Color2 GetHighlightColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.Highlight);
	}

	public static Color2 GetHighlightTextColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.HighlightText);
	}

	public static Color2 GetHotTrackColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.HotTrack);
	}

	public static Color2 GetInactiveBorderColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.InactiveBorder);
	}

	public static Color2 GetInactiveCaptionColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.InactiveCaption);
	}

	public static Color2 GetInactiveCaptionTextColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.InactiveCaptionText);
	}

	public static Color2 GetInfoColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.Info);
	}

	public static Color2 GetInfoTextColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.InfoText);
	}

	public static Color2 GetMenuColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.Menu);
	}

	public static Color2 GetMenuBarColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.MenuBar);
	}

	public static Color2 GetMenuHighlightColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.MenuHighlight);
	}

	public static Color2 GetMenuTextColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.MenuText);
	}

	public static Color2 GetScrollBarColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.ScrollBar);
	}

	public static Color2 GetWindowColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.Window);
	}

	public static Color2 GetWindowFrameColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.WindowFrame);
	}

	public static Color2 GetWindowTextColor()
	{
		return KnownColorHelper.cacv(KnownSystemColor.WindowText);
	}
}
