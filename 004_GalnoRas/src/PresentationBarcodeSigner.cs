/*
 * Applies barcode signatures to a presentation. Sign walks the processor's sign options and, for
 * each BarcodeSignOptions, places the options' image on every selected slide. Options of any other
 * type become null through the as cast and are skipped inside ApplyTextSignature. Processing stops
 * early when the processor reports cancellation between options or when RaiseProcessProgress
 * returns false between slides.
 */
using Aspose.Slides;
using GalnoRas.Signature.Options;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

internal sealed class PresentationBarcodeSigner : TypeCache<PresentationBarcodeSigner>, ISigner
{
    public void Sign(SignedDocumentProcessor processor)
    {
        Presentation presentation = null;
        BarcodeSignOptions barcodeSignOptions = null;
        if (processor.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() is Presentation presentation1)
            presentation = presentation1;
        if (presentation != null)
        {
            foreach (SignOptions option in processor.GetSignOptions().brwc())
            {
                barcodeSignOptions = option as BarcodeSignOptions;
                ApplyTextSignature(presentation, processor, barcodeSignOptions);
                if (processor.GetIsCanceled())
                    break;
            }
        }
    }

    public void SignWithOptions(SignedDocumentProcessor processor, GalnoRas.Signature.Options.SignOptions options)
    {
    }

    internal static void ApplyTextSignature(
      Presentation presentation,
      SignedDocumentProcessor processor,
      GalnoRas.Signature.Options.TextSignOptions options)
    {
        if (options == null)
            return;
        try
        {
            // Page numbers are resolved against the slide count, and the same image and stream are
            // reused for every page.
            List<int> pageNumbers = options.GetPageNumbers(((System.Collections.ICollection)presentation.Slides).Count);
            Stream stream = options.__nab12ccebb7f07ccbf74ecc4f();
            System.Drawing.Image image = System.Drawing.Image.FromStream(stream);
            try
            {
                foreach (int pageNumber in pageNumbers)
                {
                    SlideSignatureWriter.PlaceImageSignature(processor, presentation, pageNumber, image, (GalnoRas.Signature.Options.SignOptions)options, stream);
                    if (!processor.RaiseProcessProgress())
                        break;
                }
            }
            finally
            {
                image?.Dispose();
            }
        }
        finally
        {
            // Runs even when building or placing the image throws, so once options is non-null
            // this call happens exactly once.
            options.__nd9d569c3bbecd94d441ddc70();
        }
    }
}
