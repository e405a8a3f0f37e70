/// <summary>
/// Wraps the given converter settings; a null argument is stored without a check.
/// </summary>
internal sealed class ConverterSettingsHolder3 : IConvertProcessor
{
	private readonly GalnoRas.Conversion.ConverterSettings settings;

	public ConverterSettingsHolder3(GalnoRas.Conversion.ConverterSettings a)
	{
		settings = a;
	}
}
