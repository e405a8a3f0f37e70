/// <summary>
/// Gives 33 numbered accessors, each forwarding one call to SystemColorProvider for a single system
/// colour. The numbers follow the alphabetical order of the colour names: GetValue01 is the active
/// border colour, GetValue18 the highlight colour and GetValue33 the window text colour. Nothing is
/// stored here, so each call returns whatever the provider reports at that moment.
/// </summary>
internal static class ValueMappings
{
    public static Color2 GetValue01()
    {
        return SystemColorProvider.GetActiveBorderColor();
    }

    public static Color2 GetValue02()
    {
        return SystemColorProvider.GetActiveCaptionColor();
    }

    public static Color2 GetValue03()
    {
        return SystemColorProvider.GetActiveCaptionTextColor();
    }

    public static Color2 GetValue04()
    {
        return SystemColorProvider.GetAppWorkspaceColor();
    }

    public static Color2 GetValue05()
    {
        return SystemColorProvider.GetButtonFaceColor();
    }

    public static Color2 GetValue06()
    {
        return SystemColorProvider.GetButtonHighlightColor();
    }

    public static Color2 GetValue07()
    {
        return SystemColorProvider.GetButtonShadowColor();
    }

    public static Color2 GetValue08()
    {
        return SystemColorProvider.GetControlColor();
    }

    public static Color2 GetValue09()
    {
        return SystemColorProvider.GetControlDarkColor();
    }

    public static Color2 GetValue10()
    {
        return SystemColorProvider.GetControlDarkDarkColor();
    }

    public static Color2 GetValue11()
    {
        return SystemColorProvider.GetControlLightColor();
    }

    public static Color2 GetValue12()
    {
        return SystemColorProvider.GetControlLightLightColor();
    }

    public static Color2 GetValue13()
    {
        return SystemColorProvider.GetControlTextColor();
    }

    public static Color2 GetValue14()
    {
        return SystemColorProvider.GetDesktopColor();
    }

    public static Color2 GetValue15()
    {
        return SystemColorProvider.GetGradientActiveCaptionColor();
    }

    public static Color2 GetValue16()
    {
        return SystemColorProvider.GetGradientInactiveCaptionColor();
    }

    public static Color2 GetValue17()
    {
        return SystemColorProvider.GetGrayTextColor();
    }

    public static Color2 GetValue18()
    {
        return SystemColorProvider.GetHighlightColor();
    }

    public static Color2 GetValue19()
    {
        return SystemColorProvider.GetHighlightTextColor();
    }

    public static Color2 GetValue20()
    {
        return SystemColorProvider.GetHotTrackColor();
    }

    public static Color2 GetValue21()
    {
        return SystemColorProvider.GetInactiveBorderColor();
    }

    public static Color2 GetValue22()
    {
        return SystemColorProvider.GetInactiveCaptionColor();
    }

    public static Color2 GetValue23()
    {
        return SystemColorProvider.GetInactiveCaptionTextColor();
    }

    public static Color2 GetValue24()
    {
        return SystemColorProvider.GetInfoColor();
    }

    public static Color2 GetValue25()
    {
        return SystemColorProvider.GetInfoTextColor();
    }

    public static Color2 GetValue26()
    {
        return SystemColorProvider.GetMenuColor();
    }

    public static Color2 GetValue27()
    {
        return SystemColorProvider.GetMenuBarColor();
    }

    public static Color2 GetValue28()
    {
        return SystemColorProvider.GetMenuHighlightColor();
    }

    public static Color2 GetValue29()
    {
        return SystemColorProvider.GetMenuTextColor();
    }

    public static Color2 GetValue30()
    {
        return SystemColorProvider.GetScrollBarColor();
    }

    public static Color2 GetValue31()
    {
        return SystemColorProvider.GetWindowColor();
    }

    public static Color2 GetValue32()
    {
        return SystemColorProvider.GetWindowFrameColor();
    }

    public static Color2 GetValue33()
    {
        return SystemColorProvider.GetWindowTextColor();
    }
}
