/// <summary>
/// Holds the converter settings for a conversion processor
/// </summary>
internal sealed class ConverterSettingsHolder2 : IConvertProcessor
{
    private readonly GalnoRas.Conversion.ConverterSettings settings;

    public ConverterSettingsHolder2(GalnoRas.Conversion.ConverterSettings settings)
    {
        // The settings are stored as given; null is not rejected.
        this.settings = settings;
    }
}
