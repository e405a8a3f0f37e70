using Aspose.Slides;
using GalnoRas.Signature.Domain;

/// <summary>
/// Provides extensions for <see cref="IPortionFormat"/> object
/// </summary>
internal static class FontFamilyApplier
{
    /// <summary>
    /// Sets font name for Portion Format object
    /// </summary>
    /// <param name="portionFormat">
    /// Portion Format object
    /// </param>
    /// <param name="value">
    /// Font name
    /// </param>
    public static void SetLatinFont(this IPortionFormat portionFormat, string value)
    {
        // Null or empty names fall back to SignatureFont.DefaultFontName, so the portion always
        // gets a Latin font.
        IFontData fontData = string.IsNullOrEmpty(value) ? new FontData(SignatureFont.DefaultFontName) : new FontData(value);
        portionFormat.AsIBasePortionFormat.LatinFont = fontData;
    }
}
