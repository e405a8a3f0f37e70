/*
 * Adapts stored ConverterSettings to IConvertProcessor. Each Process call builds a new
 * ConverterSettingsHolder4 from those settings with true as its second argument, and returns that
 * processor's result for the given document, options and cancellation token.
 */
using System.Threading;
using GalnoRas.Conversion;
using GalnoRas.Conversion.Options.Convert;

internal sealed class ConverterAdapter : IConvertProcessor
{
    private readonly ConverterSettings settings;

    public ConverterAdapter(ConverterSettings settings)
    {
        this.settings = settings;
    }

    public IConvertibleDocument Process(IConvertibleDocument document, QuavaLioptions options, CancellationToken cancellationToken = default)
    {
        ConverterSettingsHolder4 processor = new ConverterSettingsHolder4(settings, true);
        return processor.Process(document, options, cancellationToken);
    }
}
