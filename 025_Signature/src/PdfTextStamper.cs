/*
 * Signs a PDF by adding a free-text annotation to each selected page. Apply takes a PDF save
 * context and a PdfSignTextOptions, and picks up an annotation appearance when one is given. It
 * then builds one annotation per page through CreateAnnotation and raises progress after each.
 * CreateAnnotation places the rectangle with StampFactory and sets font, colour, opacity, text
 * fields, optional border, rotation and alignment. ToBorderStyle and ToBorderEffect map the
 * library's own border enums onto the PDF annotation border types, and ApplyBorder fills in the
 * Border from the appearance.
 */
using System;
using DraneZo;
using DraneZo.Annotations;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
/// Represents PDF text sign words processing subhandler
/// </summary>
internal sealed class PdfTextStamper : SingletonBase<PdfTextStamper>, ISignHandler2

{
    public PdfTextStamper()
    {
    }

    /// <summary>
    /// Signs PDF document by text
    /// </summary>
    /// <param name="signatureResult">Signature result</param>
    /// <param name="options">Signing options</param>
    public void Apply(SigningContext signatureResult, SignOptions  options)
    {
        // The context is expected to be a PdfSaveContext, because Document() is called directly on
        // the result of the as-cast.
        Document document = (signatureResult as PdfSaveContext).Document();
        if (document != null)
        {
            PdfSignTextOptions signTextOptions = options as PdfSignTextOptions;
            if (signTextOptions != null)
            {
                var annotationAppearance = (PdfTextAnnotationAppearance)null;
                // An appearance of any other type is ignored, and the annotation then takes all
                // its text fields from the option's Text.
                if (signTextOptions.Appearance != null && signTextOptions.Appearance is  PdfTextAnnotationAppearance)
                {
                    annotationAppearance = signTextOptions.Appearance as  PdfTextAnnotationAppearance;
                }

                // Each selected page gets its own new annotation. Pages are indexed with the page
                // number exactly as returned.
                foreach (var pageNumer in signTextOptions.GetPageNumbers(document.Pages.Count))
                {
                    DraneZo.Page page = document.Pages[pageNumer];
                    Annotation freeTextAnnotation = CreateAnnotation(page, signTextOptions, annotationAppearance);
                    page.Annotations.Add(freeTextAnnotation);
                    signatureResult.RaiseProgress();
                }
            }
        }
    }

    private Annotation CreateAnnotation(DraneZo.Page page, PdfSignTextOptions options, PdfTextAnnotationAppearance annotationAppearance)
    {
        PlacementLayout helper = new PlacementLayout(options, StampFactory.GetDefaultHeight(), StampFactory.GetDefaultWidth());
        // The flip flag is set on the layout before ComputeStampRect receives it, so the rectangle
        // is computed with it in place. The default stamp height and width are passed in when the
        // layout is built.
        helper.SetFlipped(true);
        // Create text marker
        DraneZo.Rectangle rectangle = StampFactory.ComputeStampRect(page, helper);
        DefaultAppearance appearance = new DefaultAppearance(options.Font.FontFamily, Convert.ToDouble(options.Font.FontSize), options.ForeColor);
        FreeTextAnnotation stampText = new FreeTextAnnotation(page, rectangle, appearance);
        // All three text fields start as the signing text; the appearance below may replace any of
        // them.
        stampText.Title = options.Text;
        stampText.Subject = options.Text;
        stampText.Contents = options.Text;
        stampText.Opacity = ImageConverter.GetOpacity(options);
        stampText.Color = SignFillHelper.ToPdfColor(options);
        if (annotationAppearance != null)
        {
            // Each field falls back to the signing text on its own. For example, an appearance
            // with Title "Approved" and empty Subject and Contents gives Title "Approved", while
            // Subject and Contents keep options.Text.
            stampText.Title = string.IsNullOrEmpty(annotationAppearance.Title) ? options.Text : annotationAppearance.Title;
            stampText.Subject = string.IsNullOrEmpty(annotationAppearance.Subject) ? options.Text : annotationAppearance.Subject;
            stampText.Contents = string.IsNullOrEmpty(annotationAppearance.Contents) ? options.Text : annotationAppearance.Contents;
            // A transparent border colour means no border is applied at all, so the other border
            // settings are then ignored.
            if (annotationAppearance.BorderColor != System.Drawing.Color.Transparent)
            {
                ApplyBorder(stampText, annotationAppearance);
            }
        }

        // An angle of 0 leaves the annotation's default rotation untouched.
        if (options.RotationAngle != 0)
        {
            stampText.Rotate = StampFactory.ToPdfRotation(options.RotationAngle);
        }

        stampText.TextStyle.HorizontalAlignment = AlignmentMapper.ToPdfHorizontalAlignment(options.TextHorizontalAlignment);
        return stampText;
    }

    /// <summary>
    /// Maps each style one to one; any value not listed falls back to Solid.
    /// </summary>
    private BorderStyle ToBorderStyle(GalnoRas.Signature.Domain.PdfTextAnnotationBorderStyle style)
    {
        var borderStyle = BorderStyle.Solid;
        switch (style)
        {
            case GalnoRas.Signature.Domain.PdfTextAnnotationBorderStyle.Solid:
                borderStyle = BorderStyle.Solid;
                break;
            case GalnoRas.Signature.Domain.PdfTextAnnotationBorderStyle.Dashed:
                borderStyle = BorderStyle.Dashed;
                break;
            case GalnoRas.Signature.Domain.PdfTextAnnotationBorderStyle.Beveled:
                borderStyle = BorderStyle.Beveled;
                break;
            case GalnoRas.Signature.Domain.PdfTextAnnotationBorderStyle.Inset:
                borderStyle = BorderStyle.Inset;
                break;
            case GalnoRas.Signature.Domain.PdfTextAnnotationBorderStyle.Underline:
                borderStyle = BorderStyle.Underline;
                break;
        }
        return borderStyle;
    }

    /// <summary>
    /// Only None and Cloudy are mapped; any other value yields None.
    /// </summary>
    private BorderEffect ToBorderEffect(GalnoRas.Signature.Domain.PdfTextAnnotationBorderEffect effect)
    {
        var borderEffect = BorderEffect.None;
        switch (effect)
        {
            case GalnoRas.Signature.Domain.PdfTextAnnotationBorderEffect.None:
                borderEffect = BorderEffect.None;
                break;
            case GalnoRas.Signature.Domain.PdfTextAnnotationBorderEffect.Cloudy:
                borderEffect = BorderEffect.Cloudy;
                break;
        }
        return borderEffect;
    }

    private Border ApplyBorder(Annotation annotation, PdfTextAnnotationAppearance options)
    {
        Border border = new Border(annotation);
        // The dash pattern is fixed at 1,1 whatever style is chosen.
        border.Dash = new Dash(1, 1);
        border.Effect = ToBorderEffect(options.BorderEffect);
        border.EffectIntensity = options.BorderEffectIntensity;
        border.Style = ToBorderStyle(options.BorderStyle);
        border.HCornerRadius = options.HCornerRadius;
        border.VCornerRadius = options.VCornerRadius;
        border.Width = options.BorderWidth;
        annotation.Border = border;
        // The border colour is set on the annotation's characteristics rather than on the Border
        // object, after the Border is attached.
        annotation.Characteristics.Border = options.BorderColor;
        return border;
    }
}
