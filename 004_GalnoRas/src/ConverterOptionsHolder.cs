/*
 * Keeps the ConverterSettings given at construction for an IConvertProcessor implementation.
 */
using GalnoRas.Conversion;

internal sealed class ConverterOptionsHolder : IConvertProcessor
{
    private readonly ConverterSettings _settings;

    public ConverterOptionsHolder(ConverterSettings settings)
    {
        this._settings = settings;
    }
}
