/*
 * Passes SVG documents through unchanged and hands every other document to a
 * ConverterSettingsHolder4 built from the stored settings, returning whatever that holder
 * produces.
 */
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using System.Threading;

internal sealed class ConversionSkipper : IConvertProcessor
{
    private readonly ConverterSettings _settings;

    public ConversionSkipper(ConverterSettings settings)
    {
        _settings = settings;
    }

    public IConvertibleDocument Process(IConvertibleDocument a, QuavaLioptions b, CancellationToken c = default(CancellationToken))
    {
        // SVG input is returned as the same instance, so the options and the cancellation token go
        // unused for it.
        if (a.FileType() == PageDescriptionLanguageFileType.Svg)
        {
            return a;
        }
        // A new holder is built on every call, so nothing carries over between calls.
        var holder = new ConverterSettingsHolder4(_settings, false);
        var e = holder.Process(a, b, c);
        return e;
    }
}
