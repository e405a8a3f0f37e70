/// <summary>
/// Combines a source bitmap into a target bitmap pixel by pixel with bitwise colour blends chosen
/// by the mode, writing each result into the target buffer. Pixels are paired by index and the loop
/// runs over the source's pixel count, so the target needs at least as many pixels. A fully
/// transparent target pixel is treated as white before blending, and opaque black or opaque white
/// pixels act as special cases in several modes. Both buffers are committed after the loop.
/// </summary>
internal static class MaskCombiner
{
	public static void Combine(BitmapCanvas source, BitmapCanvas target, BlendMode2 mode)
	{
		BitmapPixelBuffer sourcePixels = source.cece();
		BitmapPixelBuffer targetPixels = target.cece();
		for (int i = 0; i < sourcePixels.GetPixelCount(); i++)
		{
			byte sourceAlpha = sourcePixels.GetAlpha(i);
			byte sourceRed = sourcePixels.GetRed(i);
			byte sourceGreen = sourcePixels.GetGreen(i);
			byte sourceBlue = sourcePixels.GetBlue(i);
			byte targetAlpha = targetPixels.GetAlpha(i);
			byte targetRed = targetPixels.GetRed(i);
			byte targetGreen = targetPixels.GetGreen(i);
			byte targetBlue = targetPixels.GetBlue(i);
			// These defaults give transparent white, the result for any mode the switch does not
			// list.
			byte alpha = 0;
			byte red = 255;
			byte green = 255;
			byte blue = 255;
			// An empty target counts as white so the OR, AND and XOR blends see a white
			// background; its alpha stays 0 unless a mode changes it.
			if (targetAlpha == 0)
			{
				targetRed = 255;
				targetGreen = 255;
				targetBlue = 255;
			}
			switch (mode)
			{
			// Opaque black source keeps the target, opaque black target takes the source;
			// otherwise colours XOR, e.g. 0xF0 ^ 0xFF = 0x0F.
			case BlendMode2.SourceInvert:
				if (IsOpaqueBlack(sourceAlpha, sourceRed, sourceGreen, sourceBlue))
				{
					alpha = targetAlpha;
					red = targetRed;
					green = targetGreen;
					blue = targetBlue;
				}
				else if (IsOpaqueBlack(targetAlpha, targetRed, targetGreen, targetBlue))
				{
					alpha = sourceAlpha;
					red = sourceRed;
					green = sourceGreen;
					blue = sourceBlue;
				}
				else
				{
					// Making an empty target opaque here means the XOR result always gets alpha
					// 255, since anything ORed with 255 is 255.
					if (targetAlpha == 0)
					{
						targetAlpha = 255;
					}
					red = (byte)(sourceRed ^ targetRed);
					green = (byte)(sourceGreen ^ targetGreen);
					blue = (byte)(sourceBlue ^ targetBlue);
					alpha = (byte)(sourceAlpha | targetAlpha);
				}
				break;
			case BlendMode2.SourceErase:
				// Clears every source colour bit that is set in the target, e.g. 0xFF & ~0x0F =
				// 0xF0; alpha is ORed as in the other modes.
				red = (byte)(sourceRed & ~targetRed);
				green = (byte)(sourceGreen & ~targetGreen);
				blue = (byte)(sourceBlue & ~targetBlue);
				alpha = (byte)(sourceAlpha | targetAlpha);
				break;
			case BlendMode2.SourcePaint:
				// Opaque black on an empty target keeps the target, i.e. transparent white;
				// otherwise colours OR, e.g. 0x0F | 0xF0 = 0xFF.
				if (IsOpaqueBlack(sourceAlpha, sourceRed, sourceGreen, sourceBlue) && targetAlpha == 0)
				{
					alpha = targetAlpha;
					red = targetRed;
					green = targetGreen;
					blue = targetBlue;
				}
				else
				{
					red = (byte)(sourceRed | targetRed);
					green = (byte)(sourceGreen | targetGreen);
					blue = (byte)(sourceBlue | targetBlue);
					alpha = (byte)(sourceAlpha | targetAlpha);
				}
				break;
			case BlendMode2.SourceAnd:
				// Black in either image forces opaque black, checked before white; white in either
				// passes the other pixel through; only then are colours ANDed.
				if (IsOpaqueBlack(sourceAlpha, sourceRed, sourceGreen, sourceBlue))
				{
					alpha = 255;
					red = 0;
					green = 0;
					blue = 0;
				}
				else if (IsOpaqueBlack(targetAlpha, targetRed, targetGreen, targetBlue))
				{
					alpha = 255;
					red = 0;
					green = 0;
					blue = 0;
				}
				else if (IsOpaqueWhite(sourceAlpha, sourceRed, sourceGreen, sourceBlue))
				{
					alpha = targetAlpha;
					red = targetRed;
					green = targetGreen;
					blue = targetBlue;
				}
				else if (IsOpaqueWhite(targetAlpha, targetRed, targetGreen, targetBlue))
				{
					alpha = sourceAlpha;
					red = sourceRed;
					green = sourceGreen;
					blue = sourceBlue;
				}
				else
				{
					red = (byte)(sourceRed & targetRed);
					green = (byte)(sourceGreen & targetGreen);
					blue = (byte)(sourceBlue & targetBlue);
					alpha = (byte)(sourceAlpha | targetAlpha);
				}
				break;
			case BlendMode2.MergePaint:
				// A pure white source becomes transparent whatever its alpha, and since ~255 has
				// no low bits the target colour is kept, so white leaves the target pixel
				// unchanged.
				if (sourceRed == 255 && sourceGreen == 255 && sourceBlue == 255)
				{
					sourceAlpha = 0;
				}
				// Target OR inverted source, e.g. target 0x00 with source 0xF0 gives 0x0F after
				// the cast to byte.
				red = (byte)(targetRed | ~sourceRed);
				green = (byte)(targetGreen | ~sourceGreen);
				blue = (byte)(targetBlue | ~sourceBlue);
				alpha = (byte)(sourceAlpha | targetAlpha);
				break;
			}
			targetPixels.SetPixel(i, alpha, red, green, blue);
		}
		sourcePixels.CommitPixels();
		targetPixels.CommitPixels();
	}

	private static bool IsOpaqueBlack(byte alpha, byte red, byte green, byte blue)
	{
		return alpha == 255 && red == 0 && green == 0 && blue == 0;
	}

	private static bool IsOpaqueWhite(byte alpha, byte red, byte green, byte blue)
	{
		return alpha == 255 && red == 255 && green == 255 && blue == 255;
	}
}
