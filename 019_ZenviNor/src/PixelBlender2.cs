internal static partial class PixelBlender2
{
	/// <summary>
	/// Row blenders indexed by the low three bits of a BlendMode; slots 4 and 6 both copy, slots 5
	/// and 7 both copy with scaling, and slot 0 throws.
	/// </summary>
	private static readonly BlendRowDelegate[] RowBlenders = new BlendRowDelegate[]
	{
		new BlendRowDelegate(BlendUnsupported),
		new BlendRowDelegate(BlendLinear),
		new BlendRowDelegate(BlendAlpha),
		new BlendRowDelegate(BlendWeighted),
		new BlendRowDelegate(CopyRow),
		new BlendRowDelegate(CopyScaledRow),
		new BlendRowDelegate(CopyRow),
		new BlendRowDelegate(CopyScaledRow)
	};

	public static BlendRowDelegate GetBlendFunction(BlendMode mode)
	{
		// Masking keeps the index within the eight slots, so a mode of 12 selects slot 4, CopyRow.
		mode &= (BlendMode)7;
		return RowBlenders[(int)mode];
	}

	/// <summary>
	/// Writes count 4-byte pixels: a fully opaque color overwrites the destination outright, and
	/// any other color makes each pixel the color plus the source pixel scaled by 255 minus alpha.
	/// </summary>
	public static void BlendRgba(byte[] source, int sourceOffset, byte[] destination, int destinationOffset, int count, byte[] color)
	{
		if (destinationOffset + count * 4 > destination.Length)
		{
			throw new System.ArgumentException(ResourceStrings2.GetString(-922957827));
		}
		if (destinationOffset < 0)
		{
			throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-922957918));
		}
		if (color.Length != 4)
		{
			throw new System.ArgumentException(ResourceStrings2.GetString(-922957897));
		}
		// Bounds are checked first, so a zero or negative count returns only after those checks
		// pass.
		if (count <= 0)
		{
			return;
		}
		// A transparent color is accepted only as a no-op when source and destination are the same
		// array; otherwise it throws.
		if (ColorMath.IsTransparentBytes(color))
		{
			if (source == destination)
			{
				return;
			}
			throw new System.NotSupportedException();
		}
		byte alpha = color[3];
		if (alpha == 255)
		{
			byte channel0 = color[0];
			byte channel1 = color[1];
			byte channel2 = color[2];
			// The fourth byte written is the alpha itself, here 255.
			byte channel3 = color[3];
			for (int i = 0; i < count; i++)
			{
				destination[destinationOffset + i * 4] = channel0;
				destination[destinationOffset + i * 4 + 1] = channel1;
				destination[destinationOffset + i * 4 + 2] = channel2;
				destination[destinationOffset + i * 4 + 3] = channel3;
			}
			return;
		}
		// Equals 255 minus alpha, so alpha 128 gives 127 and the source pixel keeps about half its
		// weight.
		byte inverseAlpha = (byte)(256 - (alpha + 1));
		for (int i = 0; i < count; i++)
		{
			BlendPixel(source, sourceOffset + i * 4, destination, destinationOffset + i * 4, color, inverseAlpha);
		}
	}

	/// <summary>
	/// Packed-int form of BlendRgba: alpha comes from the top byte of color, and both the source
	/// and destination ranges are checked before anything is written.
	/// </summary>
	public static void BlendArgb(int[] source, int sourceOffset, int[] destination, int destinationOffset, int count, int color)
	{
		if (sourceOffset + count > source.Length)
		{
			throw new System.ArgumentException(ResourceStrings2.GetString(-922957979));
		}
		if (sourceOffset < 0)
		{
			throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-922958006));
		}
		if (destinationOffset + count > destination.Length)
		{
			throw new System.ArgumentException(ResourceStrings2.GetString(-922957827));
		}
		if (destinationOffset < 0)
		{
			throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-922957985));
		}
		if (count <= 0)
		{
			return;
		}
		// Zero is the fully transparent color; it is accepted only in place.
		if (color == 0)
		{
			if (source == destination)
			{
				return;
			}
			throw new System.NotSupportedException();
		}
		byte alpha = (byte)(color >> 24);
		if (alpha == 255)
		{
			for (int i = 0; i < count; i++)
			{
				destination[destinationOffset + i] = color;
			}
			return;
		}
		byte inverseAlpha = (byte)(256 - (alpha + 1));
		for (int i = 0; i < count; i++)
		{
			// Each result is the color plus the source pixel weighted by 255 minus alpha, computed
			// per pixel by ColorMath.BlendPixel.
			destination[destinationOffset + i] = color + (int)ColorMath.BlendPixel((uint)source[sourceOffset + i], (uint)inverseAlpha);
		}
	}

	/// <summary>
	/// Fills count RGBA pixels with the four color bytes, with the same bounds and length checks as
	/// BlendRgba but no blending.
	/// </summary>
	public static void FillRgba(byte[] destination, int destinationOffset, int count, byte[] color)
	{
		if (destinationOffset + count * 4 > destination.Length)
		{
			throw new System.ArgumentException(ResourceStrings2.GetString(-922957827));
		}
		if (destinationOffset < 0)
		{
			throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-922958044));
		}
		if (color.Length != 4)
		{
			throw new System.ArgumentException(ResourceStrings2.GetString(-922957897));
		}
		if (count <= 0)
		{
			return;
		}
		byte channel0 = color[0];
		byte channel1 = color[1];
		byte channel2 = color[2];
		byte channel3 = color[3];
		for (int i = 0; i < count; i++)
		{
			destination[destinationOffset + i * 4] = channel0;
			destination[destinationOffset + i * 4 + 1] = channel1;
			destination[destinationOffset + i * 4 + 2] = channel2;
			destination[destinationOffset + i * 4 + 3] = channel3;
		}
	}

	/// <summary>
	/// Packed-int fill; checks the destination range, then writes color into count slots.
	/// </summary>
	public static void FillArgb(int[] destination, int destinationOffset, int count, int color)
	{
		if (destinationOffset + count > destination.Length)
		{
			throw new System.ArgumentException(ResourceStrings2.GetString(-922957827));
		}
		if (destinationOffset < 0)
		{
			throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-922958039));
		}
		if (count <= 0)
		{
			return;
		}
		for (int i = 0; i < count; i++)
		{
			destination[destinationOffset + i] = color;
		}
	}

	/// <summary>
	/// Adds each source byte, scaled by inverseAlpha/256, to the matching color byte: with source
	/// byte 200, inverseAlpha 127 and color 50, the result is 50 + (25400 &gt;&gt; 8) = 149. The
	/// byte casts wrap sums above 255.
	/// </summary>
	public static void BlendPixel(byte[] source, int sourceOffset, byte[] destination, int destinationOffset, byte[] color, byte inverseAlpha)
	{
		byte channel0 = source[sourceOffset];
		byte channel1 = source[sourceOffset + 1];
		byte channel2 = source[sourceOffset + 2];
		byte channel3 = source[sourceOffset + 3];
		ushort scaled = (ushort)(channel0 * inverseAlpha);
		byte result0 = (byte)(color[0] + (scaled >> 8));
		scaled = (ushort)(channel1 * inverseAlpha);
		byte result1 = (byte)(color[1] + (scaled >> 8));
		scaled = (ushort)(channel2 * inverseAlpha);
		byte result2 = (byte)(color[2] + (scaled >> 8));
		scaled = (ushort)(channel3 * inverseAlpha);
		byte result3 = (byte)(color[3] + (scaled >> 8));
		destination[destinationOffset] = result0;
		destination[destinationOffset + 1] = result1;
		destination[destinationOffset + 2] = result2;
		destination[destinationOffset + 3] = result3;
	}

	/// <summary>
	/// Slot 0 of the table, so a mode whose low three bits are zero cannot blend.
	/// </summary>
	private static void BlendUnsupported(int[] destination, int destinationOffset, int[] source, int sourceOffset, int count, byte alpha)
	{
		throw new System.NotSupportedException();
	}

	private static void BlendLinear(int[] destination, int destinationOffset, int[] source, int sourceOffset, int count, byte alpha)
	{
		// The do-while needs this guard so that a count of zero or less writes nothing.
		if (count > 0)
		{
			uint weight = (uint)ColorMath.AddOne(alpha);
			// The two weights always sum to 256, so the result mixes source and destination in
			// proportion to alpha.
			uint inverseWeight = 256u - weight;
			do
			{
				destination[destinationOffset] = (int)(ColorMath.BlendPixel((uint)source[sourceOffset], weight) + ColorMath.BlendPixel((uint)destination[destinationOffset], inverseWeight));
				sourceOffset++;
				destinationOffset++;
			}
			while (--count > 0);
		}
	}

	private static void BlendAlpha(int[] destination, int destinationOffset, int[] source, int sourceOffset, int count, byte alpha)
	{
		while (count > 0)
		{
			destination[destinationOffset] = ColorMath.BlendWithAlpha(source[sourceOffset], destination[destinationOffset]);
			sourceOffset++;
			destinationOffset++;
			count--;
		}
	}

	private static void BlendWeighted(int[] destination, int destinationOffset, int[] source, int sourceOffset, int count, byte alpha)
	{
		while (count > 0)
		{
			// Unlike BlendLinear, this passes alpha unchanged to ColorMath and lets it weigh the
			// two pixels.
			destination[destinationOffset] = ColorMath.BlendTwoPixels(source[sourceOffset], destination[destinationOffset], alpha);
			sourceOffset++;
			destinationOffset++;
			count--;
		}
	}

	private static void CopyRow(int[] destination, int destinationOffset, int[] source, int sourceOffset, int count, byte alpha)
	{
		while (count > 0)
		{
			destination[destinationOffset] = source[sourceOffset];
			sourceOffset++;
			destinationOffset++;
			count--;
		}
	}

	private static void CopyScaledRow(int[] destination, int destinationOffset, int[] source, int sourceOffset, int count, byte alpha)
	{
		while (count > 0)
		{
			// Scales each source pixel by alpha + 1, so alpha 255 passes weight 256 and alpha 0
			// passes 1.
			destination[destinationOffset] = (int)ColorMath.BlendPixel((uint)source[sourceOffset], alpha + 1u);
			sourceOffset++;
			destinationOffset++;
			count--;
		}
	}

	/// <summary>
	/// Shared signature of every table entry; alpha is ignored by CopyRow, BlendAlpha and the
	/// unsupported slot.
	/// </summary>
	public delegate void BlendRowDelegate(int[] destination, int destinationOffset, int[] source, int sourceOffset, int count, byte alpha);
}
