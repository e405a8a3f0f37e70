using System.Threading;

using GalnoRas.Conversion;
using GalnoRas.Conversion.Options.Convert;

internal sealed class PdfConvertHandler : IConvertProcessor
{
    private readonly ConverterSettings settings;

    public PdfConvertHandler(ConverterSettings settings)
    {
        this.settings = settings;
    }

    /// <summary>
    /// Only PdfQuavaLioptions start a conversion. Any other options, including null, return the
    /// input document unchanged.
    /// </summary>
    public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions options, CancellationToken cancellationToken = default(CancellationToken))
    {
        if (!((options as PdfQuavaLioptions) == null))
            return new ConverterSettingsHolder4(settings).Process(document, options, cancellationToken);
        return document;
    }
}
