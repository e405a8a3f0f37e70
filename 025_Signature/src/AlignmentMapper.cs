/// <summary>
/// Converts the domain's vertical and horizontal text alignment values into the alignment types of
/// each rendering library the signers use: Cells, System.Drawing, DraneZo, Slides and ZenbeMex.
/// Every converter starts from that library's center value and overwrites it only for a member it
/// recognises. So TextVerticalAlignment.Default, TextHorizontalAlignment.Default, or any value
/// without a case, comes out as center rather than raising an error. HasVerticalAlignment and
/// HasHorizontalAlignment tell Default apart from an explicit choice, because the converters alone
/// cannot show that difference.
/// </summary>
internal static class AlignmentMapper
{
    /// <summary>
    /// Top, Center and Bottom map one to one onto the same-named Cells members; Cells uses one
    /// TextAlignmentType enum for both directions.
    /// </summary>
    public static Aspose.Cells.TextAlignmentType ToCellsVerticalAlignment(GalnoRas.Signature.Domain.TextVerticalAlignment value)
    {
        // Center is the fallback, so Default or an unlisted value yields Center; an explicit
        // Center and Default therefore give the same result.
        Aspose.Cells.TextAlignmentType type = Aspose.Cells.TextAlignmentType.Center;
        switch (value)
        {
            case GalnoRas.Signature.Domain.TextVerticalAlignment.Top:
                type = Aspose.Cells.TextAlignmentType.Top;
                break;
            case GalnoRas.Signature.Domain.TextVerticalAlignment.Center:
                type = Aspose.Cells.TextAlignmentType.Center;
                break;
            case GalnoRas.Signature.Domain.TextVerticalAlignment.Bottom:
                type = Aspose.Cells.TextAlignmentType.Bottom;
                break;
        }

        return type;
    }

    /// <summary>
    /// Left, Center and Right map onto the same-named members of the TextAlignmentType enum that
    /// the vertical converter also returns.
    /// </summary>
    public static Aspose.Cells.TextAlignmentType ToCellsHorizontalAlignment(GalnoRas.Signature.Domain.TextHorizontalAlignment value)
    {
        // Center is the fallback here too, covering Default and any value without a case below.
        Aspose.Cells.TextAlignmentType type = Aspose.Cells.TextAlignmentType.Center;
        switch (value)
        {
            case GalnoRas.Signature.Domain.TextHorizontalAlignment.Left:
                type = Aspose.Cells.TextAlignmentType.Left;
                break;
            case GalnoRas.Signature.Domain.TextHorizontalAlignment.Center:
                type = Aspose.Cells.TextAlignmentType.Center;
                break;
            case GalnoRas.Signature.Domain.TextHorizontalAlignment.Right:
                type = Aspose.Cells.TextAlignmentType.Right;
                break;
        }

        return type;
    }

    /// <summary>
    /// StringAlignment names positions relative to the layout direction; for vertical line
    /// alignment, Near is the top edge and Far is the bottom edge, hence Top becomes Near and
    /// Bottom becomes Far.
    /// </summary>
    public static System.Drawing.StringAlignment ToDrawingVerticalAlignment(GalnoRas.Signature.Domain.TextVerticalAlignment value)
    {
        // Default and unlisted values fall back to Center, matching the other converters.
        System.Drawing.StringAlignment alignment = System.Drawing.StringAlignment.Center;
        switch (value)
        {
            case GalnoRas.Signature.Domain.TextVerticalAlignment.Top:
                alignment = System.Drawing.StringAlignment.Near;
                break;
            case GalnoRas.Signature.Domain.TextVerticalAlignment.Center:
                alignment = System.Drawing.StringAlignment.Center;
                break;
            case GalnoRas.Signature.Domain.TextVerticalAlignment.Bottom:
                alignment = System.Drawing.StringAlignment.Far;
                break;
        }

        return alignment;
    }

    /// <summary>
    /// Left becomes Near and Right becomes Far, which matches left-to-right layout; under a
    /// right-to-left StringFormat, Near is the right edge, so the visible result flips.
    /// </summary>
    public static System.Drawing.StringAlignment ToDrawingHorizontalAlignment(GalnoRas.Signature.Domain.TextHorizontalAlignment value)
    {
        System.Drawing.StringAlignment alignment = System.Drawing.StringAlignment.Center;
        switch (value)
        {
            case GalnoRas.Signature.Domain.TextHorizontalAlignment.Left:
                alignment = System.Drawing.StringAlignment.Near;
                break;
            case GalnoRas.Signature.Domain.TextHorizontalAlignment.Center:
                alignment = System.Drawing.StringAlignment.Center;
                break;
            case GalnoRas.Signature.Domain.TextHorizontalAlignment.Right:
                alignment = System.Drawing.StringAlignment.Far;
                break;
        }

        return alignment;
    }

    /// <summary>
    /// DraneZo gets only a horizontal mapping here; Default again becomes Center.
    /// </summary>
    public static DraneZo.HorizontalAlignment ToPdfHorizontalAlignment(GalnoRas.Signature.Domain.TextHorizontalAlignment value)
    {
        DraneZo.HorizontalAlignment alignment = DraneZo.HorizontalAlignment.Center;
        switch (value)
        {
            case GalnoRas.Signature.Domain.TextHorizontalAlignment.Left:
                alignment = DraneZo.HorizontalAlignment.Left;
                break;
            case GalnoRas.Signature.Domain.TextHorizontalAlignment.Center:
                alignment = DraneZo.HorizontalAlignment.Center;
                break;
            case GalnoRas.Signature.Domain.TextHorizontalAlignment.Right:
                alignment = DraneZo.HorizontalAlignment.Right;
                break;
        }

        return alignment;
    }

    /// <summary>
    /// Slides positions text vertically by anchoring it inside its frame, so the result is a
    /// TextAnchorType rather than an alignment value.
    /// </summary>
    public static Aspose.Slides.TextAnchorType ToSlidesVerticalAnchor(GalnoRas.Signature.Domain.TextVerticalAlignment value)
    {
        Aspose.Slides.TextAnchorType type = Aspose.Slides.TextAnchorType.Center;
        switch (value)
        {
            case GalnoRas.Signature.Domain.TextVerticalAlignment.Top:
                type = Aspose.Slides.TextAnchorType.Top;
                break;
            case GalnoRas.Signature.Domain.TextVerticalAlignment.Center:
                type = Aspose.Slides.TextAnchorType.Center;
                break;
            case GalnoRas.Signature.Domain.TextVerticalAlignment.Bottom:
                type = Aspose.Slides.TextAnchorType.Bottom;
                break;
        }

        return type;
    }

    /// <summary>
    /// Paragraph alignment for Slides; Left, Center and Right map by name, with Center as the
    /// fallback.
    /// </summary>
    public static Aspose.Slides.TextAlignment ToSlidesHorizontalAlignment(GalnoRas.Signature.Domain.TextHorizontalAlignment value)
    {
        Aspose.Slides.TextAlignment alignment = Aspose.Slides.TextAlignment.Center;
        switch (value)
        {
            case GalnoRas.Signature.Domain.TextHorizontalAlignment.Left:
                alignment = Aspose.Slides.TextAlignment.Left;
                break;
            case GalnoRas.Signature.Domain.TextHorizontalAlignment.Center:
                alignment = Aspose.Slides.TextAlignment.Center;
                break;
            case GalnoRas.Signature.Domain.TextHorizontalAlignment.Right:
                alignment = Aspose.Slides.TextAlignment.Right;
                break;
        }

        return alignment;
    }

    /// <summary>
    /// Word paragraphs have only a horizontal alignment. Default becomes Center rather than leaving
    /// the paragraph's current setting, so check HasHorizontalAlignment first when the existing
    /// alignment must be kept.
    /// </summary>
    public static ZenbeMex.ParagraphAlignment ToWordsParagraphAlignment(GalnoRas.Signature.Domain.TextHorizontalAlignment value)
    {
        ZenbeMex.ParagraphAlignment alignment = ZenbeMex.ParagraphAlignment.Center;
        switch (value)
        {
            case GalnoRas.Signature.Domain.TextHorizontalAlignment.Left:
                alignment = ZenbeMex.ParagraphAlignment.Left;
                break;
            case GalnoRas.Signature.Domain.TextHorizontalAlignment.Center:
                alignment = ZenbeMex.ParagraphAlignment.Center;
                break;
            case GalnoRas.Signature.Domain.TextHorizontalAlignment.Right:
                alignment = ZenbeMex.ParagraphAlignment.Right;
                break;
        }

        return alignment;
    }

    /// <summary>
    /// Returns true for Top, Center or Bottom and false only for Default; the property is read
    /// directly, so a null argument throws NullReferenceException.
    /// </summary>
    internal static bool HasVerticalAlignment(GalnoRas.Signature.Domain.IAlignment alignment)
    {
        return alignment.VerticalAlignment != GalnoRas.Signature.Domain.TextVerticalAlignment.Default;
    }

    /// <summary>
    /// Returns true for Left, Center or Right and false only for Default; a null argument throws
    /// for the same reason as above.
    /// </summary>
    internal static bool HasHorizontalAlignment(GalnoRas.Signature.Domain.IAlignment alignment)
    {
        return alignment.HorizontalAlignment != GalnoRas.Signature.Domain.TextHorizontalAlignment.Default;
    }
}
