/*
 * Color dodge: divides left by the inverse of right, clamps to 255, then mixes through Blend.
 */
using System;
using Aspose.PSD.FileFormats.Core.Blending;

internal sealed class ColorDodgeBlend : BlendModeBase
{
	public ColorDodgeBlend() : base(BlendMode.ColorDodge)
	{
	}

	public override byte GetBlend(byte left, byte right, byte mask, byte fullOpacity, byte opacity)
	{
		// Keeps the divisor 255 - right at least 1.
		if (right == 255)
			right = 254;

		right = (byte)(Math.Min((left/(255.0 - right)), 1) * 255);

		return Blend(left, right, fullOpacity, opacity, mask);
	}
}
