/*
 * Keeps the ConverterSettings passed at construction in a read-only field, as an
 * IConvertProcessor.
 */
using GalnoRas.Conversion;

internal sealed class ConverterSettingsHolder : IConvertProcessor
{
    public ConverterSettingsHolder(ConverterSettings converterSettings)
    {
        this.converterSettings = converterSettings;
    }

    private readonly ConverterSettings converterSettings;
}
