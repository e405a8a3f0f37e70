/*
 * Implements IConvertProcessor around a ConverterSettings instance that the constructor stores in
 * a readonly field.
 */
using GalnoRas.Conversion;

internal sealed class ConverterContext : IConvertProcessor
{
	public ConverterContext(ConverterSettings settings)
	{
		this.settings = settings;
	}

	private readonly ConverterSettings settings;
}
