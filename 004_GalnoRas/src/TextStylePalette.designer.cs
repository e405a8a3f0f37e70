using GalnoRas.Viewer.Drawing;

internal sealed class TextStylePalette {
    private TextFormat headingStyle = HeadingTemplate.CloneFormat();
    private TextFormat errorStyle = ErrorTemplate.CloneFormat();
    private TextFormat linkStyle = LinkTemplate.CloneFormat();
    private TextFormat bodyStyle = BodyTemplate.CloneFormat();
    private TextFormat codeStyle = CodeTemplate.CloneFormat();
    private TextFormat noteStyle = NoteTemplate.CloneFormat();

    internal TextStylePalette() {
    }

    private static readonly FontSize2 DefaultFontSize = FontSize2.FromLength(CssLength2.Create(11, CssLength2.Unit.Point));
    private static readonly TextFormat HeadingTemplate = new TextFormat((Argb32Color)Rgb24Color.FromRgb(163, 21, 21), FontWeight3.Normal, FontStyle2.Normal, TextDecorationLine.None, FontSize2.FromLength(CssLength2.Create(12, CssLength2.Unit.Point)), "Calibri");
    private static readonly TextFormat ErrorTemplate = new TextFormat((Argb32Color)Rgb24Color.KnownColors.CssLevel1.Red, FontWeight3.Normal, FontStyle2.Normal, TextDecorationLine.None, DefaultFontSize, "Calibri");
    private static readonly TextFormat LinkTemplate = new TextFormat((Argb32Color)Rgb24Color.KnownColors.CssLevel1.Blue, FontWeight3.Normal, FontStyle2.Normal, TextDecorationLine.None, DefaultFontSize, "Calibri");
    private static readonly TextFormat BodyTemplate = new TextFormat((Argb32Color)Rgb24Color.KnownColors.CssLevel1.Black, FontWeight3.Normal, FontStyle2.Normal, TextDecorationLine.None, DefaultFontSize, "Times New Roman");
    private static readonly TextFormat CodeTemplate = new TextFormat((Argb32Color)Rgb24Color.KnownColors.CssLevel1.Green, FontWeight3.Normal, FontStyle2.Normal, TextDecorationLine.None, DefaultFontSize, "Consolas");
    private static readonly TextFormat NoteTemplate = new TextFormat((Argb32Color)Rgb24Color.KnownColors.CssLevel3.Coral, FontWeight3.Normal, FontStyle2.Normal, TextDecorationLine.None, DefaultFontSize, "Calibri");

    public TextFormat GetHeadingStyle() {
        return headingStyle;
    }

    public TextFormat GetErrorStyle() {
        return errorStyle;
    }

    public TextFormat GetLinkStyle() {
        return linkStyle;
    }

    public TextFormat GetBodyStyle() {
        return bodyStyle;
    }

    public TextFormat GetCodeStyle() {
        return codeStyle;
    }

    public TextFormat GetNoteStyle() {
        return noteStyle;
    }

    public bool MatchesTemplates() {
        return headingStyle.Equals(HeadingTemplate)
            && errorStyle.Equals(ErrorTemplate)
            && linkStyle.Equals(LinkTemplate)
            && bodyStyle.Equals(BodyTemplate)
            && codeStyle.Equals(CodeTemplate)
            && noteStyle.Equals(NoteTemplate);
    }

    public void ResetStyles() {
        headingStyle = HeadingTemplate.CloneFormat();
        errorStyle = ErrorTemplate.CloneFormat();
        linkStyle = LinkTemplate.CloneFormat();
        bodyStyle = BodyTemplate.CloneFormat();
        codeStyle = CodeTemplate.CloneFormat();
        noteStyle = NoteTemplate.CloneFormat();
    }
}
