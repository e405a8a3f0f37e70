/*
 * Carries the font family, style, size, colour and alignment of a piece of text. Static factories
 * copy these values from the various element configs, and instance methods turn them into drawing
 * objects or back into a ContentConfig. The factories differ in what they copy: several take only
 * family, size and style, leaving colour and alignment at their default values. CreateFont and
 * CreateBrush are called by the designers during allocation.
 */
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet;
using Aspose.OMR.Generation.Config.Elements.Parents;
using Aspose.OMR.Generation.Config.Elements.ScoreGroup;
using Aspose.OMR.Generation.Config.Elements.Table;
using Aspose.OMR.Generation.Config.Enums;
using System.Drawing;

internal sealed class TextStyle
{
    internal string FontFamily;
    internal Aspose.OMR.Generation.FontStyle FontStyle;
    internal int FontSize;
    internal Aspose.OMR.Generation.Color Color;
    /// <summary>
    /// Kept behind get and set methods; only the factories for TextConfig, ChoiceBoxConfig and
    /// ChoiceBoxAnswerConfig set it.
    /// </summary>
    private AlignmentEnum alignment;
    public TextStyle() { }
    internal AlignmentEnum GetAlignment() { return alignment; }
    internal void SetAlignment(AlignmentEnum value) { alignment = value; }

    /// <summary>
    /// Creates a new Font on each call, so the caller owns and disposes it; the
    /// family name must be installed or the constructor throws.
    /// </summary>
    internal Font CreateFont()
    {
        using System.Drawing.FontFamily family = new(FontFamily);
        // The size is passed as an em size in points, the unit this Font constructor uses by
        // default, and the library style is converted to the System.Drawing style.
        return new Font(family, FontSize, FontStyleExtensions.ToDrawingFontStyle(FontStyle));
    }

    /// <summary>
    /// Copies size, family, style and colour but not alignment, so the ContentConfig's alignment
    /// stays out of the style.
    /// </summary>
    internal static TextStyle FromContentConfig(ContentConfig config)
    {
        var style = new TextStyle();
        style.FontSize = config.FontSize;
        style.FontFamily = config.FontFamily;
        style.FontStyle = config.FontStyle;
        style.Color = config.Color;
        return style;
    }

    /// <summary>
    /// Copies only family, size and style; Color stays at its default value, which decides which
    /// branch CreateBrush takes.
    /// </summary>
    internal static TextStyle FromScoreQuestionConfig(ScoreQuestionConfig config)
    {
        var style = new TextStyle();
        style.FontFamily = config.FontFamily;
        style.FontSize = config.FontSize;
        style.FontStyle = config.FontStyle;
        return style;
    }

    internal static TextStyle FromTextConfig(TextConfig config)
    {
        var style = new TextStyle();
        style.FontSize = config.FontSize;
        style.FontFamily = config.FontFamily;
        style.FontStyle = config.FontStyle;
        style.SetAlignment(config.TextAlignment);
        style.Color = config.Color;
        return style;
    }

    internal static TextStyle FromWriteInConfig(WriteInConfig config)
    {
        var style = new TextStyle();
        style.FontFamily = config.FontFamily;
        style.FontSize = config.FontSize;
        style.FontStyle = config.FontStyle;
        style.Color = config.Color;
        return style;
    }

    /// <summary>
    /// Also sets ContentType to Normal, so content built this way takes the wrapped-text paths
    /// rather than the cells path.
    /// </summary>
    internal ContentConfig CreateContentConfig(string name)
    {
        return new ContentConfig()
        {
            Name = name,
            Alignment = GetAlignment(),
            FontFamily = FontFamily,
            FontSize = FontSize,
            FontStyle = FontStyle,
            Color = Color,
            ContentType = ContentType.Normal
        };
    }

    internal static TextStyle FromChoiceBoxConfig(ChoiceBoxConfig config)
    {
        var style = new TextStyle();
        style.FontSize = config.FontSize;
        style.FontFamily = config.FontFamily;
        style.FontStyle = config.FontStyle;
        style.SetAlignment(config.TextAlignment);
        style.Color = config.Color;
        return style;
    }

    internal static TextStyle FromTableHeaderConfig(TableHeaderConfig config)
    {
        var style = new TextStyle();
        style.FontSize = config.FontSize;
        style.FontFamily = config.FontFamily;
        style.FontStyle = config.FontStyle;
        return style;
    }

    internal static TextStyle FromTableTitleConfig(TableTitleConfig config)
    {
        var style = new TextStyle();
        style.FontSize = config.FontSize;
        style.FontFamily = config.FontFamily;
        style.FontStyle = config.FontStyle;
        return style;
    }

    internal static TextStyle FromBubbleArrayConfig(BubbleArrayConfig config)
    {
        var style = new TextStyle();
        style.FontSize = config.FontSize;
        style.FontFamily = config.FontFamily;
        style.FontStyle = config.FontStyle;
        return style;
    }

    internal static TextStyle FromCheckBoxConfig(CheckBoxConfig config)
    {
        var style = new TextStyle();
        style.FontSize = config.FontSize;
        style.FontFamily = config.FontFamily;
        style.FontStyle = config.FontStyle;
        return style;
    }

    internal static TextStyle FromChoiceBoxAnswerConfig(ChoiceBoxAnswerConfig config)
    {
        var style = new TextStyle();
        style.FontSize = config.FontSize;
        style.FontFamily = config.FontFamily;
        style.FontStyle = config.FontStyle;
        style.SetAlignment(config.TextAlignment);
        style.Color = config.Color;
        return style;
    }

    /// <summary>
    /// Unlike the overload above, this leaves Name and ContentType at ContentConfig's defaults.
    /// </summary>
    internal ContentConfig CreateContentConfig()
    {
        return new ContentConfig()
        {
            FontSize = FontSize,
            FontFamily = FontFamily,
            FontStyle = FontStyle,
            Alignment = GetAlignment(),
            Color = Color
        };
    }

    /// <summary>
    /// With Color.None the shared default text brush from the DefaultSetter is returned. Any other
    /// colour gets a new SolidBrush on each call, which belongs to the caller.
    /// </summary>
    internal Brush CreateBrush(Aspose.OMR.Generation.DefaultSetter defaultSetter)
    {
        return this.Color == Aspose.OMR.Generation.Color.None ? defaultSetter.TextBrush : new SolidBrush(ToDrawingColor(this.Color));
    }

    /// <summary>
    /// Maps the library colour by its enum member name onto a System.Drawing named colour, so the
    /// expected colour appears only when the two names match.
    /// </summary>
    private static System.Drawing.Color ToDrawingColor(Aspose.OMR.Generation.Color color)
    {
        return System.Drawing.Color.FromName(color.ToString());
    }
}
