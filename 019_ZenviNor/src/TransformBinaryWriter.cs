/*
 * Writes an affine transform as six single-precision floats: M11, M12, M21, M22, then the X and Y
 * offsets, narrowing each value to float.
 */
using System.IO;

internal sealed class TransformBinaryWriter : BinaryWritableBase
{
	internal override void WriteTo(KindedBase element, BinaryWriter writer)
	{
		AffineTransform3 transform = (AffineTransform3)element;
		writer.Write((float)transform.GetM11());
		writer.Write((float)transform.GetM12());
		writer.Write((float)transform.GetM21());
		writer.Write((float)transform.GetM22());
		writer.Write((float)transform.GetOffsetX());
		writer.Write((float)transform.GetOffsetY());
	}
}
