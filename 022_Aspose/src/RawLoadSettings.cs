/*
 * Adds a private compressed stream reader field to RawDataSettings.
 */
using Aspose.PSD;

internal sealed class RawLoadSettings : RawDataSettings
{
	private CompressedStreamReader reader;
}
