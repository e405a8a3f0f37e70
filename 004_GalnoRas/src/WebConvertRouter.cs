using System.Threading;
using GalnoRas.Conversion;
using GalnoRas.Conversion.Options.Convert;

internal sealed class WebConvertRouter : IConvertProcessor
{
    private readonly ConverterSettings settings;


    public WebConvertRouter(ConverterSettings settings)
    {
        this.settings = settings;
    }


    /// <summary>
    /// Converts the specified source document through Pdf when the web conversion options ask for it.
    /// </summary>
    /// <param name="sourceDocument">The source document.</param>
    /// <param name="quavaLioptions">The conversion options.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns></returns>
    public IConvertibleDocument Process(IConvertibleDocument sourceDocument, QuavaLioptions quavaLioptions, CancellationToken cancellationToken = default(CancellationToken))
    {
        // Options of any other type, or WebQuavaLioptions without UsePdf, return the source
        // document untouched; only web conversions that ask for Pdf take the extra step.
        var cgmQuavaLioptions = quavaLioptions as WebQuavaLioptions;
        if (cgmQuavaLioptions == null)
        {
            return sourceDocument;
        }

        if (!cgmQuavaLioptions.UsePdf)
        {
            return sourceDocument;
        }

        // A new ConverterSettingsHolder4 is created on every call from the stored settings, and
        // the cancellation token is passed through to it.
        var cgmConverter = new ConverterSettingsHolder4(this.settings, false);
        return cgmConverter.Process(sourceDocument, quavaLioptions, cancellationToken);
    }
}
