/*
 * Draws a text signature on presentation slides as a borderless, unfilled rectangle holding the
 * text. Sign runs only when given SlidesSignTextOptions and a Presentation, calling AddTextShape
 * once per selected slide and raising progress after each. AddTextShape resolves colors, font and
 * rotation from the options and this class's defaults, then sizes and places the rectangle with
 * PlacementLayout. It moves the rectangle to the first position among the slide's shapes, formats
 * the text and applies any TextShadow extensions.
 */
using System.Drawing;
using Aspose.Slides;
using Aspose.Slides.Effects;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Options;

/// <summary>
/// Slides text signature drawing.
/// </summary>
internal sealed class SlidesTextSigner2 : SingletonBase<SlidesTextSigner2>, ISignHandler2
{
    internal static readonly double DefaultOpacity = 0.9;
    internal static readonly double DefaultSize = 100;
    internal static readonly double DefaultTransparency = 0.5;
    internal static readonly float DefaultRotation = 45;
    internal static readonly string DefaultFontFamily = StringDecryptor.GetString(-2029200249);
    internal static readonly float DefaultFontSize = 14f;
    internal static readonly bool DefaultBold = false;
    internal static readonly bool DefaultItalic = false;
    internal static readonly bool DefaultUnderline = false;
    internal static readonly bool DefaultStrikeout = false;
    internal static readonly Color DefaultForeColor = Color.LightGray;
    /// <summary>
    /// Alpha 0 makes the default back color fully transparent.
    /// </summary>
    internal static readonly Color DefaultBackColor = Color.FromArgb(0, 0, 0, 0);

    /// <summary>
    /// Invokes Slides text drawing method
    /// </summary>
    /// <param name="document">the document</param>
    /// <param name="options">the sign options</param>
    public void Sign(SigningContext document, SignOptions options)
    {
        SlidesSignTextOptions textOptions = options as SlidesSignTextOptions;
        Presentation presentation = document.GetDocument() as Presentation;

        // Any other option or document type makes Sign return without drawing or raising progress.
        if (textOptions != null && presentation != null)
        {
            // Page numbers are 1-based, as AddTextShape indexes Slides with pageNumber - 1.
            foreach (int pageNumber in textOptions.GetPageNumbers(presentation.Slides.Count))
            {
                AddTextShape(presentation, pageNumber, textOptions);
                document.RaiseProgress();
            }
        }
    }

    /// <summary>
    /// Sets text.
    /// </summary>
    /// <param name="document">the document</param>
    /// <param name="pageNumber">the page number</param>
    /// <param name="options">th options</param>
    protected static void AddTextShape(Presentation document, int pageNumber, SlidesSignTextOptions options)
    {
        ISlide slide = document.Slides[pageNumber - 1];

        // get options
        double backgroundTransparency = options.PickValue<double>(DefaultTransparency, options.BackgroundTransparency, 0d);
        Color foreColor = options.PickValue<Color>(DefaultForeColor, options.ForeColor, SignTextOptions.DefaultForeColor);
        string fontFamily = options.PickValue<string>(DefaultFontFamily, options.Font.FontFamily, SignatureFont.DefaultFontFamily);
        float fontSize = options.PickValue<float>(DefaultFontSize, options.Font.FontSize, SignatureFont.DefaultFontSize);
        bool strikethrough = options.SelectByFlag<bool>(DefaultStrikeout, options.Font.Strikeout, false);
        bool underline = options.SelectByFlag<bool>(DefaultUnderline, options.Font.Underline, false);
        bool bold = options.SelectByFlag<bool>(DefaultBold, options.Font.Bold, false);
        bool italic = options.SelectByFlag<bool>(DefaultItalic, options.Font.Italic, false);
        // The resolved angle is truncated to an int, so 45.9 becomes 45.
        int rotationAngle = (int)options.SelectByFlag<double>(options.NeedsRefresh(), DefaultRotation, options.RotationAngle);

        // create rectangle
        IAutoShape rectangle = slide.Shapes.AddAutoShape(ShapeType.Rectangle, 150, 75, 400, 300);

        // get signature position
        PlacementLayout mapper = new PlacementLayout(options, SlidesImageHelper.GetDefaultHeight(), SlidesImageHelper.GetDefaultWidth());
        mapper.SetFlipped(false);
        SizeF documentSize = document.SlideSize.Size;
        // The bounds depend on the slide size and the rotation angle, and they replace the 150,
        // 75, 400 by 300 box the rectangle was created with.
        RectangleF rectangleBounds = mapper.CreateHeaderBand(documentSize, rotationAngle);

        // set rectangle properties
        rectangle.X = rectangleBounds.Top;
        rectangle.Y = rectangleBounds.Left;
        rectangle.Width = rectangleBounds.Width;
        rectangle.Height = rectangleBounds.Height;

        // An angle of 0 leaves the shape's rotation untouched.
        if (rotationAngle != 0)
        {
            rectangle.Rotation = rotationAngle;
        }

        // Reorder moves the rectangle to index 0 of the slide's shapes, the first one drawn, so
        // the other shapes on the slide are drawn over it.
        slide.Shapes.Reorder(0,rectangle);

        // The shape gets no fill and, below, a zero-width unfilled outline, so only the text is
        // visible.
        rectangle.FillFormat.FillType = FillType.NoFill;

        if (rotationAngle != 0 && rotationAngle % 360 != 0)
        {
            rectangle.Rotation = rotationAngle;
        }

        rectangle.LineFormat.Width = 0.0;
        rectangle.LineFormat.Style = LineStyle.NotDefined;
        rectangle.LineFormat.FillFormat.FillType = FillType.NoFill;

        // set text
        rectangle.AddTextFrame(options.Text);
        // AddTextFrame creates the first paragraph and portion, and all the formatting below is
        // applied to that portion.
        IPortionFormat portionFormat = rectangle.TextFrame.Paragraphs[0].Portions[0].PortionFormat;
        portionFormat.FillFormat.FillType = FillType.Solid;
        // The font color is the resolved fore color scaled by the background transparency through
        // DrawingHelpers2.ScaleColor.
        portionFormat.FillFormat.SolidFillColor.Color = DrawingHelpers2.ScaleColor(foreColor, backgroundTransparency);
        portionFormat.FontBold = bold ? NullableBool.True : NullableBool.False;
        portionFormat.FontItalic = italic ? NullableBool.True : NullableBool.False;
        portionFormat.FontUnderline = underline ? TextUnderlineType.Single : TextUnderlineType.None;
        portionFormat.StrikethroughType = strikethrough ? TextStrikethroughType.Single : TextStrikethroughType.None;
        // A null or empty family falls back to SignatureFont.DefaultFontFamily.
        portionFormat.AsIBasePortionFormat.LatinFont = string.IsNullOrEmpty(fontFamily)
                                                           ? new FontData(SignatureFont.DefaultFontFamily)
                                                           : new FontData(fontFamily);
        // Negative sizes fall back to SignatureFont.DefaultFontSize, and the cast truncates, so
        // 10.5 becomes 10.
        portionFormat.FontHeight = (int)(fontSize < 0 ? SignatureFont.DefaultFontSize : fontSize);

        // set extensions
        foreach (SignatureExtension extension in options.Extensions)
        {
            // Only TextShadow extensions are applied and others are ignored; each one rewrites the
            // same outer shadow effect, so with several the last one wins.
            TextShadow textShadow = extension as TextShadow;
            if (textShadow != null)
            {
                portionFormat.EffectFormat.EnableOuterShadowEffect();
                IOuterShadow outerShadow = portionFormat.EffectFormat.OuterShadowEffect;
                outerShadow.BlurRadius = textShadow.Blur;
                outerShadow.Distance = textShadow.Distance;
                outerShadow.Direction = (float) textShadow.Angle;
                outerShadow.ShadowColor.Color =
                    DrawingHelpers2.ScaleColor(textShadow.Color, textShadow.Transparency);
            }
        }
    }
}
