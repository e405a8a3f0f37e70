/*
 * Picks how a web document is loaded for conversion. Documents without WebLoadOptions pass through
 * unchanged. Absolute-positioning rendering yields a PDF-typed HTML loader only when UsePdf is
 * set, and otherwise returns the document unchanged. Every other mode becomes a DOCX
 * word-processing document.
 */
using System.Threading;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;

internal sealed class WebLoadConverter : IConvertProcessor
{
    public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions options, CancellationToken cancellationToken = new CancellationToken())
    {
        var loadOptions = document.LoadOptions() as WebLoadOptions;
        if (loadOptions == null)
        {
            return document;
        }

        // The options factory ignores its argument and returns the same loadOptions.
        var loader = ConversionLoader.Build(document.Source().GetFileName(), document.Content(), x => loadOptions);
        if (loadOptions.HtmlRenderingMode == HtmlRenderingModes.AbsolutePositioning)
        {
            return loadOptions.UsePdf ? new HtmlDocumentLoader(loader.WithFileType(PdfFileType.Pdf)) : document;
        }

        return new WordProcessingDocument(loader.WithFileType(WordProcessingFileType.Docx));
    }
}
