/*
 * Composites one pixel region onto another with integer blend modes. BlendRegion clips the source
 * against the target and may scale the source by opacity. It then sends each overlapping row to a
 * per-channel blender for modes 0 to 13, or to an RGB-triple blender using SetLuminance and
 * ClipColor for four-channel mode 14 and up. A mask switches both blenders to masked variants.
 * Colour bytes count as premultiplied by the last channel, alpha. The blenders divide by alpha
 * before a mode function and weight by alpha after. All arithmetic uses 0..255 integers, with
 * Multiply as the rounded product over 255.
 */
using System;
using System.Collections.Generic;

internal sealed class BlendModes
{
	/// <summary>
	/// A rectangle of pixels placed at OffsetX, OffsetY in a shared coordinate space. Pixels holds
	/// Height rows of Width*Channels bytes, with the channels interleaved per pixel and the last
	/// one read as alpha. A region used as a mask is read as one byte per pixel, whatever Channels
	/// says.
	/// </summary>
	[Configuration(FormatKind.Serializable)]
	internal sealed class PixelRegion
	{
		[Serialized]
		internal int OffsetX;

		[Serialized]
		internal int OffsetY;

		[Serialized]
		internal int Width;

		[Serialized]
		internal int Height;

		[Serialized]
		internal int Channels;

		[Serialized]
		internal PixelRegion Parent;

		[Serialized]
		internal int Reserved1;

		[Serialized]
		internal int Reserved2;

		[Serialized]
		internal int Reserved3;

		[Serialized]
		internal int Reserved4;

		[Serialized]
		internal byte[] Pixels = new byte[0];
	}

	/// <summary>
	/// Region edges as built by ToBounds. Right and Bottom are exclusive, so a region at 5 with
	/// width 10 spans columns 5 to 14.
	/// </summary>
	[Configuration(FormatKind.Serializable)]
	internal struct Bounds2
	{
		[Serialized]
		internal int Left;

		[Serialized]
		internal int Top;

		[Serialized]
		internal int Right;

		[Serialized]
		internal int Bottom;
	}

	/// <summary>
	/// Names for GetModeIndex and GetModeName, looked up by list position; the first entry also
	/// serves as the fallback name.
	/// </summary>
	internal List<string> modeNames = new List<string>((IEnumerable<string>)new string[16]
	{
		StringTable.GetString(1522882635),
		StringTable.GetString(1523534325),
		StringTable.GetString(1523534330),
		StringTable.GetString(1523534313),
		StringTable.GetString(1523534303),
		StringTable.GetString(1523534274),
		StringTable.GetString(1523534256),
		StringTable.GetString(1523534243),
		StringTable.GetString(1523534227),
		StringTable.GetString(1523534211),
		StringTable.GetString(1523533939),
		StringTable.GetString(1523533922),
		StringTable.GetString(1523533906),
		StringTable.GetString(1523533892),
		StringTable.GetString(1522729989),
		StringTable.GetString(1523533879)
	});

	internal static int BlendLighten(int backdrop, int source)
	{
		return Math.Max(backdrop, source);
	}

	/// <summary>
	/// Inverts the source and divides the backdrop by it: (510b + s')/(2s') is 255*b/s' rounded.
	/// Backdrop 20 with source 100 gives s' 155 and 10355/310 = 33. Source 255 makes s' zero, but
	/// backdrop 0 has already returned and any other backdrop takes the 255 branch, so the divisor
	/// is never zero.
	/// </summary>
	internal static int BlendColorDodge(int backdrop, int source)
	{
		source = byte.MaxValue - source;
		if (backdrop == 0)
		{
			return 0;
		}
		if (backdrop >= source)
		{
			return 255;
		}
		return (510 * backdrop + source) / (source << 1);
	}

	/// <summary>
	/// Blends the source region over the target where the two overlap. When maskMode is 0 the
	/// per-pixel mask is used; modes 14 and up on four-channel data take the non-separable paths.
	/// </summary>
	internal static void BlendRegion(ref PixelRegion target, ref PixelRegion source, int opacity, int mode, int maskMode, ref PixelRegion mask)
	{
		byte[] sourcePixels;
		int count;
		int index;
		// When this bitwise AND is below 255, every byte of source.Pixels, alpha included, is
		// scaled by opacity in place, so the caller's source region is changed. Opacity must stay
		// within 0..255; otherwise Multiply can exceed a byte and Convert.ToByte throws.
		if ((maskMode & opacity) < 255)
		{
			sourcePixels = source.Pixels;
			count = source.Width * source.Height * source.Channels;
			index = 0;
			while (count-- > 0)
			{
				sourcePixels[index] = Convert.ToByte(Multiply(sourcePixels[index], opacity));
				index++;
			}
		}
		// The overlap is where both bounds meet. A 10x10 target at 0,0 and a 10x10 source at 5,5
		// give left 5, top 5, width 5 and 5 rows.
		Bounds2 bounds = ToBounds(ref target);
		Bounds2 sourceBounds = ToBounds(ref source);
		int left = Math.Max(bounds.Left, sourceBounds.Left);
		int top = Math.Max(bounds.Top, sourceBounds.Top);
		int width = Math.Min(bounds.Right, sourceBounds.Right) - left;
		int rows = Math.Min(bounds.Bottom, sourceBounds.Bottom) - top;
		// Regions that only touch or do not meet return here, but any opacity scaling above has
		// already been applied to the source.
		if (width <= 0 || rows <= 0)
		{
			return;
		}
		count = source.Channels;
		// The offset of the overlap's top-left corner inside the source, in bytes; for example top
		// 2, left 3, width 10, 4 channels gives (2*10+3)*4 = 92.
		int sourceOffset = ((top - source.OffsetY) * source.Width + (left - source.OffsetX)) * count;
		// Copies from the overlap's first byte to the end of the array rather than just the
		// overlap, so each later row can be reached by stepping a full region width. The bytes
		// outside the overlap are written back to the target unchanged at the end.
		sourcePixels = new byte[source.Pixels.Length - sourceOffset];
		Buffer.BlockCopy(source.Pixels, sourceOffset, sourcePixels, 0, sourcePixels.Length);
		int targetOffset = ((top - target.OffsetY) * target.Width + (left - target.OffsetX)) * count;
		byte[] targetPixels = new byte[target.Pixels.Length - targetOffset];
		Buffer.BlockCopy(target.Pixels, targetOffset, targetPixels, 0, targetPixels.Length);
		if (maskMode == 0)
		{
			// The mask is addressed with one byte per pixel, with no channel factor.
			int maskOffset = (top - mask.OffsetY) * mask.Width + (left - mask.OffsetX);
			byte[] maskPixels = new byte[mask.Pixels.Length - maskOffset];
			Buffer.BlockCopy(mask.Pixels, maskOffset, maskPixels, 0, mask.Pixels.Length - maskOffset);
			int sourceRow = 0;
			int targetRow = 0;
			int maskRow = 0;
			byte[] sourceRowPixels = new byte[width * count];
			byte[] targetRowPixels = new byte[width * count];
			byte[] maskRowPixels = new byte[width];
			// Each row goes through buffers exactly width pixels wide, and only the target row is
			// copied back. Each row start then advances by its own region's width, so the three
			// regions may differ in width.
			while (rows-- > 0)
			{
				Buffer.BlockCopy(sourcePixels, sourceRow, sourceRowPixels, 0, sourceRowPixels.Length);
				Buffer.BlockCopy(targetPixels, targetRow, targetRowPixels, 0, targetRowPixels.Length);
				Buffer.BlockCopy(maskPixels, maskRow, maskRowPixels, 0, maskRowPixels.Length);
				// The RGB-triple blenders assume four bytes per pixel with alpha at index 3, so
				// they are used only when Channels is 4.
				if (count == 4 && mode >= 14)
				{
					BlendPixelsMasked(ref targetRowPixels, ref sourceRowPixels, width, mode, ref maskRowPixels, opacity);
				}
				else
				{
					BlendRowsWithMask(ref targetRowPixels, ref sourceRowPixels, count, width, mode, ref maskRowPixels, opacity);
				}
				Buffer.BlockCopy(targetRowPixels, 0, targetPixels, targetRow, targetRowPixels.Length);
				sourceRow += source.Width * count;
				targetRow += target.Width * count;
				maskRow += mask.Width;
			}
			Buffer.BlockCopy(targetPixels, 0, target.Pixels, targetOffset, targetPixels.Length);
			return;
		}
		// Without a mask, the blenders work in place on targetPixels at running row offsets, and
		// the copied span is written back once after the loop.
		int sourceRowOffset = 0;
		int targetRowOffset = 0;
		while (rows-- > 0)
		{
			if (count == 4 && mode >= 14)
			{
				BlendPixelsArgb(ref targetPixels, ref sourcePixels, width, mode, sourceRowOffset, targetRowOffset);
			}
			else
			{
				BlendRowsGeneric(ref targetPixels, ref sourcePixels, count, width, mode, sourceRowOffset, targetRowOffset);
			}
			sourceRowOffset += source.Width * count;
			targetRowOffset += target.Width * count;
		}
		Buffer.BlockCopy(targetPixels, 0, target.Pixels, targetOffset, targetPixels.Length);
	}

	/// <summary>
	/// Inverts the backdrop instead of the source. Backdrop 255 gives 255. A source at or below the
	/// inverted backdrop gives 0, which also keeps a zero source out of the division. Otherwise the
	/// result is 255 - (510b' + s)/(2s); backdrop 200 with source 100 gives b' 55 and 255 -
	/// 28150/200 = 115.
	/// </summary>
	internal static int BlendColorBurn(int backdrop, int source)
	{
		backdrop = byte.MaxValue - backdrop;
		if (backdrop == 0)
		{
			return 255;
		}
		if (backdrop >= source)
		{
			return 0;
		}
		return 255 - (510 * backdrop + source) / (source << 1);
	}

	/// <summary>
	/// Below 128, the source darkens the backdrop by a product term. From 128 up, it moves the
	/// backdrop toward a curve. For backdrops of 64 (a quarter of 255) and up, the curve is the
	/// square root of b*255. Below 64, it is the cubic ((16b-12)b+4)b in 0..255 units, where 3060 =
	/// 12*255 and 1020 = 4*255. Backdrop 64 gives a curve of 127.
	/// </summary>
	internal static int BlendSoftLight(int backdrop, int source)
	{
		if (source < 128)
		{
			return backdrop - Multiply(Multiply(255 - (source << 1), backdrop), 255 - backdrop);
		}
		int curve = ((backdrop >= 64) ? ((int)Math.Sqrt((float)backdrop * 255f)) : Multiply(Multiply((backdrop << 4) - 3060, backdrop) + 1020, backdrop));
		return backdrop + Multiply((source << 1) - 255, curve - backdrop);
	}

	internal static int BlendDifference(int backdrop, int source)
	{
		return Math.Abs(backdrop - source);
	}

	/// <summary>
	/// The sum minus twice the product: 255 with 255 gives 0, and 255 with 0 gives 255.
	/// </summary>
	internal static int BlendExclusion(int backdrop, int source)
	{
		return backdrop + source - (Multiply(backdrop, source) << 1);
	}

	/// <summary>
	/// Shifts the first colour so that its luminance matches the lum colour. The weights 77, 151
	/// and 28 sum to 256, so the shift by 8 divides by 256 and the added 128 rounds; white gives
	/// (255*256+128)&gt;&gt;8 = 255.
	/// </summary>
	internal static void SetLuminance(ref int resultRed, ref int resultGreen, ref int resultBlue, int red, int green, int blue, int lumRed, int lumGreen, int lumBlue)
	{
		int lr = lumRed;
		int lg = lumGreen;
		int lb = lumBlue;
		int r = red;
		int g = green;
		int b = blue;
		// The luminance gap is added equally to all three channels, so the differences between the
		// channels are kept.
		int delta = (lr - r) * 77 + (lg - g) * 151 + (lb - b) * 28 + 128 >> 8;
		r += delta;
		g += delta;
		b += delta;
		int luminance = lr * 77 + lg * 151 + lb * 28 + 128 >> 8;
		int scale;
		// After the shift one channel can leave 0..255; the scale pulls the channels toward
		// luminance so the extreme one lands on the limit. If that channel stays within 0..255
		// the scale stays at one.
		if (delta > 0)
		{
			int max = Math.Max(r, Math.Max(g, b));
			scale = (max > 255) ? ((255 - luminance << 16) / (max - luminance)) : 65536;
		}
		else
		{
			int min = Math.Min(r, Math.Min(g, b));
			scale = (min < 0) ? ((luminance << 16) / (luminance - min)) : 65536;
		}
		r = luminance + ((r - luminance) * scale + 32768 >> 16);
		g = luminance + ((g - luminance) * scale + 32768 >> 16);
		b = luminance + ((b - luminance) * scale + 32768 >> 16);
		resultRed = r;
		resultGreen = g;
		resultBlue = b;
	}

	/// <summary>
	/// Gives the first colour the channel spread (max minus min) of the ref colour, scaling each
	/// channel about the first colour's own luminance. If any channel then leaves 0..255, the
	/// channels are pulled toward luminance again. For example, colour 150,100,100 (spread 50) with
	/// ref 200,100,0 (spread 200) gives scale 4, luminance 115 and the result 255,55,55.
	/// </summary>
	internal static void ClipColor(ref int resultRed, ref int resultGreen, ref int resultBlue, int red, int green, int blue, int refRed, int refGreen, int refBlue)
	{
		int r = red;
		int g = green;
		int b = blue;
		int refR = refRed;
		int refG = refGreen;
		int refB = refBlue;
		int max = Math.Max(r, Math.Max(g, b));
		int min = Math.Min(r, Math.Min(g, b));
		// A gray colour has no spread to scale, and this check also keeps max - min out of the
		// division below as a zero.
		if (min == max)
		{
			resultRed = g;
			resultGreen = g;
			resultBlue = g;
			return;
		}
		int refMin = Math.Min(refR, Math.Min(refG, refB));
		int scale = (Math.Max(refR, Math.Max(refG, refB)) - refMin << 16) / (max - min);
		int luminance = r * 77 + g * 151 + b * 28 + 128 >> 8;
		int newR = luminance + ((r - luminance) * scale + 32768 >> 16);
		int newG = luminance + ((g - luminance) * scale + 32768 >> 16);
		int newB = luminance + ((b - luminance) * scale + 32768 >> 16);
		int newMin = Math.Min(newR, Math.Min(newG, newB));
		int newMax = Math.Max(newR, Math.Max(newG, newB));
		int lowScale;
		if (newMin < 0)
		{
			lowScale = (luminance << 16) / (luminance - newMin);
		}
		else
		{
			lowScale = 65536;
		}
		int highScale;
		if (newMax > 255)
		{
			highScale = (255 - luminance << 16) / (newMax - luminance);
		}
		else
		{
			highScale = 65536;
		}
		// Taking the smaller of the two limits gives one scale that keeps both ends within 0..255.
		scale = Math.Min(lowScale, highScale);
		newR = luminance + ((newR - luminance) * scale + 32768 >> 16);
		newG = luminance + ((newG - luminance) * scale + 32768 >> 16);
		newB = luminance + ((newB - luminance) * scale + 32768 >> 16);
		resultRed = newR;
		resultGreen = newG;
		resultBlue = newB;
	}

	/// <summary>
	/// Swaps the colour roles, so the result is the other colour moved to the luminance of red,
	/// green, blue.
	/// </summary>
	internal static void BlendColor(ref int resultRed, ref int resultGreen, ref int resultBlue, int red, int green, int blue, int otherRed, int otherGreen, int otherBlue)
	{
		SetLuminance(ref resultRed, ref resultGreen, ref resultBlue, otherRed, otherGreen, otherBlue, red, green, blue);
	}

	/// <summary>
	/// Moves the other colour to the luminance of red, green, blue, then gives it the channel
	/// spread of red, green, blue through ClipColor.
	/// </summary>
	internal static void BlendLuminosity(ref int resultRed, ref int resultGreen, ref int resultBlue, int red, int green, int blue, int otherRed, int otherGreen, int otherBlue)
	{
		int tempRed = 0;
		int tempGreen = 0;
		int tempBlue = 0;
		SetLuminance(ref tempRed, ref tempGreen, ref tempBlue, otherRed, otherGreen, otherBlue, red, green, blue);
		ClipColor(ref resultRed, ref resultGreen, ref resultBlue, tempRed, tempGreen, tempBlue, red, green, blue);
	}

	/// <summary>
	/// An unknown name returns 0, the same result as a match on the first entry.
	/// </summary>
	internal int GetModeIndex(string name)
	{
		for (int i = 0; i < modeNames.Count; i++)
		{
			if (name == modeNames[i])
			{
				return i;
			}
		}
		return 0;
	}

	internal string GetModeName(int index)
	{
		if (index >= 0 && index < modeNames.Count)
		{
			return modeNames[index];
		}
		return StringTable.GetString(1522882635);
	}

	/// <summary>
	/// Computes a rounded a*b/255 without division; adding the high byte back turns the division by
	/// 256 into one close to 255. 255*255 gives 255, 128*255 gives 128, and 0 gives 0.
	/// </summary>
	internal static int Multiply(int first, int second)
	{
		int product = first * second + 128;
		return product + (product >> 8) >> 8;
	}

	internal static int Screen(int backdrop, int source)
	{
		return backdrop + source - Multiply(backdrop, source);
	}

	/// <summary>
	/// Sources up to 127 multiply the backdrop by twice the source. Higher sources screen the
	/// backdrop with 2s-255, so source 200 screens with 145.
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

	/// <summary>
	/// HardLight with the two arguments swapped, so the backdrop picks the branch.
	/// </summary>
	internal static int Overlay(int backdrop, int source)
	{
		return HardLight(source, backdrop);
	}

	internal static Bounds2 ToBounds(ref PixelRegion region)
	{
		Bounds2 result = default(Bounds2);
		result.Left = region.OffsetX;
		result.Top = region.OffsetY;
		result.Right = region.OffsetX + region.Width;
		result.Bottom = region.OffsetY + region.Height;
		return result;
	}

	internal static int Darken(int backdrop, int source)
	{
		return Math.Min(backdrop, source);
	}

	/// <summary>
	/// Blends count pixels in place in target for modes 0 to 13, with alpha in the last channel.
	/// Each colour channel is unpremultiplied and run through the mode function. It is then
	/// recombined on the stored bytes as (1-sa)*t + (1-ta)*s + sa*ta*B. The channel loop stops
	/// before the alpha slot, which is set last.
	/// </summary>
	internal static void BlendRowsGeneric(ref byte[] target, ref byte[] source, int channels, int count, int mode, int sourceOffset, int targetOffset)
	{
		int alphaIndex = channels - 1;
		while (count-- > 0)
		{
			int sourceAlpha = source[alphaIndex + sourceOffset];
			int targetAlpha = target[alphaIndex + targetOffset];
			int combinedAlpha = Multiply(sourceAlpha, targetAlpha);
			// 65280 is 255*256, so value*scale>>8 is value*255/alpha: value 64 at alpha 128 gives
			// scale 510 and 127. Alpha 0 gives scale 0, which turns every channel of that pixel
			// into 0.
			int sourceScale = ((sourceAlpha > 0) ? (65280 / sourceAlpha) : 0);
			int targetScale = ((targetAlpha > 0) ? (65280 / targetAlpha) : 0);
			int channel = 0;
			while (channel < alphaIndex)
			{
				int sourceValue = source[channel + sourceOffset] * sourceScale >> 8;
				int targetValue = target[channel + targetOffset] * targetScale >> 8;
				int blended = 255;
				switch (mode)
				{
				case 0:
					blended = sourceValue;
					break;
				case 1:
					blended = Multiply(targetValue, sourceValue);
					break;
				case 2:
					blended = Screen(targetValue, sourceValue);
					break;
				case 3:
					blended = Overlay(targetValue, sourceValue);
					break;
				case 4:
					blended = Darken(targetValue, sourceValue);
					break;
				case 5:
					blended = BlendLighten(targetValue, sourceValue);
					break;
				case 7:
					blended = BlendColorDodge(targetValue, sourceValue);
					break;
				case 8:
					blended = BlendColorBurn(targetValue, sourceValue);
					break;
				case 10:
					blended = HardLight(targetValue, sourceValue);
					break;
				case 11:
					blended = BlendSoftLight(targetValue, sourceValue);
					break;
				case 12:
					blended = BlendDifference(targetValue, sourceValue);
					break;
				case 13:
					blended = BlendExclusion(targetValue, sourceValue);
					break;
				}
				target[channel + targetOffset] = (byte)(Multiply(255 - sourceAlpha, target[channel + targetOffset]) + Multiply(255 - targetAlpha, source[channel + sourceOffset]) + Multiply(combinedAlpha, blended));
				channel++;
			}
			// The union of the two coverages, ta + sa - ta*sa: 128 over 128 gives 256 - 64 = 192.
			target[channel + targetOffset] = (byte)(targetAlpha + sourceAlpha - combinedAlpha);
			sourceOffset += channels;
			targetOffset += channels;
		}
	}

	/// <summary>
	/// Uses the same compositing as BlendRowsGeneric for four-byte pixels. Modes 14 to 17 need all
	/// three colours at once, so R, G and B at offsets 0 to 2 are unpremultiplied together and
	/// passed to the colour functions with the target first. They are then written back, with alpha
	/// at offset 3.
	/// </summary>
	internal static void BlendPixelsArgb(ref byte[] target, ref byte[] source, int count, int mode, int sourceOffset, int targetOffset)
	{
		while (count-- > 0)
		{
			int blendedRed = 0;
			int blendedGreen = 0;
			int blendedBlue = 0;
			int sourceAlpha = source[3 + sourceOffset];
			int targetAlpha = target[3 + targetOffset];
			int combinedAlpha = Multiply(sourceAlpha, targetAlpha);
			int sourceScale = ((sourceAlpha > 0) ? (65280 / sourceAlpha) : 0);
			int targetScale = ((targetAlpha > 0) ? (65280 / targetAlpha) : 0);
			int sourceRed = source[sourceOffset] * sourceScale >> 8;
			int sourceGreen = source[1 + sourceOffset] * sourceScale >> 8;
			int sourceBlue = source[2 + sourceOffset] * sourceScale >> 8;
			int targetRed = target[targetOffset] * targetScale >> 8;
			int targetGreen = target[1 + targetOffset] * targetScale >> 8;
			int targetBlue = target[2 + targetOffset] * targetScale >> 8;
			switch (mode)
			{
			case 14:
				BlendLuminosity(ref blendedRed, ref blendedGreen, ref blendedBlue, targetRed, targetGreen, targetBlue, sourceRed, sourceGreen, sourceBlue);
				break;
			case 15:
				ClipColor(ref blendedRed, ref blendedGreen, ref blendedBlue, targetRed, targetGreen, targetBlue, sourceRed, sourceGreen, sourceBlue);
				break;
			case 16:
				BlendColor(ref blendedRed, ref blendedGreen, ref blendedBlue, targetRed, targetGreen, targetBlue, sourceRed, sourceGreen, sourceBlue);
				break;
			case 17:
				SetLuminance(ref blendedRed, ref blendedGreen, ref blendedBlue, targetRed, targetGreen, targetBlue, sourceRed, sourceGreen, sourceBlue);
				break;
			}
			target[targetOffset] = (byte)(Multiply(255 - sourceAlpha, target[targetOffset]) + Multiply(255 - targetAlpha, source[sourceOffset]) + Multiply(combinedAlpha, blendedRed));
			target[1 + targetOffset] = (byte)(Multiply(255 - sourceAlpha, target[1 + targetOffset]) + Multiply(255 - targetAlpha, source[1 + sourceOffset]) + Multiply(combinedAlpha, blendedGreen));
			target[2 + targetOffset] = (byte)(Multiply(255 - sourceAlpha, target[2 + targetOffset]) + Multiply(255 - targetAlpha, source[2 + sourceOffset]) + Multiply(combinedAlpha, blendedBlue));
			target[3 + targetOffset] = (byte)(targetAlpha + sourceAlpha - combinedAlpha);
			sourceOffset += 4;
			targetOffset += 4;
		}
	}

	/// <summary>
	/// Masked row blend. The mask byte is read before the pixel; the mask index steps by one and
	/// the pixel index by the channel count.
	/// </summary>
	internal static void BlendRowsWithMask(ref byte[] target, ref byte[] source, int channels, int count, int mode, ref byte[] mask, int opacity)
	{
		int alphaIndex = channels - 1;
		int index = 0;
		int maskIndex = 0;
		// Fast path for full opacity in mode 0. Every pixel whose mask byte is nonzero is copied
		// whole, alpha included, so a mask byte of 1 counts as full coverage.
		if (opacity == byte.MaxValue && mode == 0)
		{
			while (count-- > 0)
			{
				int maskValue = Multiply(mask[maskIndex], opacity);
				maskIndex++;
				if (maskValue != 0)
				{
					int channel = 0;
					while (channel < channels)
					{
						target[channel + index] = source[channel + index];
						channel++;
					}
				}
				index += channels;
			}
			return;
		}
		while (count-- > 0)
		{
			byte maskByte = mask[maskIndex];
			maskIndex++;
			// Mask and opacity combine into one coverage value, used for both alpha and colour;
			// zero coverage leaves the pixel untouched.
			int maskAlpha = Multiply(maskByte, opacity);
			if (maskAlpha == 0)
			{
				index += channels;
				continue;
			}
			int sourceAlpha = source[alphaIndex + index];
			int targetAlpha = target[alphaIndex + index];
			int combinedAlpha = Multiply(targetAlpha, maskAlpha);
			int resultAlpha;
			// targetAlpha keeps the old value for the colour maths, while the new alpha, ta + m -
			// ta*m, is stored now. The channel loop stops before the alpha index, so this value is
			// not overwritten.
			resultAlpha = (byte)(target[alphaIndex + index] = Convert.ToByte(targetAlpha - combinedAlpha + maskAlpha));
			int maskScale = ((maskByte > 0) ? (65280 / maskByte) : 0);
			// A zero result alpha leaves the colour bytes as they were, with alpha already set to
			// 0.
			if (resultAlpha == 0)
			{
				index += channels;
				continue;
			}
			int sourceScale = ((sourceAlpha > 0) ? (65280 / sourceAlpha) : 0);
			int targetScale = ((targetAlpha > 0) ? (65280 / targetAlpha) : 0);
			int channel = 0;
			while (channel < alphaIndex)
			{
				int sourceValue = source[channel + index] * sourceScale >> 8;
				int targetValue = target[channel + index] * targetScale >> 8;
				int blended = 255;
				// Moves the source value away from the target by 255/maskByte times their
				// difference, then clamps it to 0..255. Mask 255 gives scale 256, which leaves the
				// source value as read.
				sourceValue = (sourceValue - targetValue) * maskScale >> 8;
				sourceValue = targetValue + sourceValue;
				if (sourceValue < 0)
				{
					sourceValue = 0;
				}
				if (sourceValue > 255)
				{
					sourceValue = 255;
				}
				switch (mode)
				{
				case 0:
					blended = sourceValue;
					break;
				case 1:
					blended = Multiply(targetValue, sourceValue);
					break;
				case 2:
					blended = Screen(targetValue, sourceValue);
					break;
				case 3:
					blended = Overlay(targetValue, sourceValue);
					break;
				case 4:
					blended = Darken(targetValue, sourceValue);
					break;
				case 5:
					blended = BlendLighten(targetValue, sourceValue);
					break;
				case 7:
					blended = BlendColorDodge(targetValue, sourceValue);
					break;
				case 8:
					blended = BlendColorBurn(targetValue, sourceValue);
					break;
				case 10:
					blended = HardLight(targetValue, sourceValue);
					break;
				case 11:
					blended = BlendSoftLight(targetValue, sourceValue);
					break;
				case 12:
					blended = BlendDifference(targetValue, sourceValue);
					break;
				case 13:
					blended = BlendExclusion(targetValue, sourceValue);
					break;
				}
				// Mixes the old colour, the uncovered part of the source and the blended value by
				// coverage. The sum is clamped, then multiplied by the result alpha before it is
				// stored.
				int result = Multiply(255 - maskAlpha, targetValue) + Multiply(Multiply(255 - targetAlpha, sourceValue), maskAlpha) + Multiply(combinedAlpha, blended);
				if (result < 0)
				{
					result = 0;
				}
				if (result > 255)
				{
					result = 255;
				}
				target[channel + index] = Convert.ToByte(Multiply(result, resultAlpha));
				channel++;
			}
			index += channels;
		}
	}

	/// <summary>
	/// Masked counterpart of BlendPixelsArgb for modes 14 to 17. It uses the same coverage, alpha
	/// update and mask scaling as BlendRowsWithMask, applied to the whole RGB triple. Alpha is at
	/// offset 3 and the index steps by 4. Here the first term of the final mix uses the stored
	/// target byte.
	/// </summary>
	internal static void BlendPixelsMasked(ref byte[] target, ref byte[] source, int count, int mode, ref byte[] mask, int opacity)
	{
		int index = 0;
		int maskIndex = 0;
		while (count-- > 0)
		{
			int maskValue = Convert.ToInt32(mask[maskIndex]);
			maskIndex++;
			int maskAlpha = Multiply(maskValue, opacity);
			if (maskAlpha != 0)
			{
				int maskScale = ((maskValue > 0) ? (65280 / maskValue) : 0);
				int blendedRed = 0;
				int blendedGreen = 0;
				int blendedBlue = 0;
				int sourceAlpha = source[3 + index];
				int targetAlpha = target[3 + index];
				int combinedAlpha = Multiply(targetAlpha, maskAlpha);
				// Alpha is written before the colours, so a zero result alpha leaves the colour
				// bytes unchanged, with alpha 0.
				int resultAlpha = target[3 + index] = Convert.ToByte(targetAlpha - combinedAlpha + maskAlpha);
				if (resultAlpha != 0)
				{
					int sourceScale = ((sourceAlpha > 0) ? (65280 / sourceAlpha) : 0);
					int targetScale = ((targetAlpha > 0) ? (65280 / targetAlpha) : 0);
					int sourceRed = source[index] * sourceScale >> 8;
					int sourceGreen = source[1 + index] * sourceScale >> 8;
					int sourceBlue = source[2 + index] * sourceScale >> 8;
					int targetRed = target[index] * targetScale >> 8;
					int targetGreen = target[1 + index] * targetScale >> 8;
					int targetBlue = target[2 + index] * targetScale >> 8;
					sourceRed = (sourceRed - targetRed) * maskScale >> 8;
					sourceRed = Math.Max(0, Math.Min(255, targetRed + sourceRed));
					sourceGreen = (sourceGreen - targetGreen) * maskScale >> 8;
					sourceGreen = Math.Max(0, Math.Min(255, targetGreen + sourceGreen));
					sourceBlue = (sourceBlue - targetBlue) * maskScale >> 8;
					sourceBlue = Math.Max(0, Math.Min(255, targetBlue + sourceBlue));
					switch (mode)
					{
					case 14:
						BlendLuminosity(ref blendedRed, ref blendedGreen, ref blendedBlue, targetRed, targetGreen, targetBlue, sourceRed, sourceGreen, sourceBlue);
						break;
					case 15:
						ClipColor(ref blendedRed, ref blendedGreen, ref blendedBlue, targetRed, targetGreen, targetBlue, sourceRed, sourceGreen, sourceBlue);
						break;
					case 16:
						BlendColor(ref blendedRed, ref blendedGreen, ref blendedBlue, targetRed, targetGreen, targetBlue, sourceRed, sourceGreen, sourceBlue);
						break;
					case 17:
						SetLuminance(ref blendedRed, ref blendedGreen, ref blendedBlue, targetRed, targetGreen, targetBlue, sourceRed, sourceGreen, sourceBlue);
						break;
					}
					blendedRed = Multiply(255 - maskAlpha, target[index]) + Multiply(Multiply(255 - targetAlpha, sourceRed), maskAlpha) + Multiply(combinedAlpha, blendedRed);
					blendedGreen = Multiply(255 - maskAlpha, target[1 + index]) + Multiply(Multiply(255 - targetAlpha, sourceGreen), maskAlpha) + Multiply(combinedAlpha, blendedGreen);
					blendedBlue = Multiply(255 - maskAlpha, target[2 + index]) + Multiply(Multiply(255 - targetAlpha, sourceBlue), maskAlpha) + Multiply(combinedAlpha, blendedBlue);
					// Sums are limited to 0..255, outside which Convert.ToByte throws.
					target[index] = Convert.ToByte(Multiply(resultAlpha, Math.Min(255, Math.Max(0, blendedRed))));
					target[1 + index] = Convert.ToByte(Multiply(resultAlpha, Math.Min(255, Math.Max(0, blendedGreen))));
					target[2 + index] = Convert.ToByte(Multiply(resultAlpha, Math.Min(255, Math.Max(0, blendedBlue))));
				}
			}
			index += 4;
		}
	}
}
