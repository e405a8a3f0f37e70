/*
 * Builds Aspose.Slides PdfOptions for a presentation-to-PDF conversion. ConvertItem copies
 * ShowHiddenSlides from the load options, and it turns on full font embedding when a PDF format is
 * requested. The source presentation itself is not read.
 */
using Aspose.Slides;
using Aspose.Slides.Export;
using GalnoRas.Conversion.Options.Load;
using System;
using QuavaLioptions = GalnoRas.Conversion.Options.Convert.QuavaLioptions;
using PdfQuavaLioptions = GalnoRas.Conversion.Options.Convert.PdfQuavaLioptions;
using PdfFormats = GalnoRas.Conversion.Options.Convert.PdfFormats;

internal sealed class PresentationPdfOptionsMapper : LoadConverterBase<Presentation, PdfOptions> {
    public override PdfOptions ConvertItem(Presentation source, QuavaLioptions options) {
        PdfOptions pdfOptions = new PdfOptions();
        // Uses new default load options when SourceLoadOptions is null or of another type.
        PresentationLoadOptions presentationLoadOptions = (SourceLoadOptions is PresentationLoadOptions) ? ((PresentationLoadOptions)SourceLoadOptions) : new PresentationLoadOptions();
        pdfOptions.ShowHiddenSlides = presentationLoadOptions.ShowHiddenSlides;
        // Any explicit PDF format forces full font embedding. The cast throws InvalidCastException
        // unless options is a PdfQuavaLioptions.
        if (((PdfQuavaLioptions)options).PdfOptions.PdfFormat != PdfFormats.Default) {
            pdfOptions.EmbedFullFonts = true;
        }
        return pdfOptions;
    }
}
