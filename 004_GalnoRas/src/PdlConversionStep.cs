/*
 * Hands a document to a page-description-language conversion only when the options request one and
 * the document type is not excluded for the requested format. In every other case the input
 * document is returned unchanged.
 */
using System.Threading;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

internal sealed class PdlConversionStep : IConvertProcessor
{
    private readonly ConverterSettings settings;
    public PdlConversionStep(ConverterSettings settings)
    {
        this.settings = settings;
    }

    public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions options, CancellationToken cancellationToken = default)
    {
        PageDescriptionLanguageQuavaLioptions pageDescriptionLanguageQuavaLioptions = options as PageDescriptionLanguageQuavaLioptions;
        if (pageDescriptionLanguageQuavaLioptions == null)
        {
            // Null options, or options of any other type, make the cast give null, so the document
            // passes through untouched.
            return document;
        }

        // XPS output skips five processor types and EPS output skips two, returning those
        // documents as they are.
        if (pageDescriptionLanguageQuavaLioptions.Format == PageDescriptionLanguageFileType.Xps && (document is WordDocumentProcessor || document is WorkbookProcessor || document is PdfPageStamper || document is DiagramDocumentInfoLoader || document is PresentationConverter6))
        {
            return document;
        }

        if (pageDescriptionLanguageQuavaLioptions.Format == PageDescriptionLanguageFileType.Eps && (document is WordDocumentProcessor || document is PdfPageStamper))
        {
            return document;
        }

        // Each call builds a new adapter from the constructor's settings and passes it the same
        // options and cancellation token.
        ConverterAdapter converterAdapter = new ConverterAdapter(settings);
        return converterAdapter.Process(document, options, cancellationToken);
    }
}
