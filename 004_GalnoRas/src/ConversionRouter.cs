/*
 * Passes a document through unchanged unless the options are web options and the document is a
 * spreadsheet. A qualifying spreadsheet is still returned as is when it has one page, or the
 * options ask for one page, and PDF output is off. Every other qualifying case goes to a new
 * ConverterSettingsHolder4 built from the stored settings.
 */
using System.Threading;
using GalnoRas.Conversion;
using GalnoRas.Conversion.Options.Convert;

internal sealed class ConversionRouter : IConvertProcessor
{
    private readonly ConverterSettings settings;

    public ConversionRouter(ConverterSettings settings)
    {
        this.settings = settings;
    }

    public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions options, CancellationToken cancellationToken = default(CancellationToken))
    {
        WebQuavaLioptions webOptions = options as WebQuavaLioptions;
        if (webOptions == null)
        {
            return document;
        }
        SpreadsheetDocument spreadsheet = document as SpreadsheetDocument;
        if (spreadsheet == null)
        {
            return document;
        }
        // For example, a three-page spreadsheet whose options do not limit it to one page is
        // processed. A one-page spreadsheet is processed only when UsePdf is true.
        if (spreadsheet.PageCount == 1 || PagedOptionsReader.GetPagesCount(options) == 1)
        {
            if (!webOptions.UsePdf)
            {
                return document;
            }
        }
        ConverterSettingsHolder4 processor = new ConverterSettingsHolder4(settings, false);
        return processor.Process(document, options, cancellationToken);
    }
}
