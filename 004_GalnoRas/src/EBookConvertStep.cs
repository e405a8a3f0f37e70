/*
 * Routes ebook conversion by target format. AZW3 or MOBI go through ConverterOptionsHolder unless
 * the input is already a WordDocumentProcessor. EPUB goes through ConverterAdapter unless the
 * input is a PdfPageStamper. Any other options, format or input comes back unchanged.
 */
using System.Threading;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

internal sealed class EBookConvertStep : IConvertProcessor
{
    private readonly ConverterSettings settings;

    public EBookConvertStep(ConverterSettings settings)
    {
        this.settings = settings;
    }

    public IConvertibleDocument Process(IConvertibleDocument binaryOutput, QuavaLioptions quavaLioptions, CancellationToken cancellationToken = default(CancellationToken))
    {
        // Options that aren't ebook options pass the document straight through.
        if (!(quavaLioptions is EBookQuavaLioptions convertEBook))
        {
            return binaryOutput;
        }

        if (convertEBook.Format == EBookFileType.Azw3 || convertEBook.Format == EBookFileType.Mobi)
        {
            if (!(binaryOutput is WordDocumentProcessor))
            {
                // Each call builds a fresh converter from the shared settings.
                ConverterOptionsHolder holder = new ConverterOptionsHolder(settings);
                return holder.Process(binaryOutput, quavaLioptions, cancellationToken);
            }
        }

        if (convertEBook.Format == EBookFileType.Epub && !(binaryOutput is PdfPageStamper))
        {
            ConverterAdapter adapter = new ConverterAdapter(settings);
            return adapter.Process(binaryOutput, quavaLioptions, cancellationToken);
        }

        return binaryOutput;
    }
}
