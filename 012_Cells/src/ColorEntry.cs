/*
 * Packs one color into a type 475 record, ordered red, green, blue, alpha.
 */
using System.Drawing.Imaging;

internal sealed class ColorEntry : RecordBase3
{
	internal ColorEntry(byte alpha, byte red, byte green, byte blue)
	{
		recordType = 475;
		data = new byte[4];
		data[0] = red;
		data[1] = green;
		data[2] = blue;
		data[3] = alpha;
	}
}
