using GalnoRas.Conversion;

/// <summary> <p>Conversion process representation class.</p>
/// <hr />   </summary>
internal sealed class ConverterSettingsHolder4 : IConvertProcessor
{
    
    /// <param name="setting">The converter settings.</param>
    /// <param name="logOptions">Specifies whether to log options.</param>
    public ConverterSettingsHolder4(ConverterSettings setting, bool logOptions) {
      this.settings = setting;
      this.logOptions = logOptions;
    }

    private readonly ConverterSettings settings;
    private readonly bool logOptions;
}
