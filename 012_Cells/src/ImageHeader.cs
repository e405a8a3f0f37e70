/*
 * Builds an 8-byte record of kind 248. Red, green and blue are stored as 2-byte values at offsets
 * 0, 2 and 6, and bytes 4 and 5 stay zero.
 */
using System;

internal sealed class ImageHeader : PayloadRecord
{
	internal ImageHeader(Rgb16Color color)
	{
		base.SetKind((short)248);
		base.SetSize(8);
		this.payload = new byte[(int)base.GetSize()];
		Array.Copy(BitConverter.GetBytes(color.Red), 0, this.payload, 0, 2);
		Array.Copy(BitConverter.GetBytes(color.Green), 0, this.payload, 2, 2);
		Array.Copy(BitConverter.GetBytes(color.Blue), 0, this.payload, 6, 2);
	}
}
