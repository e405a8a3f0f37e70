/*
 * Picks a processor by the runtime type of the source document and returns that processor's
 * result, passing along the options and the cancellation token. Each call builds a new processor
 * from the stored settings. A source that matches no branch is returned unchanged, with nothing
 * applied.
 */
using GalnoRas.Conversion;
using GalnoRas.Conversion.Options.Convert;
using System.Threading;

internal sealed class QuavaLioptionsResolver : IConvertProcessor
{
    private readonly ConverterSettings settings;

    public QuavaLioptionsResolver(ConverterSettings settings)
    {
        this.settings = settings;
    }

    public IConvertibleDocument Process(IConvertibleDocument source, QuavaLioptions options,
        CancellationToken cancellationToken = default(CancellationToken))
    {
        // The checks run in order, so a type that matches more than one branch takes the first.
        if (source is osh)
        {
            ConverterSettingsHolder4 settingsProcessor = new ConverterSettingsHolder4(this.settings, true);
            return settingsProcessor.Process(source, options, cancellationToken);
        }
        else if (source is TextDocumentConverter)
        {
            ConverterOptionsHolder optionsProcessor = new ConverterOptionsHolder(this.settings);
            return optionsProcessor.Process(source, options, cancellationToken);
        }
        else if (source is WorkbookStream || source is StreamDocumentSource)
        {
            ConverterSettingsHolder2 streamProcessor = new ConverterSettingsHolder2(this.settings);
            return streamProcessor.Process(source, options, cancellationToken);
        }
        return source;
    }
}
