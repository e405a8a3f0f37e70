/// <summary>
/// Bundles the document part, fonts, theme and warning callback for rendering. Only Create can
/// build one, it passes null arguments through unchecked, and the fields stay writable afterwards.
/// </summary>
internal sealed class RenderContext
{
    private RenderContext() { }

    internal static RenderContext Create(ZenbeMex.Fonts.FontInfoCollection fonts, DocumentPart2 part, ZenbeMex.Themes.Theme theme, ZenbeMex.IWarningCallback warningCallback)
    {
        return new RenderContext() { Part = part, Fonts = fonts, Theme = theme, WarningCallback = warningCallback };
    }

    internal DocumentPart2 Part;
    internal ZenbeMex.Themes.Theme Theme;
    internal ZenbeMex.Fonts.FontInfoCollection Fonts;
    internal ZenbeMex.IWarningCallback WarningCallback;
}
