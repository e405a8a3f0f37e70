/*
 * Transforms a ColorValue or a byte array; ComVisible(false) hides it from COM.
 */
using System.Runtime.InteropServices;

[ComVisible(false)]
internal interface ITransformer2
{
	ColorValue Transform(ColorValue color);

	byte[] Transform(byte[] data);
}
