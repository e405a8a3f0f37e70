/*
 * Turns a slide paragraph's effective formatting into a collection of CSS declarations: text
 * alignment, top and bottom margins from the space before and after, left and right margins,
 * first-line indent and line height. Lengths are written as pixel values, and NaN fields are
 * skipped.
 */
using System;
using ASSlide = Aspose.Slides;

internal static class ParagraphConverter {
    internal static DeclarationCollection ConvertParagraph(ASSlide.IParagraphFormatEffectiveData paragraphFormat,
            ASSlide.IBasePortionFormat portionFormat) {
        DeclarationCollection declarations = new DeclarationCollection();

        ASSlide.TextAlignment alignment = paragraphFormat.Alignment;

        // NotDefined, Distributed and JustifyLow add no alignment; a value outside the enum
        // throws.
        switch (alignment) {
            case ASSlide.TextAlignment.NotDefined:
                break;
            case ASSlide.TextAlignment.Left:
                declarations.AddOrReplace(TextAlignDeclarations.Left);
                break;
            case ASSlide.TextAlignment.Right:
                declarations.AddOrReplace(TextAlignDeclarations.Right);
                break;
            case ASSlide.TextAlignment.Center:
                declarations.AddOrReplace(TextAlignDeclarations.Center);
                break;
            case ASSlide.TextAlignment.Justify:
                declarations.AddOrReplace(TextAlignDeclarations.Justify);
                break;
            case ASSlide.TextAlignment.Distributed:
            case ASSlide.TextAlignment.JustifyLow:
                break;
            default:
                throw new ArgumentOutOfRangeException("alignment");
        }

        // A positive spacing is read as a percentage of the font height, so SpaceBefore 50 with a
        // 20 px font gives a 10 px top margin. A flagged length equal to the font height is added
        // alongside it.
        if (paragraphFormat.SpaceBefore > 0) {
            float fontHeight;
            // The portion's font height wins when a portion is given and its height is a number;
            // otherwise the paragraph's default portion height is used.
            if (portionFormat != null && !float.IsNaN(portionFormat.FontHeight)) {
                fontHeight = portionFormat.FontHeight;
            } else {
                fontHeight = paragraphFormat.DefaultPortionFormat.FontHeight;
            }

            float height = fontHeight;

            declarations.AddOrReplace(new FlaggedValue<LengthValue2>(LengthValue2.FromUnit(CssLength2.Create(height, CssLength2.Unit.Pixel)), false));
            declarations.AddOrReplace(MarginTopProperty.FromRaw(CssLength2.Create(
                paragraphFormat.SpaceBefore * height / 100, CssLength2.Unit.Pixel)));
        }

        else if (!float.IsNaN(paragraphFormat.SpaceBefore)) {
            // Zero or negative spacing is negated into pixels, so -12 gives 12 px and 0 gives 0
            // px. NaN fails both this test and the one above, so it adds nothing.
            declarations.AddOrReplace(MarginTopProperty.FromRaw(CssLength2.Create(
                paragraphFormat.SpaceBefore * -1, CssLength2.Unit.Pixel)));
        }

        // Same rule and font-height fallback as the top margin, applied to SpaceAfter for the
        // bottom margin.
        if (paragraphFormat.SpaceAfter > 0) {
            float fontHeight;
            if (portionFormat != null && !float.IsNaN(portionFormat.FontHeight)) {
                fontHeight = portionFormat.FontHeight;
            } else {
                fontHeight = paragraphFormat.DefaultPortionFormat.FontHeight;
            }

            float height = fontHeight;

            declarations.AddOrReplace(new FlaggedValue<LengthValue2>(LengthValue2.FromUnit(CssLength2.Create(
                height, CssLength2.Unit.Pixel)), false));

            declarations.AddOrReplace(MarginBottomProperty.FromLength(CssLength2.Create(
                paragraphFormat.SpaceAfter * height / 100, CssLength2.Unit.Pixel)));
        }

        else if (!float.IsNaN(paragraphFormat.SpaceAfter)) {
            declarations.AddOrReplace(MarginBottomProperty.FromLength(CssLength2.Create(
                paragraphFormat.SpaceAfter * -1, CssLength2.Unit.Pixel)));
        }

        // Left and right margins and the indent are copied unchanged as pixel lengths whenever
        // they are numbers.
        if (!float.IsNaN(paragraphFormat.MarginRight)) {
            declarations.AddOrReplace(MarginRightValue.FromCode(CssLength2.Create(paragraphFormat.MarginRight, CssLength2.Unit.Pixel)));
        }

        if (!float.IsNaN(paragraphFormat.MarginLeft)) {
            declarations.AddOrReplace(MarginLeftValue.FromRawValue(CssLength2.Create(paragraphFormat.MarginLeft, CssLength2.Unit.Pixel)));
        }

        if (!float.IsNaN(paragraphFormat.Indent)) {
            declarations.AddOrReplace(TextIndentValue.FromReference(CssLength2.Create(paragraphFormat.Indent, CssLength2.Unit.Pixel)));
        }

        if (!float.IsNaN(paragraphFormat.SpaceWithin)) {
            // A negative SpaceWithin is an absolute height negated into pixels (-18 gives 18 px).
            // Zero or positive is a percentage turned into a unitless factor (150 gives 1.5).
            declarations.AddOrReplace(paragraphFormat.SpaceWithin < 0
                    ? LineHeightValue.CreateFromUnit(CssLength2.Create(
                        paragraphFormat.SpaceWithin * -1, CssLength2.Unit.Pixel))
                    : LineHeightValue.CreateFromUnit(CssLength2.Create(
                        paragraphFormat.SpaceWithin / 100, CssLength2.Unit.None)));
        }

        return declarations;
    }
}
