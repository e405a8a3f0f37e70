/// <summary>
/// Exposes a log, a style resolver, style info with a setter, a theme and settings.
/// </summary>
internal interface IStyleCollection
{
    ILogSink GetLog();

    IShapeResolver GetStyle();

    [ZenbeMex.XAttr.xwr(true)]
    IThemeResolver GetStyleInfo();

    void SetStyleInfo(IThemeResolver resolver);

    tzr GetTheme();

    stv GetSettings();
}
