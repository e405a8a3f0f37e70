/*
 * Overrides its TiffExporter base's format name with a decoded string.
 */
using System.Runtime.CompilerServices;

internal sealed class FormatNameProvider : TiffExporter
{
	[SpecialName]
	protected override string GetFormatName()
	{
		return StringDecoder.DecodeString(312535415);
	}
}
