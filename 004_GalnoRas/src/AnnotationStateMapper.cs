/*
 * Copies text and formatting in both directions between Aspose.Slides paragraphs and portions and
 * the plain DefaultParagraphState and DefaultPortionState objects. The Read methods fill a
 * caller-supplied state from a live slide element, storing enums as ints and colors as ARGB ints.
 * The Apply methods write a state back and set only the values the state actually holds. Tri-state
 * NullableBool flags are flattened to bool, so only an explicit True survives a round trip.
 */
using System.Drawing;
using Aspose.Slides;
using GalnoRas.Annotation.Projects.Slides.Models;

internal static class AnnotationStateMapper
{
    /// <summary>
    /// Fills the state in place from the paragraph's text and ParagraphFormat, overwriting its
    /// numeric fields unconditionally.
    /// </summary>
    internal static void ReadParagraphState(IParagraph paragraph, DefaultParagraphState state)
    {
        state.ParagraphText = paragraph.Text;
        state.Depth = paragraph.ParagraphFormat.Depth;
        // Alignment is stored as its integer enum value and cast back to TextAlignment in
        // ApplyParagraphState.
        state.TextAligment = (int)paragraph.ParagraphFormat.Alignment;
        state.TabSize = paragraph.ParagraphFormat.DefaultTabSize;
        state.FontAlignment = (int)paragraph.ParagraphFormat.FontAlignment;
        state.Indent = paragraph.ParagraphFormat.Indent;
        state.MarginLeft = paragraph.ParagraphFormat.MarginLeft;
        state.MarginRight = paragraph.ParagraphFormat.MarginRight;
        state.SpaceAfter = paragraph.ParagraphFormat.SpaceAfter;
        state.SpaceBefore = paragraph.ParagraphFormat.SpaceBefore;
        state.SpaceWithin = paragraph.ParagraphFormat.SpaceWithin;

        // Only NullableBool.True sets a flag. False and NotDefined both leave the state's existing
        // bool untouched, so a state that was already populated keeps its earlier value.
        if (paragraph.ParagraphFormat.EastAsianLineBreak == NullableBool.True)
            state.EastAsianLineBreak = true;
        if (paragraph.ParagraphFormat.HangingPunctuation == NullableBool.True)
            state.HangingPunctuation = true;
        if (paragraph.ParagraphFormat.LatinLineBreak == NullableBool.True)
            state.LatinLineBreak = true;
        if (paragraph.ParagraphFormat.RightToLeft == NullableBool.True)
            state.RightToLeft = true;
    }

    internal static void ReadPortionState(IPortion portion, DefaultPortionState state)
    {
        // ToArgb packs the color into one int with alpha in the top byte. ApplyPortionState
        // restores it with Color.FromArgb.
        state.FontColor = portion.PortionFormat.FillFormat.SolidFillColor.Color.ToArgb();
        state.HighlightColor = portion.PortionFormat.HighlightColor.Color.ToArgb();
        state.UnderlineType = (int)portion.PortionFormat.FontUnderline;
        state.StrikeoutType = (int)portion.PortionFormat.StrikethroughType;
        state.PortionText = portion.Text;
        state.FillType = (int)portion.PortionFormat.FillFormat.FillType;
        state.FontHeight = portion.PortionFormat.FontHeight;
        state.Spacing = portion.PortionFormat.Spacing;

        if (portion.PortionFormat.FontBold == NullableBool.True)
            state.FontBold = true;
        if (portion.PortionFormat.FontItalic == NullableBool.True)
            state.FontItalic = true;
        // Font family and URL are copied only when the LatinFont or HyperlinkClick object exists;
        // otherwise those state fields keep their prior values.
        if (portion.PortionFormat.LatinFont != null)
            state.FontFamily = portion.PortionFormat.LatinFont.FontName;
        if (portion.PortionFormat.HyperlinkClick != null)
            state.Url = portion.PortionFormat.HyperlinkClick.ExternalUrl;
    }

    /// <summary>
    /// Writes each present state value onto the portion. Null or absent values leave the portion's
    /// current formatting as it is.
    /// </summary>
    internal static void ApplyPortionState(IPortion portion, DefaultPortionState state)
    {
        if (state.UnderlineType.HasValue)
            portion.PortionFormat.FontUnderline = (TextUnderlineType)state.UnderlineType.Value;
        if (state.StrikeoutType.HasValue)
            portion.PortionFormat.StrikethroughType = (TextStrikethroughType)state.StrikeoutType.Value;
        if (state.FontColor.HasValue)
            portion.PortionFormat.FillFormat.SolidFillColor.Color = Color.FromArgb(state.FontColor.Value);
        if (state.HighlightColor.HasValue)
            portion.PortionFormat.HighlightColor.Color = Color.FromArgb(state.HighlightColor.Value);
        if (state.FillType.HasValue)
            portion.PortionFormat.FillFormat.FillType = (FillType)state.FillType.Value;
        // Bold and italic are only ever switched on here. A false flag does not reset a portion
        // that is already bold or italic.
        if (state.FontBold)
            portion.PortionFormat.FontBold = NullableBool.True;
        if (state.FontItalic)
            portion.PortionFormat.FontItalic = NullableBool.True;
        if (state.FontHeight.HasValue)
            portion.PortionFormat.FontHeight = state.FontHeight.Value;
        if (state.Spacing.HasValue)
            portion.PortionFormat.Spacing = state.Spacing.Value;
        // Setting Text replaces the portion's text; a null PortionText keeps the existing text.
        if (state.PortionText != null)
            portion.Text = state.PortionText;
        if (state.FontFamily != null)
            portion.PortionFormat.LatinFont = new FontData(state.FontFamily);

        // Unlike the other fields, the hyperlink is always written, so a null Url clears any click
        // hyperlink already on the portion.
        portion.PortionFormat.HyperlinkClick = state.Url != null ? new Hyperlink(state.Url) : null;
    }

    /// <summary>
    /// Mirrors ReadParagraphState: the text is set first, then each format value that the state
    /// holds.
    /// </summary>
    internal static void ApplyParagraphState(IParagraph paragraph, DefaultParagraphState state)
    {
        if (state.ParagraphText != null)
            paragraph.Text = state.ParagraphText;
        if (state.TextAligment.HasValue)
            paragraph.ParagraphFormat.Alignment = (TextAlignment)state.TextAligment.Value;
        if (state.TabSize.HasValue)
            paragraph.ParagraphFormat.DefaultTabSize = state.TabSize.Value;
        if (state.Depth.HasValue)
            paragraph.ParagraphFormat.Depth = state.Depth.Value;
        // The four line-break and direction flags can only become True here; a false flag leaves
        // the paragraph's setting unchanged.
        if (state.EastAsianLineBreak)
            paragraph.ParagraphFormat.EastAsianLineBreak = NullableBool.True;
        if (state.FontAlignment.HasValue)
            paragraph.ParagraphFormat.FontAlignment = (FontAlignment)state.FontAlignment.Value;
        if (state.HangingPunctuation)
            paragraph.ParagraphFormat.HangingPunctuation = NullableBool.True;
        if (state.Indent.HasValue)
            paragraph.ParagraphFormat.Indent = state.Indent.Value;
        if (state.LatinLineBreak)
            paragraph.ParagraphFormat.LatinLineBreak = NullableBool.True;
        if (state.MarginLeft.HasValue)
            paragraph.ParagraphFormat.MarginLeft = state.MarginLeft.Value;
        if (state.MarginRight.HasValue)
            paragraph.ParagraphFormat.MarginRight = state.MarginRight.Value;
        if (state.RightToLeft)
            paragraph.ParagraphFormat.RightToLeft = NullableBool.True;
        if (state.SpaceAfter.HasValue)
            paragraph.ParagraphFormat.SpaceAfter = state.SpaceAfter.Value;
        if (state.SpaceBefore.HasValue)
            paragraph.ParagraphFormat.SpaceBefore = state.SpaceBefore.Value;
        if (state.SpaceWithin.HasValue)
            paragraph.ParagraphFormat.SpaceWithin = state.SpaceWithin.Value;
    }
}
