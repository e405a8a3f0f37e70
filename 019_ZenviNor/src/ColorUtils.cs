/*
 * Composites one layer's pixel buffer onto a backdrop buffer using numbered blend modes, with or
 * without a mask that has one byte per pixel. BlendLayers can first scale the layer by opacity. It
 * then finds the backdrop's rectangle inside the layer, and the mask if used, from their offsets,
 * and passes each row to a routine. For 4-channel data with mode codes 14 and up, the whole-pixel
 * hue and saturation routines handle the row; otherwise the per-channel routines do. These
 * routines divide alpha out of the stored channels before blending and write alpha-weighted
 * results back. All arithmetic is integer, built on Multiply's rounded division by 255 and on
 * 16.16 fixed-point scale factors.
 */
using System;
using System.Collections.Generic;

internal sealed class ColorUtils
{
	/// <summary>
	/// Sixteen names at positions 0 to 15; IndexOfBlendMode and GetBlendModeName translate between
	/// a name and its position in this list.
	/// </summary>
	internal List<string> BlendModeNames = new List<string>(new string[] {
		"Normal", 
		"Darken", 
		"Multiply", 
		"Color burn", 
		"Linear burn", 
		"Lighten", 
		"Screen", 
		"Color dodge", 
		"Linear dodge", 
		"Overlay", 
		"Soft light", 
		"Hard light", 
		"Vivid light", 
		"Linear light", 
		"Pin light", 
		"Hard mix"
	});

	/// <summary>
	/// Max(backdrop, source)
	/// </summary>
	internal static int BlendLighten(int backdrop, int source)
	{
		return Math.Max(backdrop, source);
	}

	/// <summary>
	/// Inverts the source to s = 255 - source. It returns 0 for a black backdrop and 255 once the
	/// backdrop reaches s. Otherwise it returns (backdrop*510 + s)/(2s); here s &gt; backdrop ≥ 1,
	/// so the divisor is at least 2. Example: backdrop 50 and source 155 give s 100 and (25500 +
	/// 100) / 200 = 128.
	/// </summary>
	internal static int BlendColorBurn(int backdrop, int source)
	{
		source = 0x000000FF - source;
		if (backdrop == 0)
		{
			return 0x00000000;
		}
		if ((backdrop >= source))
		{
			return 0x000000FF;
		}
		return ((backdrop * 510) + source) / (source << 1);
	}

	/// <summary>
	/// Blends the layer into backdrop.Pixels over the backdrop's whole rectangle from GetBounds.
	/// The layer, and the mask on the masked path, must cover that rectangle at their own offsets,
	/// or a start index goes negative or a copy runs short and throws. The layer's Channels value
	/// is used for both buffers, so both need the same layout. maskMode 0 selects the masked path;
	/// any other value blends without a mask.
	/// </summary>
	internal static void BlendLayers(ref LayerBuffer backdrop, ref LayerBuffer layer, int opacity, int blendMode, int maskMode, ref LayerBuffer mask)
	{
		byte[] layerPixels;
		int channels;
		// When the bitwise AND of maskMode and opacity is below 255, every layer byte, alpha
		// included, is scaled by opacity in place, so the caller's layer.Pixels changes. With
		// maskMode 0 this always happens. An opacity above 255 can make Multiply exceed 255, and
		// Convert.ToByte then throws OverflowException.
		if ((maskMode & opacity) < 255)
		{
			layerPixels = layer.Pixels;
			int count = layer.Width * layer.Height * layer.Channels;
			int index = 0;
			while (count-- > 0)
			{
				layerPixels[index] = Convert.ToByte(Multiply(layerPixels[index], opacity));
				index++;
			}
		}

		PixelRect bounds = GetBounds(ref backdrop);
		int left = bounds.Left;
		int top = bounds.Top;
		int width = bounds.Right - bounds.Left;
		int height = bounds.Bottom - bounds.Top;
		channels = layer.Channels;

		// Byte index of the backdrop's top-left pixel inside the layer. Example: backdrop at (10,
		// 5), layer at (0, 0), layer width 100 and 4 channels give ((5 * 100) + 10) * 4 = 2040.
		// Everything from there on is copied, so later rows are reached by stepping the layer's
		// full row stride.
		int layerStart = ((top - layer.OffsetY) * layer.Width + (left - layer.OffsetX)) * channels;
		layerPixels = new byte[layer.Pixels.Length - layerStart];
		Buffer.BlockCopy(layer.Pixels, layerStart, layerPixels, 0, layerPixels.Length);

		// The bounds come from the backdrop itself, so both offset differences are 0. This start
		// is therefore 0, and the whole backdrop buffer is copied and later written back.
		int backdropStart = ((top - backdrop.OffsetY) * backdrop.Width + (left - backdrop.OffsetX)) * channels;
		byte[] backdropPixels = new byte[backdrop.Pixels.Length - backdropStart];
		Buffer.BlockCopy(backdrop.Pixels, backdropStart, backdropPixels, 0, backdropPixels.Length);

		if (maskMode == 0)
		{
			// The mask holds one byte per pixel, so its start index and row stride have no channel
			// factor.
			int maskStart = (top - mask.OffsetY) * mask.Width + (left - mask.OffsetX);
			byte[] maskPixels = new byte[mask.Pixels.Length - maskStart];
			Buffer.BlockCopy(mask.Pixels, maskStart, maskPixels, 0, mask.Pixels.Length - maskStart);

			// The masked blends take no row offsets, so each row is copied into row buffers that
			// start at index 0, and the blended backdrop row is copied back.
			byte[] backdropRow = new byte[width * channels];
			byte[] layerRow = new byte[width * channels];
			byte[] maskRow = new byte[width];
			int rowIndex = 0;
			while (height-- > 0)
			{
				Buffer.BlockCopy(backdropPixels, rowIndex * backdrop.Width * channels, backdropRow, 0, backdropRow.Length);
				Buffer.BlockCopy(layerPixels, rowIndex * layer.Width * channels, layerRow, 0, layerRow.Length);
				Buffer.BlockCopy(maskPixels, rowIndex * mask.Width, maskRow, 0, maskRow.Length);
				// Codes 14 and above go to the whole-pixel routine only for 4-channel data; other
				// data with such a code goes to the per-channel routine, whose switch has no case
				// for it.
				if (channels == 4 && blendMode >= 14)
				{
					BlendMaskedPixels(ref backdropRow, ref layerRow, width, blendMode, ref maskRow, opacity);
				}
				else
				{
					BlendMaskedRows(ref backdropRow, ref layerRow, channels, width, blendMode, ref maskRow, opacity);
				}
				Buffer.BlockCopy(backdropRow, 0, backdropPixels, rowIndex * backdrop.Width * channels, backdropRow.Length);
				rowIndex++;
			}
			// Writes the blended rows back into the caller's buffer; before this only the copies
			// were changed.
			Buffer.BlockCopy(backdropPixels, 0, backdrop.Pixels, backdropStart, backdropPixels.Length);
			return;
		}

		// Without a mask, the routines take row offsets directly, so the copies are blended in
		// place. Each row then advances by its own buffer's full width.
		int layerOffset = 0;
		int backdropOffset = 0;
		while (height-- > 0)
		{
			if (channels == 4 && blendMode >= 14)
			{
				BlendPixelsNonSeparable(ref backdropPixels, ref layerPixels, width, blendMode, layerOffset, backdropOffset);
			}
			else
			{
				BlendChannelRows(ref backdropPixels, ref layerPixels, channels, width, blendMode, layerOffset, backdropOffset);
			}
			layerOffset += layer.Width * channels;
			backdropOffset += backdrop.Width * channels;
		}
		Buffer.BlockCopy(backdropPixels, 0, backdrop.Pixels, backdropStart, backdropPixels.Length);
	}

	/// <summary>
	/// Mirror of BlendColorBurn with the backdrop inverted to b = 255 - backdrop. It returns 255
	/// for a white backdrop and 0 once b reaches the source. Otherwise it returns 255 - (b*510 +
	/// source)/(2*source); here source &gt; b ≥ 1, so the divisor is positive. Example: backdrop
	/// 155 and source 200 give b 100 and 255 - 51200/400 = 127.
	/// </summary>
	internal static int BlendColorDodge(int backdrop, int source)
	{
		backdrop = 0x000000FF - backdrop;
		if (backdrop == 0)
		{
			return 0x000000FF;
		}
		if ((backdrop >= source))
		{
			return 0x00000000;
		}
		return (0x000000FF - ((backdrop * 510) + source) / (source << 1));
	}

	/// <summary>
	/// standard 'soft light'.
	/// </summary>
	internal static int BlendSoftLight(int backdrop, int source)
	{
		// Sources below 128 darken: the backdrop loses b*(255-2s)*(255-b)/255². Example: backdrop
		// 100 and source 0 give 100 - Multiply(100, 155) = 100 - 61 = 39.
		if (source < 128)
		{
			return backdrop - Multiply(Multiply(255 - (source << 1), backdrop), 255 - backdrop);
		}
		int lifted;
		// For brighter sources, the backdrop moves toward a lifted value: a cubic in the backdrop
		// below 64, and the square root of 255*backdrop from 64 up. Example: backdrop 32 lifts to
		// 88, and backdrop 64 lifts to 127.
		if (backdrop < 64)
		{
			lifted = Multiply(Multiply((backdrop << 4) - 3060, backdrop) + 1020, backdrop);
		}
		else
		{
			lifted = (int)Math.Sqrt(255f * backdrop);
		}
		// The lift is weighted by 2s - 255, so source 255 reaches the full lifted value and source
		// 128 adds almost nothing.
		return backdrop + Multiply((source << 1) - 255, lifted - backdrop);
	}

	/// <summary>
	/// Abs(backdrop - source)
	/// </summary>
	internal static int BlendDifference(int backdrop, int source)
	{
		return Math.Abs(backdrop - source);
	}

	/// <summary>
	/// (backdrop + source) - 2(backdrop * source / 255)
	/// </summary>
	internal static int BlendExclusion(int backdrop, int source)
	{
		return ((backdrop + source) - (Multiply(backdrop, source) << 1));
	}

	/// <summary>
	/// gives the first color the luminosity of the second one
	/// </summary>
	internal static void BlendHue(ref int red, ref int green, ref int blue, int colorRed, int colorGreen, int colorBlue, int lightRed, int lightGreen, int lightBlue)
	{
		int s, dR, dG, dB, l0;

		// d is the difference between the two colors' weighted averages. The weights 77, 151 and
		// 28 sum to 256, and adding 0x80 rounds the shift. Adding d to each channel of the first
		// color gives it the second color's average, l0.
		int d = ((lightRed - colorRed) * 0x0000004D + (lightGreen - colorGreen) * 0x00000097 + (lightBlue - colorBlue) * 0x0000001C + 0x80) >> 8;

		dR = colorRed + d;
		dG = colorGreen + d;
		dB = colorBlue + d;

		l0 = (lightRed * 0x0000004D + lightGreen * 0x00000097 + lightBlue * 0x0000001C + 0x80) >> 8;

		// The shift can push a channel outside 0..255. Scale factor s, in 16.16, then shrinks the
		// channels' distances from l0 just enough to bring the largest channel (d > 0) or the
		// smallest (d ≤ 0) back to the edge, keeping l0. The divisors are positive whenever they
		// are used, since maxC > 255 ≥ l0 and minC < 0 ≤ l0. Example: color (200, 200, 200) with
		// light (255, 255, 255) gives d 55, channels of 255 and s = 1.0.
		if (d > 0)
		{
			int maxC = Math.Max(dR, Math.Max(dG, dB));
			s = maxC > 0xFF ? ((0x000000FF - l0) << 16) / (maxC - l0) : 0x10000; // scaling factor
		}
		else
		{
			int minC = Math.Min(dR, Math.Min(dG, dB));
			s = minC < 0 ? (l0 << 16) / (l0 - minC) : 0x10000; // scaling factor
		}

		// Adding 0x8000 rounds the 16.16 product before the shift back to an integer.
		dR = l0 + ((((dR - l0) * s) + 0x8000) >> 16);
		dG = l0 + ((((dG - l0) * s) + 0x8000) >> 16);
		dB = l0 + ((((dB - l0) * s) + 0x8000) >> 16);

		red = dR;
		green = dG;
		blue = dB;
	}

	/// <summary>
	/// gives the first color the saturation of the second one
	/// </summary>
	internal static void BlendSaturation(ref int red, ref int green, ref int blue, int colorRed, int colorGreen, int colorBlue, int satRed, int satGreen, int satBlue)
	{
		int cMax = Math.Max(colorRed, Math.Max(colorGreen, colorBlue));
		int cMin = Math.Min(colorRed, Math.Min(colorGreen, colorBlue));

		// A gray first color has no spread between its channels to rescale, so its single channel
		// value is returned for all three.
		if (cMin == cMax)
		{
			red = colorGreen;
			green = colorGreen;
			blue = colorGreen;
			return;
		}

		int sMin = Math.Min(satRed, Math.Min(satGreen, satBlue));
		// n is the second color's spread (max minus min) divided by the first color's, in 16.16.
		// Scaling the first color's distances from its weighted average cl by n gives it the
		// second color's spread. Example: (200, 100, 100) with (150, 100, 100) gives n = 32768
		// (0.5), cl = 130 and the result (165, 115, 115).
		int n = ((Math.Max(satRed, Math.Max(satGreen, satBlue)) - sMin) << 16) / (cMax - cMin);
		int cl = (colorRed * 0x0000004D + colorGreen * 0x00000097 + colorBlue * 0x0000001C + 0x80) >> 8;

		int dR = cl + (((colorRed - cl) * n + 0x8000) >> 16);
		int dG = cl + (((colorGreen - cl) * n + 0x8000) >> 16);
		int dB = cl + (((colorBlue - cl) * n + 0x8000) >> 16);

		// check that in gamut

		int min = Math.Min(dR, Math.Min(dG, dB));
		int max = Math.Max(dR, Math.Max(dG, dB));

		// If the rescaled color leaves 0..255, the smaller of the two clip factors is applied
		// around cl so both ends fit. A factor of 0x10000 (1.0) means that side needs no clipping.
		int low;
		if (min < 0)
			low = (cl << 16) / (cl - min);
		else
			low = 0x10000;

		int high;
		if (max > 0xFF)
			high = ((0x000000FF - cl) << 16) / (max - cl);
		else
			high = 0x10000;

		int s = Math.Min(low, high);

		dR = cl + (((dR - cl) * s + 0x8000) >> 16);
		dG = cl + (((dG - cl) * s + 0x8000) >> 16);
		dB = cl + (((dB - cl) * s + 0x8000) >> 16);

		red = dR;
		green = dG;
		blue = dB;
	}

	/// <summary>
	/// swaps order of operands (source/destination).
	/// </summary>
	internal static void BlendHueSwapped(ref int red, ref int green, ref int blue, int colorRed, int colorGreen, int colorBlue, int otherRed, int otherGreen, int otherBlue)
	{
		BlendHue(ref red, ref green, ref blue, otherRed, otherGreen, otherBlue, colorRed, colorGreen, colorBlue);
	}

	/// <summary>
	/// Gives the other color the first color's weighted average through BlendHue. It then rescales
	/// that result's spread to the first color's spread with BlendSaturation, which keeps the
	/// average from the first step.
	/// </summary>
	internal static void BlendColor(ref int red, ref int green, ref int blue, int colorRed, int colorGreen, int colorBlue, int otherRed, int otherGreen, int otherBlue)
	{
		int lR = 0, lG = 0, lB = 0;

		BlendHue(ref lR, ref lG, ref lB, otherRed, otherGreen, otherBlue, colorRed, colorGreen, colorBlue);
		BlendSaturation(ref red, ref green, ref blue, lR, lG, lB, colorRed, colorGreen, colorBlue);
	}

	/// <summary>
	/// Matches exactly and case-sensitively by list position; an unknown or null name returns 0,
	/// the same as "Normal".
	/// </summary>
	internal int IndexOfBlendMode(string blendModeName)
	{
		for (int bm = 0; bm < BlendModeNames.Count; bm++)
		{
			if ((blendModeName == BlendModeNames[bm]))
			{
				return bm;
			}
		}
		return 0;
	}

	/// <summary>
	/// Codes out of range return "Normal" instead of throwing.
	/// </summary>
	internal string GetBlendModeName(int blendMode)
	{
		if (((blendMode < 0) || (blendMode >= BlendModeNames.Count)))
		{
			return "Normal";
		}
		return BlendModeNames[blendMode];
	}

	/// <summary>
	/// first * second / 255, rounded
	/// </summary>
	internal static int Multiply(int first, int second)
	{
		// Adding t >> 8 before the final shift turns division by 256 into rounded division by 255
		// for operands in 0..255. Example: 255 * 255 gives t = 65153, then (65153 + 254) >> 8 =
		// 255; 128 * 128 gives 64.
		int t = (first * second) + 0x80;
		return ((t + (t >> 8)) >> 8);
	}

	/// <summary>
	/// first + second - first * second / 255
	/// </summary>
	internal static int Screen(int first, int second)
	{
		return (first + second) - Multiply(first, second);
	}

	/// <summary>
	/// The source picks the half. Up to 127, the backdrop is multiplied by twice the source; above
	/// that, it is screened with 2s - 255, so source 200 screens with 145.
	/// </summary>
	internal static int HardLight(int backdrop, int source)
	{
		int doubled = source << 1;
		if (source <= 127)
		{
			return Multiply(backdrop, doubled);
		}
		return Screen(backdrop, doubled - 255);
	}

	internal static int Overlay(int backdrop, int source)
	{
		// Same formula with the operands swapped, so the backdrop value picks the multiply half or
		// the screen half.
		return HardLight(source, backdrop);
	}

	/// <summary>
	/// Right and Bottom are exclusive edges: offset plus size.
	/// </summary>
	internal static PixelRect GetBounds(ref LayerBuffer layer)
	{
		PixelRect bounds;
		bounds.Left = layer.OffsetX;
		bounds.Top = layer.OffsetY;
		bounds.Right = layer.OffsetX + layer.Width;
		bounds.Bottom = layer.OffsetY + layer.Height;
		return bounds;
	}

	/// <summary>
	/// Min(backdrop, source)
	/// </summary>
	internal static int Darken(int backdrop, int source)
	{
		return Math.Min(backdrop, source);
	}

	/// <summary>
	/// Blends width pixels of interleaved data, taking the last channel as alpha, starting at the
	/// given offsets and writing the results into backdrop.
	/// </summary>
	internal static void BlendChannelRows(ref byte[] backdrop, ref byte[] layer, int channels, int width, int blendMode, int layerOffset, int backdropOffset)
	{
		int blended, sourceValue, backdropValue, channel, layerAlpha, backdropAlpha;
		int alphaIndex = channels - 1;
		while (width-- > 0)
		{
			layerAlpha = layer[alphaIndex + layerOffset];
			backdropAlpha = backdrop[alphaIndex + backdropOffset];
			int sharedAlpha = Multiply(layerAlpha, backdropAlpha);
			// 65280 / alpha equals 255 * 256 / alpha, so value * scale >> 8 divides alpha out of a
			// stored channel. Example: alpha 128 and value 64 give scale 510 and 127. Zero alpha
			// gives scale 0, so the value becomes 0.
			int layerScale = layerAlpha > 0 ? 65280 / layerAlpha : 0;
			int backdropScale = backdropAlpha > 0 ? 65280 / backdropAlpha : 0;
			channel = 0;
			for (; channel < alphaIndex; channel++)
			{
				sourceValue = layer[channel + layerOffset] * layerScale >> 8;
				backdropValue = backdrop[channel + backdropOffset] * backdropScale >> 8;
				// A mode code with no case below leaves the blend result at 255.
				blended = 255;
				switch (blendMode)
				{
					case 0:
						blended = sourceValue;
						break;
					case 1:
						blended = Multiply(backdropValue, sourceValue);
						break;
					case 2:
						blended = Screen(backdropValue, sourceValue);
						break;
					case 3:
						blended = Overlay(backdropValue, sourceValue);
						break;
					case 4:
						blended = Darken(backdropValue, sourceValue);
						break;
					case 5:
						blended = BlendLighten(backdropValue, sourceValue);
						break;
					case 7:
						blended = BlendColorBurn(backdropValue, sourceValue);
						break;
					case 8:
						blended = BlendColorDodge(backdropValue, sourceValue);
						break;
					case 10:
						blended = HardLight(backdropValue, sourceValue);
						break;
					case 11:
						blended = BlendSoftLight(backdropValue, sourceValue);
						break;
					case 12:
						blended = BlendDifference(backdropValue, sourceValue);
						break;
					case 13:
						blended = BlendExclusion(backdropValue, sourceValue);
						break;
				}
				// Adds three terms: the stored backdrop channel weighted by the layer's
				// transparency, the stored layer channel weighted by the backdrop's transparency,
				// and the blend result weighted by both alphas. The (byte) cast keeps the low 8
				// bits and does not clamp.
				backdrop[channel + backdropOffset] = (byte)(Multiply(255 - layerAlpha, backdrop[channel + backdropOffset]) + Multiply(255 - backdropAlpha, layer[channel + layerOffset]) + Multiply(sharedAlpha, blended));
			}
			// Alpha of the union: a + b - a*b/255. Example: alphas 128 and 128 give 192.
			backdrop[channel + backdropOffset] = (byte)(backdropAlpha + layerAlpha - sharedAlpha);
			layerOffset += channels;
			backdropOffset += channels;
		}
	}

	/// <summary>
	/// 4-channel counterpart of BlendChannelRows for codes 14 to 17, which blend the three color
	/// channels together. count is the number of pixels. Any other code leaves the blended color at
	/// (0, 0, 0).
	/// </summary>
	internal static void BlendPixelsNonSeparable(ref byte[] backdrop, ref byte[] layer, int count, int blendMode, int layerOffset, int backdropOffset)
	{
		while (count-- > 0)
		{
			int red = 0;
			int green = 0;
			int blue = 0;
			int layerAlpha = layer[3 + layerOffset];
			int backdropAlpha = backdrop[3 + backdropOffset];
			int sharedAlpha = Multiply(layerAlpha, backdropAlpha);
			int layerScale = layerAlpha > 0 ? 65280 / layerAlpha : 0;
			int backdropScale = backdropAlpha > 0 ? 65280 / backdropAlpha : 0;

			int sR = layer[layerOffset] * layerScale >> 8;
			int sG = layer[1 + layerOffset] * layerScale >> 8;
			int sB = layer[2 + layerOffset] * layerScale >> 8;
			int bR = backdrop[backdropOffset] * backdropScale >> 8;
			int bG = backdrop[1 + backdropOffset] * backdropScale >> 8;
			int bB = backdrop[2 + backdropOffset] * backdropScale >> 8;

			// Code 14 gives the source the backdrop's average and spread, and 15 rescales the
			// backdrop to the source's spread. Code 16 gives the source the backdrop's weighted
			// average, and 17 gives the backdrop the source's.
			switch (blendMode)
			{
				case 14:
					BlendColor(ref red, ref green, ref blue, bR, bG, bB, sR, sG, sB);
					break;
				case 15:
					BlendSaturation(ref red, ref green, ref blue, bR, bG, bB, sR, sG, sB);
					break;
				case 16:
					BlendHueSwapped(ref red, ref green, ref blue, bR, bG, bB, sR, sG, sB);
					break;
				case 17:
					BlendHue(ref red, ref green, ref blue, bR, bG, bB, sR, sG, sB);
					break;
			}

			// Uses the same three-term compositing as the per-channel path, applied to red, green
			// and blue, followed by the union alpha.
			backdrop[backdropOffset] = (byte)(Multiply(255 - layerAlpha, backdrop[backdropOffset]) + Multiply(255 - backdropAlpha, layer[layerOffset]) + Multiply(sharedAlpha, red));
			backdrop[1 + backdropOffset] = (byte)(Multiply(255 - layerAlpha, backdrop[1 + backdropOffset]) + Multiply(255 - backdropAlpha, layer[1 + layerOffset]) + Multiply(sharedAlpha, green));
			backdrop[2 + backdropOffset] = (byte)(Multiply(255 - layerAlpha, backdrop[2 + backdropOffset]) + Multiply(255 - backdropAlpha, layer[2 + layerOffset]) + Multiply(sharedAlpha, blue));
			backdrop[3 + backdropOffset] = (byte)(backdropAlpha + layerAlpha - sharedAlpha);
			layerOffset += 4;
			backdropOffset += 4;
		}
	}

	/// <summary>
	/// Masked per-channel blend of one row, with buffers starting at index 0. Each pixel's coverage
	/// is its mask byte times opacity, and pixels with zero coverage are left untouched.
	/// </summary>
	internal static void BlendMaskedRows(ref byte[] backdrop, ref byte[] layer, int channels, int width, int blendMode, ref byte[] mask, int opacity)
	{
		int sourceValue, blended, backdropValue, channel, coverage, backdropAlpha;
		int alphaIndex = channels - 1;
		int position = 0;
		int maskIndex = 0;

		// Fast path for mode 0 at opacity 255. Multiply(m, 255) equals m, so any nonzero mask byte
		// copies the whole layer pixel, alpha included, with no partial blending.
		if (opacity == 255 && blendMode == 0)
		{
			while (width-- > 0)
			{
				// Each pixel reads one mask byte and then its channel bytes; the mask and the
				// pixel data keep separate counters.
				int maskValue = Multiply(mask[maskIndex], opacity);
				maskIndex++;
				if (maskValue != 0)
				{
					for (channel = 0; channel < channels; channel++)
					{
						backdrop[channel + position] = layer[channel + position];
					}
				}
				position += channels;
			}
			return;
		}

		while (width-- > 0)
		{
			int maskByte = mask[maskIndex];
			maskIndex++;
			coverage = Multiply(maskByte, opacity);
			if (coverage != 0)
			{
				int layerAlpha = layer[alphaIndex + position];
				backdropAlpha = backdrop[alphaIndex + position];
				// The result alpha combines backdrop alpha with coverage as ba + c - ba*c/255; the
				// layer's own alpha does not enter it. Example: ba 200 and coverage 100 give
				// shared 78 and result alpha 222.
				int sharedAlpha = Multiply(backdropAlpha, coverage);
				int layerScale = layerAlpha > 0 ? 65280 / layerAlpha : 0;
				int backdropScale = backdropAlpha > 0 ? 65280 / backdropAlpha : 0;
				int resultAlpha = backdrop[alphaIndex + position] = Convert.ToByte(backdropAlpha - sharedAlpha + coverage);
				// 65280 / maskByte equals 255 * 256 / maskByte; below, it stretches the source's
				// distance from the backdrop by a factor of 255 / mask.
				int maskScale = maskByte > 0 ? 65280 / maskByte : 0;
				if (resultAlpha != 0)
				{
					for (channel = 0; channel < alphaIndex; channel++)
					{
						sourceValue = layer[channel + position] * layerScale >> 8;
						backdropValue = backdrop[channel + position] * backdropScale >> 8;
						blended = 255;
						// Example: backdrop 100, source 150 and mask 128 give (50 * 510 >> 8) +
						// 100 = 199, which is then clamped to 0..255.
						sourceValue = ((sourceValue - backdropValue) * maskScale >> 8) + backdropValue;
						if (sourceValue < 0)
						{
							sourceValue = 0;
						}
						if (sourceValue > 255)
						{
							sourceValue = 255;
						}
						switch (blendMode)
						{
							case 0:
								blended = sourceValue;
								break;
							case 1:
								blended = Multiply(backdropValue, sourceValue);
								break;
							case 2:
								blended = Screen(backdropValue, sourceValue);
								break;
							case 3:
								blended = Overlay(backdropValue, sourceValue);
								break;
							case 4:
								blended = Darken(backdropValue, sourceValue);
								break;
							case 5:
								blended = BlendLighten(backdropValue, sourceValue);
								break;
							case 7:
								blended = BlendColorBurn(backdropValue, sourceValue);
								break;
							case 8:
								blended = BlendColorDodge(backdropValue, sourceValue);
								break;
							case 10:
								blended = HardLight(backdropValue, sourceValue);
								break;
							case 11:
								blended = BlendSoftLight(backdropValue, sourceValue);
								break;
							case 12:
								blended = BlendDifference(backdropValue, sourceValue);
								break;
							case 13:
								blended = BlendExclusion(backdropValue, sourceValue);
								break;
						}
						// Mixes the alpha-divided values, weighted by coverage and the backdrop's
						// alpha, and clamps the sum to 0..255. It then multiplies by the result
						// alpha to store the channel.
						blended = Multiply(255 - coverage, backdropValue) + Multiply(Multiply(255 - backdropAlpha, sourceValue), coverage) + Multiply(sharedAlpha, blended);
						if (blended < 0)
						{
							blended = 0;
						}
						if (blended > 255)
						{
							blended = 255;
						}
						backdrop[channel + position] = Convert.ToByte(Multiply(blended, resultAlpha));
					}
				}
			}
			position += channels;
		}
	}

	/// <summary>
	/// 4-channel masked counterpart for codes 14 to 17, using the same coverage, result alpha and
	/// 255 / mask stretch as BlendMaskedRows.
	/// </summary>
	internal static void BlendMaskedPixels(ref byte[] backdrop, ref byte[] layer, int count, int blendMode, ref byte[] mask, int opacity)
	{
		int position = 0;
		int maskIndex = 0;
		while (count-- > 0)
		{
			int maskByte = Convert.ToInt32(mask[maskIndex]);
			maskIndex++;
			int coverage = Multiply(maskByte, opacity);
			if (coverage != 0)
			{
				int layerAlpha = layer[3 + position];
				int backdropAlpha = backdrop[3 + position];
				int sharedAlpha = Multiply(backdropAlpha, coverage);
				byte resultAlpha = Convert.ToByte(backdropAlpha - sharedAlpha + coverage);
				backdrop[3 + position] = resultAlpha;
				if (resultAlpha != 0)
				{
					int maskScale = maskByte > 0 ? 65280 / maskByte : 0;
					int red = 0;
					int green = 0;
					int blue = 0;
					int layerScale = layerAlpha > 0 ? 65280 / layerAlpha : 0;
					int backdropScale = backdropAlpha > 0 ? 65280 / backdropAlpha : 0;

					int sR = layer[position] * layerScale >> 8;
					int sG = layer[1 + position] * layerScale >> 8;
					int sB = layer[2 + position] * layerScale >> 8;
					int bR = backdrop[position] * backdropScale >> 8;
					int bG = backdrop[1 + position] * backdropScale >> 8;
					int bB = backdrop[2 + position] * backdropScale >> 8;

					// These stretched values are not clamped, so they can leave 0..255 before
					// entering the hue and saturation routines.
					sR = ((sR - bR) * maskScale >> 8) + bR;
					sG = ((sG - bG) * maskScale >> 8) + bG;
					sB = ((sB - bB) * maskScale >> 8) + bB;

					switch (blendMode)
					{
						case 14:
							BlendColor(ref red, ref green, ref blue, bR, bG, bB, sR, sG, sB);
							break;
						case 15:
							BlendSaturation(ref red, ref green, ref blue, bR, bG, bB, sR, sG, sB);
							break;
						case 16:
							BlendHueSwapped(ref red, ref green, ref blue, bR, bG, bB, sR, sG, sB);
							break;
						case 17:
							BlendHue(ref red, ref green, ref blue, bR, bG, bB, sR, sG, sB);
							break;
					}

					// The first term reads the stored backdrop byte. The sum passes through
					// Math.Abs and Multiply, and any result above 255 makes Convert.ToByte throw
					// OverflowException.
					red = Multiply(255 - coverage, backdrop[position]) + Multiply(Multiply(255 - backdropAlpha, sR), coverage) + Multiply(sharedAlpha, red);
					green = Multiply(255 - coverage, backdrop[1 + position]) + Multiply(Multiply(255 - backdropAlpha, sG), coverage) + Multiply(sharedAlpha, green);
					blue = Multiply(255 - coverage, backdrop[2 + position]) + Multiply(Multiply(255 - backdropAlpha, sB), coverage) + Multiply(sharedAlpha, blue);

					backdrop[position] = Convert.ToByte(Multiply(resultAlpha, Math.Abs(red)));
					backdrop[1 + position] = Convert.ToByte(Multiply(resultAlpha, Math.Abs(green)));
					backdrop[2 + position] = Convert.ToByte(Multiply(resultAlpha, Math.Abs(blue)));
				}
			}
			position += 4;
		}
	}

	/// <summary>
	/// Pixel block placed at (OffsetX, OffsetY) in a shared coordinate space. Pixels is stored row
	/// by row with Channels interleaved bytes per pixel, and the blend routines take the last byte
	/// as alpha; a mask buffer uses one byte per pixel.
	/// </summary>
	internal sealed class LayerBuffer
	{
		internal int OffsetX;
		internal int OffsetY;
		internal int Width;
		internal int Height;
		internal int Channels;
		internal LayerBuffer Parent;
		internal int Flags;
		internal int Tag;
		internal int Index;
		internal int Level;
		internal byte[] Pixels = new byte[0];
	}

	internal struct PixelRect
	{
		internal int Left;
		internal int Top;
		internal int Right;
		internal int Bottom;
	}
}
