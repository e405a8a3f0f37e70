/*
 * Base for layer renderers: RenderTo casts the key to LayerStyle, which throws for other key
 * types, and hands it to RenderCore. BlendColors mixes two packed 32-bit colours using the
 * constant alpha in a BlendFunction. When the alpha format is 0 it does a straight linear mix.
 * Otherwise it does a premultiplied-style "over" blend.
 */
#nullable disable
internal abstract class ColorBlenderBase : ForwardingRenderer
{
	protected abstract void RenderCore(LayerStyle style, DeviceContext context);

	public override void RenderTo(FileCacheKey key, DeviceContext context)
	{
		LayerStyle arg = (LayerStyle)key;
		RenderCore(arg, context);
	}

	protected uint BlendColors(uint colorFgRGBA, uint colorBgRGBA, BlendFunction drawImageProps, bool isARGB)
	{
		// Whatever the parameter names say, channels are read as alpha in bits 24–31, red in
		// 16–23, green in 8–15 and blue in 0–7.
		byte fgAlpha = (byte)(colorFgRGBA >> 24);
		byte bgAlpha = (byte)(colorBgRGBA >> 24);
		byte fgRed = (byte)(colorFgRGBA >> 16);
		byte bgRed = (byte)(colorBgRGBA >> 16);
		byte fgGreen = (byte)(colorFgRGBA >> 8);
		byte bgGreen = (byte)(colorBgRGBA >> 8);
		byte fgBlue = (byte)colorFgRGBA;
		byte bgBlue = (byte)colorBgRGBA;
		// Maps the constant alpha from 0–255 to 0–1.
		float alpha = (float)drawImageProps.GetSourceConstantAlpha() / 255f;
		if (drawImageProps.GetAlphaFormat() == 0)
		{
			// Each channel is fg·a + bg·(1−a), truncated to an int. For example, constant alpha
			// 128 gives a ≈ 0.502, and red 200 over 100 gives 150.
			int red = (int)((float)fgRed * alpha + (float)bgRed * (1f - alpha));
			int green = (int)((float)fgGreen * alpha + (float)bgGreen * (1f - alpha));
			int blue = (int)((float)fgBlue * alpha + (float)bgBlue * (1f - alpha));
			if (isARGB)
			{
				return (uint)((byte)((float)fgAlpha * alpha + (float)bgAlpha * (1f - alpha)) << 24 | red << 16 | green << 8 | blue);
			}
			// Without isARGB the result's alpha is forced to 0xFF.
			return (uint)(4278190080L | red << 16 | green << 8 | blue);
		}
		float srcRed = (float)fgRed * alpha;
		float srcGreen = (float)fgGreen * alpha;
		float srcBlue = (float)fgBlue * alpha;
		// Premultiplied path: the source is scaled by the constant alpha, and the background is
		// weighted by 1 − fgAlpha·alpha/255.
		int blendedRed = (int)(srcRed + (1f - (float)fgAlpha * alpha / 255f) * (float)bgRed);
		int blendedGreen = (int)(srcGreen + (1f - (float)fgAlpha * alpha / 255f) * (float)bgGreen);
		int blendedBlue = (int)(srcBlue + (1f - (float)fgAlpha * alpha / 255f) * (float)bgBlue);
		if (isARGB)
		{
			// The scaled source alpha is truncated to a whole number before it weights the
			// background alpha.
			float srcAlpha = (int)((float)fgAlpha * alpha);
			return (uint)((byte)(srcAlpha + (1f - srcAlpha / 255f) * (float)bgAlpha) << 24 | blendedRed << 16 | blendedGreen << 8 | blendedBlue);
		}
		return (uint)(4278190080L | blendedRed << 16 | blendedGreen << 8 | blendedBlue);
	}
}
