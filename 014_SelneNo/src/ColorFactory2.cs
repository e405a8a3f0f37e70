/*
 * Picks a decoder by r: 3 gives PixelBlockDecoder, 4 gives BicubicInterpolator, and any other
 * value throws NotSupportedException.
 */
using System;

internal sealed class ColorFactory2
{
	public static PixelBlockDecoder Create(byte r, byte g, byte b, byte alpha)
	{
		if (r == 3)
			return new PixelBlockDecoder(r, g, b, alpha);
		if (r == 4)
			return new BicubicInterpolator(r, g, b, alpha);
		throw new global::System.NotSupportedException(StringDecoder.DecodeString(312490443));
	}
}
