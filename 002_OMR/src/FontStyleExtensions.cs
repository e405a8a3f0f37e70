internal static class FontStyleExtensions
{
    /// <summary>
    /// Every value other than Regular is cast straight through, so the two enums must keep the same
    /// numeric flag values.
    /// </summary>
    internal static System.Drawing.FontStyle ToDrawingFontStyle(this Aspose.OMR.Generation.FontStyle fontStyle)
    {
        if (fontStyle == Aspose.OMR.Generation.FontStyle.Regular)
        {
            return System.Drawing.FontStyle.Regular;
        }

        return (System.Drawing.FontStyle)fontStyle;
    }
}
