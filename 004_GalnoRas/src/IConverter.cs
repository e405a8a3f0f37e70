/*
 * Converts a loaded source with the given options into a ConversionResult.
 */
using GalnoRas.Conversion.Options.Convert;

internal interface IConverter
{
	ConversionResult Convert(ConversionLoader loader, QuavaLioptions options);
}
