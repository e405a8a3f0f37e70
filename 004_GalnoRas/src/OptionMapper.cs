using GalnoRas.Merger.Domain.Options;

using ZenbeMex.Saving;


/// <summary>
/// The mappings provider class.
/// </summary>
internal static class OptionMapper
{
    /// <summary>
    /// Maps the preview mode to the image format.
    /// </summary>
    /// <param name="mode">The mode value.</param>
    public static FormatKind2 MapPreviewMode(PreviewMode mode)
    {
        // Only JPEG and BMP map explicitly; every other value, including values added to the enum
        // later, becomes PNG.
        switch (mode)
        {
            case PreviewMode.JPEG:
                return FormatKind2.Jpeg;
            case PreviewMode.BMP:
                return FormatKind2.Bmp;
            default:
                return FormatKind2.Png;
        }
    }

    /// <summary>
    /// Maps the split mode.
    /// </summary>
    /// <param name="mode">The mode value.</param>
    public static SplitKind MapSplitMode(SplitMode mode)
    {
        // Anything other than Pages, including unknown values, falls back to interval splitting.
        switch (mode)
        {
            case SplitMode.Pages:
                return SplitKind.Pages;
            default:
                return SplitKind.Interval;
        }
    }

    /// <summary>
    /// Maps the text split mode.
    /// </summary>
    /// <param name="mode">The mode value.</param>
    public static SpacingMode MapTextSplitMode(TextSplitMode mode)
    {
        // Anything other than Lines, including unknown values, falls back to interval spacing.
        switch (mode)
        {
            case TextSplitMode.Lines:
                return SpacingMode.Lines;
            default:
                return SpacingMode.Interval;
        }
    }

    /// <summary>
    /// Maps the orientation mode.
    /// </summary>
    /// <param name="mode">The mode value.</param>
    public static PageOrientation3 MapOrientationMode(GalnoRas.Merger.Domain.Options.OrientationMode mode)
    {
        // Unknown values fall back to portrait, the same as an explicit Portrait.
        switch (mode)
        {
            case GalnoRas.Merger.Domain.Options.OrientationMode.Portrait:
                return PageOrientation3.Portrait;
            case GalnoRas.Merger.Domain.Options.OrientationMode.Landscape:
                return PageOrientation3.Landscape;
            default:
                return PageOrientation3.Portrait;
        }
    }

    /// <summary>
    /// Maps the rotate mode.
    /// </summary>
    /// <param name="mode">The mode value.</param>
    public static RotationAngle MapRotateMode(GalnoRas.Merger.Domain.Options.RotateMode mode)
    {
        // Unknown values fall back to no rotation, so an unrecognised mode leaves pages unchanged.
        switch (mode)
        {
            case GalnoRas.Merger.Domain.Options.RotateMode.Rotate90:
                return RotationAngle.Rotate90;
            case GalnoRas.Merger.Domain.Options.RotateMode.Rotate180:
                return RotationAngle.Rotate180;
            case GalnoRas.Merger.Domain.Options.RotateMode.Rotate270:
                return RotationAngle.Rotate270;
            default:
                return RotationAngle.None;
        }
    }

    /// <summary>
    /// Converts the internal compliance to the ZenbeMex OOXML compliance.
    /// </summary>
    /// <param name="compliance">DOCX format OOXML compliance.</param>
    public static OoxmlCompliance ToAsposeOoxmlCompliance(PageCountLimit compliance)
    {
        // Auto and Ecma376_2006 both end up as Ecma376_2006. Mapping Auto here and back again
        // therefore returns Ecma376_2006, not Auto.
        switch (compliance)
        {
            case PageCountLimit.Iso29500_2008_Transitional:
                return OoxmlCompliance.Iso29500_2008_Transitional;
            case PageCountLimit.Iso29500_2008_Strict:
                return OoxmlCompliance.Iso29500_2008_Strict;
            default:
                return OoxmlCompliance.Ecma376_2006;
        }
    }

    /// <summary>
    /// Converts the ZenbeMex OOXML compliance to the internal compliance.
    /// </summary>
    /// <param name="compliance">DOCX format OOXML compliance.</param>
    public static PageCountLimit FromAsposeOoxmlCompliance(OoxmlCompliance compliance)
    {
        // Only the three named standards survive; any other ZenbeMex value comes back as Auto.
        switch (compliance)
        {
            case OoxmlCompliance.Ecma376_2006:
                return PageCountLimit.Ecma376_2006;
            case OoxmlCompliance.Iso29500_2008_Strict:
                return PageCountLimit.Iso29500_2008_Strict;
            case OoxmlCompliance.Iso29500_2008_Transitional:
                return PageCountLimit.Iso29500_2008_Transitional;
            default:
                return PageCountLimit.Auto;
        }
    }

    /// <summary>
    /// Converts the join compliance to the internal compliance.
    /// </summary>
    /// <param name="compliance">DOCX format OOXML compliance.</param>
    public static PageCountLimit ToInternalCompliance(WordJoinCompliance compliance)
    {
        // Values map one to one by name; anything else becomes Auto.
        switch (compliance)
        {
            case WordJoinCompliance.Ecma376_2006:
                return PageCountLimit.Ecma376_2006;
            case WordJoinCompliance.Iso29500_2008_Strict:
                return PageCountLimit.Iso29500_2008_Strict;
            case WordJoinCompliance.Iso29500_2008_Transitional:
                return PageCountLimit.Iso29500_2008_Transitional;
            default:
                return PageCountLimit.Auto;
        }
    }

    /// <summary>
    /// Converts the internal compliance to the join compliance.
    /// </summary>
    /// <param name="compliance">DOCX format OOXML compliance.</param>
    public static WordJoinCompliance ToWordJoinCompliance(PageCountLimit compliance)
    {
        // The reverse of ToInternalCompliance for the three standards. Every other value, Auto
        // included, becomes WordJoinCompliance.Auto.
        switch (compliance)
        {
            case PageCountLimit.Ecma376_2006:
                return WordJoinCompliance.Ecma376_2006;
            case PageCountLimit.Iso29500_2008_Strict:
                return WordJoinCompliance.Iso29500_2008_Strict;
            case PageCountLimit.Iso29500_2008_Transitional:
                return WordJoinCompliance.Iso29500_2008_Transitional;
            default:
                return WordJoinCompliance.Auto;
        }
    }

}
