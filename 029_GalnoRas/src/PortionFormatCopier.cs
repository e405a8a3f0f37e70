/*
 * PortionFormatCopier builds a new Aspose.Slides Portion whose formatting copies a source
 * portion's. ClonePortion creates the empty portion, and CopyFormat assigns properties from the
 * source format one group at a time. These groups are the four font slots and the scalar text
 * settings, the highlight colour, then the fill. The fill details copied depend on the source fill
 * type. Last come the click and mouse-over hyperlinks, each rebuilt as a new Hyperlink. Source
 * text is not copied, only formatting.
 */
using Aspose.Slides;

internal static class PortionFormatCopier
{
    /// <summary>
    /// A null source gives null. Otherwise the result is a fresh Portion attached to nothing,
    /// carrying the copied format.
    /// </summary>
    internal static IPortion ClonePortion(IPortion source)
    {
        if (source == null)
        {
            return null;
        }

        Portion portion = new Portion();
        CopyFormat(((IPortion)portion).PortionFormat, source.PortionFormat);
        return portion;
    }

    /// <summary>
    /// Assignments run in a fixed order, and the fill type is set before the fill detail that
    /// belongs to it.
    /// </summary>
    private static void CopyFormat(IPortionFormat target, IPortionFormat source)
    {
        // A null on either side leaves the target unchanged rather than throwing.
        if (target == null || source == null)
        {
            return;
        }

        ((IBasePortionFormat)target).LatinFont = ((IBasePortionFormat)source).LatinFont;
        ((IBasePortionFormat)target).EastAsianFont = ((IBasePortionFormat)source).EastAsianFont;
        ((IBasePortionFormat)target).ComplexScriptFont = ((IBasePortionFormat)source).ComplexScriptFont;
        ((IBasePortionFormat)target).SymbolFont = ((IBasePortionFormat)source).SymbolFont;
        ((IBasePortionFormat)target).FontHeight = ((IBasePortionFormat)source).FontHeight;
        ((IBasePortionFormat)target).FontBold = ((IBasePortionFormat)source).FontBold;
        ((IBasePortionFormat)target).FontItalic = ((IBasePortionFormat)source).FontItalic;
        ((IBasePortionFormat)target).FontUnderline = ((IBasePortionFormat)source).FontUnderline;
        ((IBasePortionFormat)target).StrikethroughType = ((IBasePortionFormat)source).StrikethroughType;
        ((IBasePortionFormat)target).TextCapType = ((IBasePortionFormat)source).TextCapType;
        ((IBasePortionFormat)target).Escapement = ((IBasePortionFormat)source).Escapement;
        ((IBasePortionFormat)target).Spacing = ((IBasePortionFormat)source).Spacing;
        ((IBasePortionFormat)target).KerningMinimalSize = ((IBasePortionFormat)source).KerningMinimalSize;
        ((IBasePortionFormat)target).LanguageId = ((IBasePortionFormat)source).LanguageId;
        ((IBasePortionFormat)target).AlternativeLanguageId = ((IBasePortionFormat)source).AlternativeLanguageId;
        ((IBasePortionFormat)target).HighlightColor.Color = ((IBasePortionFormat)source).HighlightColor.Color;
        ((IBasePortionFormat)target).FillFormat.FillType = ((IBasePortionFormat)source).FillFormat.FillType;
        // The target fill type has just been set to the source's. Only the sub-format matching
        // that type is copied. Types with no case here, such as no fill, copy nothing beyond the
        // type.
        switch (((IBasePortionFormat)source).FillFormat.FillType)
        {
            // A solid fill needs only its colour.
            case FillType.Solid:
                ((IBasePortionFormat)target).FillFormat.SolidFillColor.Color = ((IBasePortionFormat)source).FillFormat.SolidFillColor.Color;
                break;
            // The shape and direction are copied first, then the stops.
            case FillType.Gradient:
                ((IBasePortionFormat)target).FillFormat.GradientFormat.GradientShape = ((IBasePortionFormat)source).FillFormat.GradientFormat.GradientShape;
                ((IBasePortionFormat)target).FillFormat.GradientFormat.GradientDirection = ((IBasePortionFormat)source).FillFormat.GradientFormat.GradientDirection;
                // The target's stops are replaced only when the source has at least one. An empty
                // or null source stop list leaves the target stops as they were.
                if (((IBasePortionFormat)source).FillFormat.GradientFormat.GradientStops != null && ((IBasePortionFormat)source).FillFormat.GradientFormat.GradientStops.Count > 0)
                {
                    ((IBasePortionFormat)target).FillFormat.GradientFormat.GradientStops.Clear();
                    // Each stop is re-added by position and resolved colour. For example, stops at
                    // 0 and 1 give two new target stops at the same positions.
                    foreach (IGradientStop gradientStop in (System.Collections.IEnumerable)((IBasePortionFormat)source).FillFormat.GradientFormat.GradientStops)
                    {
                        ((IBasePortionFormat)target).FillFormat.GradientFormat.GradientStops.Add(gradientStop.Position, gradientStop.Color.Color);
                    }
                }

                break;
            // The pattern style and both of its colours are copied.
            case FillType.Pattern:
                ((IBasePortionFormat)target).FillFormat.PatternFormat.PatternStyle = ((IBasePortionFormat)source).FillFormat.PatternFormat.PatternStyle;
                ((IBasePortionFormat)target).FillFormat.PatternFormat.BackColor.Color = ((IBasePortionFormat)source).FillFormat.PatternFormat.BackColor.Color;
                ((IBasePortionFormat)target).FillFormat.PatternFormat.ForeColor.Color = ((IBasePortionFormat)source).FillFormat.PatternFormat.ForeColor.Color;
                break;
            // Only the fill mode, tile flip and DPI are copied here. The picture itself is not.
            case FillType.Picture:
                ((IBasePortionFormat)target).FillFormat.PictureFillFormat.PictureFillMode = ((IBasePortionFormat)source).FillFormat.PictureFillFormat.PictureFillMode;
                ((IBasePortionFormat)target).FillFormat.PictureFillFormat.TileFlip = ((IBasePortionFormat)source).FillFormat.PictureFillFormat.TileFlip;
                ((IBasePortionFormat)target).FillFormat.PictureFillFormat.Dpi = ((IBasePortionFormat)source).FillFormat.PictureFillFormat.Dpi;
                break;
        }

        // A new Hyperlink is built from the source's external URL, and its other settings are then
        // copied onto it. When the source has no click hyperlink, the target's is left untouched.
        if (((IHyperlinkContainer)source).HyperlinkClick != null)
        {
            ((IHyperlinkContainer)target).HyperlinkClick = new Hyperlink(((IHyperlinkContainer)source).HyperlinkClick.ExternalUrl);
            ((IHyperlinkContainer)target).HyperlinkClick.TargetFrame = ((IHyperlinkContainer)source).HyperlinkClick.TargetFrame;
            ((IHyperlinkContainer)target).HyperlinkClick.Tooltip = ((IHyperlinkContainer)source).HyperlinkClick.Tooltip;
            ((IHyperlinkContainer)target).HyperlinkClick.History = ((IHyperlinkContainer)source).HyperlinkClick.History;
            ((IHyperlinkContainer)target).HyperlinkClick.StopSoundOnClick = ((IHyperlinkContainer)source).HyperlinkClick.StopSoundOnClick;
            ((IHyperlinkContainer)target).HyperlinkClick.HighlightClick = ((IHyperlinkContainer)source).HyperlinkClick.HighlightClick;
        }

        // The mouse-over hyperlink uses the same rebuild-then-copy steps as the click hyperlink.
        if (((IHyperlinkContainer)source).HyperlinkMouseOver != null)
        {
            ((IHyperlinkContainer)target).HyperlinkMouseOver = new Hyperlink(((IHyperlinkContainer)source).HyperlinkMouseOver.ExternalUrl);
            ((IHyperlinkContainer)target).HyperlinkMouseOver.TargetFrame = ((IHyperlinkContainer)source).HyperlinkMouseOver.TargetFrame;
            ((IHyperlinkContainer)target).HyperlinkMouseOver.Tooltip = ((IHyperlinkContainer)source).HyperlinkMouseOver.Tooltip;
            ((IHyperlinkContainer)target).HyperlinkMouseOver.History = ((IHyperlinkContainer)source).HyperlinkMouseOver.History;
            ((IHyperlinkContainer)target).HyperlinkMouseOver.StopSoundOnClick = ((IHyperlinkContainer)source).HyperlinkMouseOver.StopSoundOnClick;
            ((IHyperlinkContainer)target).HyperlinkMouseOver.HighlightClick = ((IHyperlinkContainer)source).HyperlinkMouseOver.HighlightClick;
        }
    }
}
