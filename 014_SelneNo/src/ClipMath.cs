/*
 * Static helpers that clip a coverage mask or raster against target sizes and then blend that mask
 * into pixel buffers. IntersectClipBounds and the two IsClipEmpty variants work out how many rows
 * and columns can be drawn. EnsureBoundsContained checks that a rectangle lies inside another one.
 * BlendGlyphRows and BlendRectangleChannels walk the mask and write three byte offsets per pixel.
 * They copy a value outright when coverage reaches a threshold, and otherwise mix it with 16.16
 * fixed-point weights from a lookup table. No state is shared between calls.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class ClipMath
{
	public ClipMath()
	{
	}

	/// <summary>
	/// Returns the smallest height among resampler, raster and clip, and reports the smallest width
	/// the same way; heights 100, 80 and 120 give 80.
	/// </summary>
	public static int IntersectClipBounds(IndexedRaster raster, Bounds2 clip, out int width, GammaResampler resampler)
	{
		int height = resampler.GetHeight();
		if (raster.GetHeight() < height)
		{
			height = raster.GetHeight();
		}
		if (clip.GetHeight() < height)
		{
			height = clip.GetHeight();
		}
		// The width out parameter is assigned on every path before the return, as C# requires.
		width = resampler.GetWidth();
		if (raster.GetWidth() < width)
		{
			width = raster.GetWidth();
		}
		if (clip.GetWidth() < width)
		{
			width = clip.GetWidth();
		}
		return height;
	}

	/// <summary>
	/// A null inner returns outer unchanged; otherwise inner must sit inside outer, with equal
	/// edges allowed, and inner becomes the result.
	/// </summary>
	public static Bounds2 EnsureBoundsContained(Bounds2 inner, Bounds2 outer)
	{
		if (inner != null)
		{
			if (inner.GetLeft() < outer.GetLeft() || inner.GetTop() < outer.GetTop() || inner.GetRight() > outer.GetRight() || inner.GetBottom() > outer.GetBottom())
			{
				// The message lists inner's left, top, right and bottom, then outer's, joined by
				// StringTable separators.
				throw new global::System.ArgumentException(StringTable.GetString(1522925323) + inner.GetLeft().ToString() + StringTable.GetString(1522929999) + inner.GetTop().ToString() + StringTable.GetString(1522929999) + inner.GetRight().ToString() + StringTable.GetString(1522929999) + inner.GetBottom().ToString() + StringTable.GetString(1522925521) + outer.GetLeft().ToString() + StringTable.GetString(1522929999) + outer.GetTop().ToString() + StringTable.GetString(1522929999) + outer.GetRight().ToString() + StringTable.GetString(1522929999) + outer.GetBottom().ToString() + StringTable.GetString(1522931795));
			}
			outer = inner;
		}
		return outer;
	}

	/// <summary>
	/// The loop runs area.X times outside and area.Height times inside; buffers[0] is read,
	/// buffers[1] is written, and target supplies only the row stride.
	/// </summary>
	public static void BlendGlyphRows(IndexedRaster mask, PixelBufferBase target, Rectangle area, List<PixelBufferBase> buffers, RectangleF scale, int[] gammaTable, int[] alphaTable)
	{
		float rowAccumulator = scale.Width;
		double columnAccumulator;
		int rowOffset = area.Y;
		PixelBufferBase source = buffers[0];
		PixelBufferBase destination = buffers[1];
		sbyte[] sourceData = source.GetData();
		sbyte[] destinationData = destination.GetData();
		int destinationFirst = destination.GetRowCount();
		int destinationSecond = destination.GetLineCount();
		int destinationThird = destination.GetBytesPerRow();
		int sourceFirst = source.GetRowCount();
		int sourceSecond = source.GetLineCount();
		int sourceThird = source.GetBytesPerRow();
		int destinationStep = destination.GetBitsPerPixel();
		int sourceStep = source.GetBitsPerPixel();
		for (int column = 0; column < area.X; column++)
		{
			// The source index starts at (rowOffset + area.Width) source pixels and is restarted
			// for every outer pass.
			int sourceIndex = (rowOffset + area.Width) * buffers[0].GetBitsPerPixel();
			columnAccumulator = scale.X;
			int destinationIndex = YuvPixelHelper.GetPixelOffset(buffers[1], column, 0);
			int maskOffset = mask.ComputeOffset(column);
			int row = 0;
			while (row < area.Height)
			{
				int coverage = mask.GetValueAt(maskOffset + row);
				if (coverage > 0)
				{
					// At or above (int)scale.Height coverage, the source bytes replace the
					// destination bytes without mixing.
					if (coverage >= (int)scale.Height)
					{
						destinationData[destinationIndex + destinationFirst] = sourceData[sourceIndex + sourceFirst];
						destinationData[destinationIndex + destinationSecond] = sourceData[sourceIndex + sourceSecond];
						destinationData[destinationIndex + destinationThird] = sourceData[sourceIndex + sourceThird];
					}
					else
					{
						// Mixes as (dest*(65536-weight) + weight*gamma(src)) >> 16; with weight
						// 32768, dest 200 and gamma 100, the result is 150. The (byte) casts read
						// stored bytes as 0 to 255.
						int weight = alphaTable[coverage];
						sbyte sourcePixel = sourceData[sourceIndex + sourceFirst];
						sbyte sourcePixel2 = sourceData[sourceIndex + sourceSecond];
						sbyte sourcePixel3 = sourceData[sourceIndex + sourceThird];
						sbyte destinationPixel = destinationData[destinationIndex + destinationFirst];
						sbyte destinationPixel2 = destinationData[destinationIndex + destinationSecond];
						sbyte destinationPixel3 = destinationData[destinationIndex + destinationThird];
						destinationData[destinationIndex + destinationFirst] = (sbyte)(((byte)destinationPixel * (65536 - weight) + weight * gammaTable[(byte)sourcePixel]) >> 16);
						destinationData[destinationIndex + destinationSecond] = (sbyte)(((byte)destinationPixel2 * (65536 - weight) + weight * gammaTable[(byte)sourcePixel2]) >> 16);
						destinationData[destinationIndex + destinationThird] = (sbyte)(((byte)destinationPixel3 * (65536 - weight) + weight * gammaTable[(byte)sourcePixel3]) >> 16);
					}
				}
				// The source moves one pixel each time the accumulator reaches scale.Y; with
				// scale.X 0 and scale.Y 2, each source pixel is used for two destination pixels.
				if ((columnAccumulator = columnAccumulator + 1.0) >= scale.Y)
				{
					columnAccumulator -= scale.Y;
					sourceIndex += sourceStep;
				}
				row++;
				destinationIndex += destinationStep;
			}
			// The row accumulator starts at scale.Width and also compares against scale.Y, moving
			// rowOffset by one target row stride per crossing.
			if ((rowAccumulator = rowAccumulator + 1f) >= scale.Y)
			{
				rowAccumulator -= scale.Y;
				rowOffset += target.GetRowStride();
			}
		}
	}

	/// <summary>
	/// Height is min(y + raster height, resampler height), minus y only when y is positive. With
	/// resampler 100 and raster 50, y -10 gives 40, y 30 gives 50 and y 80 gives 20.
	/// </summary>
	public static bool IsClipEmpty(IndexedRaster raster, int x, int y, out int height, out int width, GammaResampler resampler)
	{
		height = y + raster.GetHeight();
		if (height > resampler.GetHeight())
		{
			height = resampler.GetHeight();
		}
		if (y > 0)
		{
			height -= y;
		}
		width = x + raster.GetWidth();
		if (width > resampler.GetWidth())
		{
			width = resampler.GetWidth();
		}
		if (x > 0)
		{
			width -= x;
		}
		// The result is true when either extent is zero or negative, meaning nothing is drawn.
		return height <= 0 || width <= 0;
	}

	/// <summary>
	/// A null bounds returns true with both outputs zero; otherwise it works the same as
	/// IsClipEmpty.
	/// </summary>
	public static bool IsClipEmptyNullable(IndexedRaster raster, int x, int y, int? bounds, out int height, out int width, GammaResampler resampler)
	{
		width = 0;
		height = 0;
		if (!bounds.HasValue)
		{
			return true;
		}
		height = y + raster.GetHeight();
		if (height > resampler.GetHeight())
		{
			height = resampler.GetHeight();
		}
		if (y > 0)
		{
			height -= y;
		}
		width = x + raster.GetWidth();
		if (width > resampler.GetWidth())
		{
			width = resampler.GetWidth();
		}
		if (x > 0)
		{
			width -= x;
		}
		return height <= 0 || width <= 0;
	}

	/// <summary>
	/// Field X of color is the full-coverage threshold, and Y, Width and Height are the three byte
	/// values written at the three offsets.
	/// </summary>
	public static void BlendRectangleChannels(IndexedRaster mask, Rectangle area, PixelBufferBase target, Rectangle color, int[] interpolationLookupTable, sbyte[] optimizedTargetImageData)
	{
		int rowOffset = area.Y;
		// Mask reads start at area.Height and step by the mask stride per outer pass, while target
		// reads step by the target stride.
		int maskOffset = area.Height;
		sbyte[] data = target.GetData();
		int firstChannel = target.GetRowCount();
		int secondChannel = target.GetLineCount();
		int thirdChannel = target.GetBytesPerRow();
		int pixelSize = target.GetBitsPerPixel();
		int targetStride = target.GetRowStride();
		int maskStride = mask.GetRowStride();
		for (int i = 0; i < area.X; i++)
		{
			int index = rowOffset * pixelSize;
			for (int j = 0; j < area.Width; j++)
			{
				int coverage = mask.GetValueAt(maskOffset + j);
				if (coverage != 0)
				{
					// Coverage at or above color.X writes the color bytes directly.
					if (coverage >= color.X)
					{
						data[index + thirdChannel] = (sbyte)color.Y;
						data[index + secondChannel] = (sbyte)color.Width;
						data[index + firstChannel] = (sbyte)color.Height;
					}
					else
					{
						// Here the weight scales the existing byte and the inverse scales the
						// color, the reverse of BlendGlyphRows. With weight 16384, existing 0 and
						// color 255: (255*49152) >> 16 = 191.
						int weight = interpolationLookupTable[coverage];
						int inverseWeight = 65536 - weight;
						data[index + thirdChannel] = (sbyte)ClampByte(((byte)data[index + thirdChannel] * weight + color.Y * inverseWeight) >> 16);
						data[index + secondChannel] = (sbyte)ClampByte(((byte)data[index + secondChannel] * weight + color.Width * inverseWeight) >> 16);
						data[index + firstChannel] = (sbyte)ClampByte(((byte)data[index + firstChannel] * weight + color.Height * inverseWeight) >> 16);
					}
				}
				index += pixelSize;
			}
			rowOffset += targetStride;
			maskOffset += maskStride;
		}
	}

	/// <summary>
	/// Caps results at 255; values below 256 are returned unchanged.
	/// </summary>
	private static int ClampByte(int a)
	{
		if (a >= 256)
		{
			return 255;
		}
		return a;
	}
}
