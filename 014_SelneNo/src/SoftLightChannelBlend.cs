/*
 * Soft-light blend of one channel, with r as the backdrop and g as the source, both scaled to 0–1.
 * Sources above 0.5 use a polynomial backdrop term up to 0.25 and a square root above it, and
 * MixChannels combines the result with rval, opac and b.
 */
using System;

internal sealed class SoftLightChannelBlend : PixelBlender3
{
	public override byte BlendChannel(byte r, byte g, byte b, byte rval, byte opac)
	{
		float backdrop = r / 255f;
		float source = g / 255f;
		if (source <= 0.5)
		{
			g = Convert.ToByte((backdrop - (1f - 2f * source) * backdrop * (1f - backdrop)) * 255f);
		}
		else
		{
			double darken = (backdrop <= 0.25) ? (((16f * backdrop - 12.0) * backdrop + 4.0) * backdrop) : Math.Sqrt(backdrop);
			g = Convert.ToByte((backdrop + (2.0 * source - 1.0) * (darken - backdrop)) * 255.0);
		}
		return MixChannels(r, g, rval, opac, b);
	}
}
