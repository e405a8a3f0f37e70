/*
 * Passes the document through unchanged unless the options are ImageQuavaLioptions with UsePdf
 * set. In that case, a ConverterSettingsHolder4 built from the stored settings does the
 * processing.
 */
using System.Threading;
using GalnoRas.Conversion;
using GalnoRas.Conversion.Options.Convert;

internal sealed class ImageConversionHandler : IConvertProcessor
{
    private readonly ConverterSettings settings;

    public ImageConversionHandler(ConverterSettings settings)
    {
        this.settings = settings;
    }

    public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions quavaLioptions, CancellationToken token = default(CancellationToken))
    {
        // The as-cast yields null for null options and for any other options type, and both of
        // those return the input untouched.
        ImageQuavaLioptions imageOptions = quavaLioptions as ImageQuavaLioptions;
        if (imageOptions == null)
            return document;

        if (!imageOptions.UsePdf)
            return document;

        ConverterSettingsHolder4 processor = new ConverterSettingsHolder4(settings, false);
        return processor.Process(document, quavaLioptions, token);
    }
}
