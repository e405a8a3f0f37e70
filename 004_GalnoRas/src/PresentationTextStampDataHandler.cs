/*
 * Adds a text signature to an Aspose.Slides presentation, one slide at a time, and holds the
 * default styling values for such stamps. Sign acts only when the options are TextSignOptions and
 * the document wraps a Presentation; otherwise it returns without doing anything. For each page
 * number the options yield for the slide count, it adds the text, logs the added signature and
 * reports progress. It stops early as soon as progress reporting returns false.
 */
using System;
using GalnoRas.Signature.Options;
using Aspose.Slides;

/// <summary>
/// PresentationTextStampDataHandler handler.
/// </summary>
internal sealed partial class PresentationTextStampDataHandler : TypeCache<PresentationTextStampDataHandler>, ISignatureHandler4
{
    internal static readonly double DefaultOpacity = 0.9;
    internal static readonly double MaxOpacity = 100;
    internal static readonly double HalfScale = 0.5;
    internal static readonly float DefaultRotation = 45f;
    internal static readonly string DefaultFontName = "Arial";
    internal static readonly float DefaultFontSize = 14;
    internal static readonly bool IsBold = false;
    internal static readonly bool IsItalic = false;
    internal static readonly bool IsUnderlined = false;
    internal static readonly bool IsStrikeout = false;
    internal static readonly System.Drawing.Color DefaultForeColor = System.Drawing.Color.LightGray;
    /// <summary>
    /// An alpha of zero makes the default background fully transparent.
    /// </summary>
    internal static readonly System.Drawing.Color DefaultBackColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);

    public void Sign(SignedDocumentProcessor context, SignOptions signOptions)
    {
        var signOptionsText = signOptions as TextSignOptions;
        var slidesValue = context.GetDocument().GetUnderlyingDocument() as Presentation;
        if (signOptionsText == null || slidesValue == null) return;
        // Slides is cast to the non-generic ICollection to read its count, which is passed to
        // GetPageNumbers so the options can resolve page numbers against the number of slides.
        foreach (int pageNumber in signOptionsText.GetPageNumbers(((System.Collections.ICollection) slidesValue.Slides).Count))
        {
            AddTextToSlide(slidesValue, pageNumber, signOptionsText);
            context.LogSignatureAdded(signOptionsText, pageNumber);
            if (!context.RaiseProcessProgress()) break;
        }
    }
}
