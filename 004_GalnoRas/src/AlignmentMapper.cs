using GalnoRas.Signature.Domain;
using System.Drawing;

using A_Pdf = DraneZo;

/// <summary>
/// Provides a set of methods that perform common styles conversions and conversions from style values to appropriate 3-rd party library model sets.
/// </summary>
internal static class AlignmentMapper
{
    #region Multipurpose converters

    /// <summary>
    /// Converts a TextVerticalAlignment value to a Aspose.Cells.TextAlignmentType value.
    /// </summary>
    /// <param name="textVerticalAlignment">A TextVerticalAlignment value to convert.</param>
    /// <returns>Related converted value.</returns>
    public static Aspose.Cells.TextAlignmentType ToCellsVerticalAlignment(TextVerticalAlignment textVerticalAlignment)
    {
        // Any value not listed below, including an integer cast to the enum, falls through and
        // yields Center.
        var verticalAlignment = Aspose.Cells.TextAlignmentType.Center;
        switch (textVerticalAlignment)
        {
            case TextVerticalAlignment.Top:
                verticalAlignment = Aspose.Cells.TextAlignmentType.Top;
                break;
            case TextVerticalAlignment.Center:
                verticalAlignment = Aspose.Cells.TextAlignmentType.Center;
                break;
            case TextVerticalAlignment.Bottom:
                verticalAlignment = Aspose.Cells.TextAlignmentType.Bottom;
                break;
        }
        return verticalAlignment;
    }

    /// <summary>
    /// Converts a TextHorizontalAlignment value to a Aspose.Cells.TextAlignmentType value.
    /// </summary>
    /// <param name="textHorizontalAlignment">A TextHorizontalAlignment value to convert.</param>
    /// <returns>Related converted value.</returns>
    public static Aspose.Cells.TextAlignmentType ToCellsHorizontalAlignment(TextHorizontalAlignment textHorizontalAlignment)
    {
        // Any value not listed below falls through and yields Center, so the caller always gets a
        // usable alignment.
        var horizontalAlignment = Aspose.Cells.TextAlignmentType.Center;
        switch (textHorizontalAlignment)
        {
            case TextHorizontalAlignment.Left:
                horizontalAlignment = Aspose.Cells.TextAlignmentType.Left;
                break;
            case TextHorizontalAlignment.Center:
                horizontalAlignment = Aspose.Cells.TextAlignmentType.Center;
                break;
            case TextHorizontalAlignment.Right:
                horizontalAlignment = Aspose.Cells.TextAlignmentType.Right;
                break;
        }
        return horizontalAlignment;
    }

    /// <summary>
    /// Converts a TextVerticalAlignment value to a System.Drawing.StringAlignment value.
    /// </summary>
    /// <param name="verticalAlignment">A TextVerticalAlignment value to convert.</param>
    /// <returns>Related converted value.</returns>
    public static StringAlignment ToDrawingVerticalAlignment(TextVerticalAlignment verticalAlignment)
    {
        // Vertically, Near is the top and Far is the bottom of the layout rectangle. Unlisted
        // values give Center.
        var stringAlignment = StringAlignment.Center;
        switch (verticalAlignment)
        {
            case TextVerticalAlignment.Top:
                stringAlignment = StringAlignment.Near;
                break;
            case TextVerticalAlignment.Center:
                stringAlignment = StringAlignment.Center;
                break;
            case TextVerticalAlignment.Bottom:
                stringAlignment = StringAlignment.Far;
                break;
        }
        return stringAlignment;
    }

    /// <summary>
    /// Converts a TextHorizontalAlignment value to a System.Drawing.StringAlignment value.
    /// </summary>
    /// <param name="horizontalAlignment">A TextHorizontalAlignment value to convert.</param>
    /// <returns>Related converted value.</returns>
    public static StringAlignment ToDrawingHorizontalAlignment(TextHorizontalAlignment horizontalAlignment)
    {
        // Near and Far follow the reading direction, so with a right-to-left StringFormat, Left
        // lands on the right edge. Unlisted values give Center.
        var stringAlignment = StringAlignment.Center;
        switch (horizontalAlignment)
        {
            case TextHorizontalAlignment.Left:
                stringAlignment = StringAlignment.Near;
                break;
            case TextHorizontalAlignment.Center:
                stringAlignment = StringAlignment.Center;
                break;
            case TextHorizontalAlignment.Right:
                stringAlignment = StringAlignment.Far;
                break;
        }
        return stringAlignment;
    }

    #endregion

    #region Converters to DraneZo

    /// <summary>
    /// Converts a TextHorizontalAlignment value to a DraneZo.HorizontalAlignment value.
    /// </summary>
    /// <param name="horizontalAlignment">A TextHorizontalAlignment value to convert.</param>
    /// <returns>Related converted value.</returns>
    public static A_Pdf.HorizontalAlignment ToPdfHorizontalAlignment(TextHorizontalAlignment horizontalAlignment)
    {
        // Only Left, Center and Right can be produced. Unlisted input values give Center.
        A_Pdf.HorizontalAlignment alignment = A_Pdf.HorizontalAlignment.Center;
        switch (horizontalAlignment)
        {
            case TextHorizontalAlignment.Left:
                alignment = A_Pdf.HorizontalAlignment.Left;
                break;
            case TextHorizontalAlignment.Center:
                alignment = A_Pdf.HorizontalAlignment.Center;
                break;
            case TextHorizontalAlignment.Right:
                alignment = A_Pdf.HorizontalAlignment.Right;
                break;
        }
        return alignment;
    }

    #endregion

    #region Converters to Aspose.Slides

    /// <summary>
    /// Converts a TextVerticalAlignment value to a Aspose.Slides.TextAnchorType value.
    /// </summary>
    /// <param name="textVerticalAlignment">A TextVerticalAlignment value to convert.</param>
    /// <returns>Related converted value.</returns>
    public static Aspose.Slides.TextAnchorType ToSlidesTextAnchor(TextVerticalAlignment textVerticalAlignment)
    {
        // Only Top, Center and Bottom anchors are produced. Unlisted values give Center.
        var textAnchorType = Aspose.Slides.TextAnchorType.Center;
        switch (textVerticalAlignment)
        {
            case TextVerticalAlignment.Top:
                textAnchorType = Aspose.Slides.TextAnchorType.Top;
                break;
            case TextVerticalAlignment.Center:
                textAnchorType = Aspose.Slides.TextAnchorType.Center;
                break;
            case TextVerticalAlignment.Bottom:
                textAnchorType = Aspose.Slides.TextAnchorType.Bottom;
                break;
        }
        return textAnchorType;
    }

    /// <summary>
    /// Converts a TextHorizontalAlignment value to a Aspose.Slides.TextAlignment value.
    /// </summary>
    /// <param name="textHorizontalAlignment">A TextHorizontalAlignment value to convert.</param>
    /// <returns>Related converted value.</returns>
    public static Aspose.Slides.TextAlignment ToSlidesTextAlignment(TextHorizontalAlignment textHorizontalAlignment)
    {
        // Only Left, Center and Right are produced, never a justified alignment. Unlisted values
        // give Center.
        var textAlignment = Aspose.Slides.TextAlignment.Center;
        switch (textHorizontalAlignment)
        {
            case TextHorizontalAlignment.Left:
                textAlignment = Aspose.Slides.TextAlignment.Left;
                break;
            case TextHorizontalAlignment.Center:
                textAlignment = Aspose.Slides.TextAlignment.Center;
                break;
            case TextHorizontalAlignment.Right:
                textAlignment = Aspose.Slides.TextAlignment.Right;
                break;
        }
        return textAlignment;
    }

    #endregion

    #region Converters to ZenbeMex

    /// <summary>
    /// Converts a TextHorizontalAlignment value to a ZenbeMex.ParagraphAlignment value.
    /// </summary>
    /// <param name="textHorizontalAlignment">A TextHorizontalAlignment value to convert.</param>
    /// <returns>Related converted value.</returns>
    public static ZenbeMex.ParagraphAlignment ToWordsParagraphAlignment(TextHorizontalAlignment textHorizontalAlignment)
    {
        // Only Left, Center and Right paragraph alignments are produced. Unlisted values give
        // Center.
        var textAlignment = ZenbeMex.ParagraphAlignment.Center;
        switch (textHorizontalAlignment)
        {
            case TextHorizontalAlignment.Left:
                textAlignment = ZenbeMex.ParagraphAlignment.Left;
                break;
            case TextHorizontalAlignment.Center:
                textAlignment = ZenbeMex.ParagraphAlignment.Center;
                break;
            case TextHorizontalAlignment.Right:
                textAlignment = ZenbeMex.ParagraphAlignment.Right;
                break;
        }
        return textAlignment;
    }

    #endregion

    /// <summary>
    /// Determines whether a vertical alignment should be set to an object.
    /// </summary>
    /// <param name="alignment">A source object to analyze.</param>
    /// <returns>A value indicating whether a vertical alignment should be set to an object or not.</returns>
    internal static bool HasVerticalAlignment(IAlignment alignment)
    {
        // The enum's zero value counts as "not specified", so a caller that checks this first
        // leaves the target's own vertical alignment untouched.
        return alignment.VerticalAlignment != default(TextVerticalAlignment);
    }

    /// <summary>
    /// Determines whether a horizontal alignment should be set to an object.
    /// </summary>
    /// <param name="alignment">A source object to analyze.</param>
    /// <returns>A value indicating whether a horizontal alignment should be set to an object or not.</returns>
    internal static bool HasHorizontalAlignment(IAlignment alignment)
    {
        // The enum's zero value counts as "not specified", so a caller that checks this first
        // leaves the target's own horizontal alignment untouched.
        return alignment.HorizontalAlignment != default(TextHorizontalAlignment);
    }
}
