/*
 * Converts one row of pixels between two formats held in unmanaged memory. Convert first unpacks
 * the source row into a reused int buffer of 32-bit color values, then packs that buffer into the
 * destination. The handler for each step comes from a static table indexed by
 * ColorFlags.GetBitDepth. Indexed handlers go through PaletteMapper, which builds the color table
 * and reverse lookup once per converter. The swapped 32-bit handlers ask it whether to copy
 * without reordering. HasConverter should be checked before Convert, since an empty table slot
 * holds a null delegate.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class PixelFormatConverter2
{
	private delegate void PackHandler(int[] source, nint destination, int count, PaletteMapper mapper);

	private delegate void UnpackHandler(nint source, int[] destination, int count, PaletteMapper mapper);

	/// <summary>
	/// Built once per converter from both formats and the caller's palette; all its state is
	/// read-only afterwards.
	/// </summary>
	private sealed class PaletteMapper
	{
		private readonly BufferedItems colors;

		private readonly BufferedItems originalPalette;

		private readonly System.Collections.Generic.Dictionary<int, int> colorToIndex;

		private readonly int transparentIndex;

		private readonly bool hasTwoEntries;

		private readonly int firstColor;

		private readonly int secondColor;

		private readonly int firstIndex;

		private readonly int secondIndex;

		private readonly int color0;

		private readonly int color1;

		private readonly bool directCopy;

		public PaletteMapper(PixelFormat3 sourceFormat, PixelFormat3 targetFormat, BufferedItems palette)
		{
			colors = palette;
			originalPalette = palette;
			// For an indexed source, the format's default palette fills any gap. With a 2-entry
			// palette and a 16-entry default, entries 0 and 1 come from the caller and entries 2
			// to 15 stay default. A palette as long as the default, or longer, is used unchanged.
			if (ColorFlags.IsIndexed(sourceFormat))
			{
				BufferedItems defaultColors = HatchDataConverter.FromNative(MathUtil.bhft(ColorFlags.GetIndex(sourceFormat)));
				if (colors == null)
				{
					colors = defaultColors;
				}
				else if (colors.GetItems().Length < defaultColors.GetItems().Length)
				{
					for (int i = 0; i < colors.GetItems().Length; i++)
					{
						defaultColors.GetItems()[i] = colors.GetItems()[i];
					}
					colors = defaultColors;
				}
			}
			bool flag = false;
			// Marking a default palette installed for the target means no transparent index is
			// searched for in it.
			if (ColorFlags.IsIndexed(targetFormat) && (colors == null || colors.GetItems().Length == 0))
			{
				colors = HatchDataConverter.FromNative(MathUtil.bhft(ColorFlags.GetIndex(targetFormat)));
				flag = true;
			}
			if (colors != null)
			{
				transparentIndex = (flag ? (-1) : FindTransparentIndex(colors));
				colorToIndex = BuildLookup(colors, transparentIndex);
			}
			// Decided from the palette as passed in, not the defaults substituted above; a null,
			// single-entry or locked palette turns direct copy off.
			directCopy = originalPalette != null && originalPalette.GetItems().Length > 1 && !originalPalette.IsLocked();
			// With exactly two keys, both pairs are cached in dictionary enumeration order so
			// ColorToIndex can compare them without a lookup.
			if (colorToIndex != null && colorToIndex.Count == 2)
			{
				hasTwoEntries = true;
				int num = 0;
				foreach (System.Collections.Generic.KeyValuePair<int, int> item in colorToIndex)
				{
					if (num == 0)
					{
						firstColor = item.Key;
						firstIndex = item.Value;
					}
					if (num == 1)
					{
						secondColor = item.Key;
						secondIndex = item.Value;
					}
					num++;
				}
			}
			if (colors != null && colors.GetItems().Length > 1)
			{
				color0 = colors.GetItems()[0].fgnh();
				color1 = colors.GetItems()[1].fgnh();
			}
		}

		public bool UsesDirectCopy()
		{
			return directCopy;
		}

		public int ColorToIndex(int color)
		{
			// Zero is tested on the full 32-bit value, alpha included: 0x00000000 maps to the
			// transparent slot, while 0xFF000000 falls through to the RGB lookup.
			if (color == 0 && transparentIndex >= 0)
			{
				return transparentIndex;
			}
			// Alpha is dropped here, so two colors that differ only in their top byte get the same
			// index.
			int rgb = color & 0xFFFFFF;
			if (hasTwoEntries)
			{
				if (rgb == firstColor)
				{
					return firstIndex;
				}
				if (rgb == secondColor)
				{
					return secondIndex;
				}
			}
			if (colorToIndex.TryGetValue(rgb, out var value))
			{
				return value;
			}
			// This starting distance is one more than the largest possible squared RGB distance, 3
			// × 255² = 195075. Any real entry therefore replaces it, and -1 is returned only for
			// a palette with no entry besides the transparent one.
			int bestDistance = 195076;
			int result = -1;
			int red = (color >> 16) & 0xFF;
			int green = (color >> 8) & 0xFF;
			int blue = color & 0xFF;
			// Nearest match by squared distance against fgmv, fgmw and fgmx of each entry. For
			// 0x102030 (16, 32, 48) and an entry giving 10, 30, 50, the distance is 36 + 4 + 4 =
			// 44. The strict less-than keeps the lower index on ties.
			for (int i = 0; i < colors.GetItems().Length; i++)
			{
				if (i == transparentIndex)
				{
					continue;
				}
				Color2 entry = colors.GetItems()[i];
				int dr = red - entry.fgmv();
				int dg = green - entry.fgmw();
				int db = blue - entry.fgmx();
				int distance = dr * dr + dg * dg + db * db;
				if (distance < bestDistance)
				{
					bestDistance = distance;
					if (bestDistance == 0)
					{
						return i;
					}
					result = i;
				}
			}
			return result;
		}

		/// <summary>
		/// Indices 0 and 1, the only ones 1-bit rows produce, come from values cached in the
		/// constructor. Other indices read the palette array directly and throw if out of range.
		/// </summary>
		public int IndexToColorValue(int index)
		{
			if (index == 0)
			{
				return color0;
			}
			if (index == 1)
			{
				return color1;
			}
			return colors.GetItems()[index].fgnh();
		}

		private static System.Collections.Generic.Dictionary<int, int> BuildLookup(BufferedItems items, int skipIndex)
		{
			System.Collections.Generic.Dictionary<int, int> dictionary = new System.Collections.Generic.Dictionary<int, int>();
			for (int i = 0; i < items.GetItems().Length; i++)
			{
				if (i != skipIndex)
				{
					int key = items.GetItems()[i].fgnh() & 0xFFFFFF;
					// The first index with a given 24-bit value wins, so duplicated palette colors
					// map back to their lowest index.
					if (!dictionary.ContainsKey(key))
					{
						dictionary.Add(key, i);
					}
				}
			}
			return dictionary;
		}

		private static int FindTransparentIndex(BufferedItems items)
		{
			for (int i = 0; i < items.GetItems().Length; i++)
			{
				// The first entry whose fgnh() value is exactly zero becomes the transparent slot;
				// -1 means there is none.
				if (items.GetItems()[i].fgnh() == 0)
				{
					return i;
				}
			}
			return -1;
		}
	}

	private readonly PixelFormat3 sourceFormat;

	private readonly PixelFormat3 targetFormat;

	private PaletteMapper mapper;

	private readonly int width;

	/// <summary>
	/// Sized to width and shared by every Convert call, so one instance must not convert two rows
	/// at the same time.
	/// </summary>
	private readonly int[] buffer;

	private static readonly UnpackHandler[] unpackers;

	private static readonly PackHandler[] packers;

	public PixelFormatConverter2(PixelFormat3 sourceFormat, PixelFormat3 targetFormat, BufferedItems palette, int width)
	{
		this.sourceFormat = sourceFormat;
		this.targetFormat = targetFormat;
		mapper = new PaletteMapper(sourceFormat, targetFormat, palette);
		this.width = width;
		buffer = new int[this.width];
	}

	static PixelFormatConverter2()
	{
		// Slots 1, 2 and 3 hold the 1-, 4- and 8-bit indexed handlers; slots 8 to 11 and 15 hold
		// the 24-bit, 32-bit and CMYK ones. Every other slot is null, meaning unsupported.
		UnpackHandler[] obj = new UnpackHandler[16]
		{
			null,
			Unpack1Bit,
			Unpack4Bit,
			Unpack8Bit,
			null,
			null,
			null,
			null,
			UnpackRgb24,
			UnpackRgb32,
			UnpackArgb32,
			UnpackSwapped32,
			null,
			null,
			null,
			UnpackCmyk32
		};
		PackHandler[] obj2 = new PackHandler[16]
		{
			null,
			Pack1Bit,
			Pack4Bit,
			Pack8Bit,
			null,
			null,
			null,
			null,
			PackRgb24,
			PackRgb32,
			PackArgb32,
			PackSwapped32,
			null,
			null,
			null,
			PackCmyk32
		};
		unpackers = obj;
		packers = obj2;
	}

	public static bool HasConverter(PixelFormat3 sourceFormat, PixelFormat3 targetFormat)
	{
		return unpackers[ColorFlags.GetBitDepth(sourceFormat)] != null && packers[ColorFlags.GetBitDepth(targetFormat)] != null;
	}

	public void Convert(nint source, nint destination)
	{
		// Both steps cover exactly width pixels, so source and destination must each hold a full
		// row in their own format.
		unpackers[ColorFlags.GetBitDepth(sourceFormat)](source, buffer, width, mapper);
		packers[ColorFlags.GetBitDepth(targetFormat)](buffer, destination, width, mapper);
	}

	private static void Unpack1Bit(nint source, int[] destination, int count, PaletteMapper mapper)
	{
		int num = 0;
		int num2 = 0;
		while (count > 0)
		{
			// Bits are read most significant first, eight pixels per byte; for a count of 10, the
			// second byte supplies only its top two bits.
			int num3 = ((count >= 8) ? 8 : count);
			byte b = Marshal.ReadByte(source, num++);
			for (int i = 0; i < num3; i++)
			{
				destination[num2++] = mapper.IndexToColorValue((b & 0x80) >> 7);
				b <<= 1;
			}
			count -= num3;
		}
	}

	private static void Pack1Bit(int[] source, nint destination, int count, PaletteMapper mapper)
	{
		int num = 0;
		int num2 = 0;
		while (count > 0)
		{
			int num3 = ((count >= 8) ? 8 : count);
			byte b = 0;
			byte b2 = 128;
			for (int i = 0; i < num3; i++)
			{
				int val = source[num++];
				// Only index 1 sets a bit; index 0, -1 or anything else leaves it clear, and
				// unused low bits of a final partial byte stay zero.
				if (mapper.ColorToIndex(val) == 1)
				{
					b |= b2;
				}
				b2 >>= 1;
			}
			Marshal.WriteByte(destination, num2++, b);
			count -= num3;
		}
	}

	private static void Unpack4Bit(nint source, int[] destination, int count, PaletteMapper mapper)
	{
		int num = 0;
		int num2 = 0;
		for (int num3 = count / 2; num3 > 0; num3--)
		{
			byte b = Marshal.ReadByte(source, num++);
			destination[num2++] = mapper.IndexToColorValue(b >> 4);
			destination[num2++] = mapper.IndexToColorValue(b & 0xF);
		}
		// An odd count takes the last pixel from the high nibble of one more byte.
		if ((count & 1) == 1)
		{
			byte b2 = Marshal.ReadByte(source, num);
			destination[num2] = mapper.IndexToColorValue(b2 >> 4);
		}
	}

	private static void Pack4Bit(int[] source, nint destination, int count, PaletteMapper mapper)
	{
		int num = 0;
		int num2 = 0;
		for (int num3 = count / 2; num3 > 0; num3--)
		{
			int val = source[num++];
			int val2 = source[num++];
			byte value = (byte)((uint)(mapper.ColorToIndex(val) << 4) | (uint)mapper.ColorToIndex(val2));
			Marshal.WriteByte(destination, num2++, value);
		}
		// An odd trailing pixel goes in the high nibble, with the low nibble left zero.
		if ((count & 1) == 1)
		{
			int val3 = source[num];
			byte value2 = (byte)((uint)mapper.ColorToIndex(val3) << 4);
			Marshal.WriteByte(destination, num2, value2);
		}
	}

	private static void Unpack8Bit(nint source, int[] destination, int count, PaletteMapper mapper)
	{
		for (int i = 0; i < count; i++)
		{
			byte b = Marshal.ReadByte(source, i);
			destination[i] = mapper.IndexToColorValue(b);
		}
	}

	private static void Pack8Bit(int[] source, nint destination, int count, PaletteMapper mapper)
	{
		for (int i = 0; i < count; i++)
		{
			int val = source[i];
			byte value = (byte)mapper.ColorToIndex(val);
			Marshal.WriteByte(destination, i, value);
		}
	}

	private static void UnpackRgb32(nint source, int[] destination, int count, PaletteMapper mapper)
	{
		int num = 0;
		int num2 = 0;
		while (num2 < count)
		{
			int num3 = Marshal.ReadInt32(source, num);
			// The top byte is forced to 0xFF, so source alpha is discarded and every pixel comes
			// out opaque.
			destination[num2] = (int)((uint)num3 | 0xFF000000u);
			num2++;
			num += 4;
		}
	}

	private static void PackRgb32(int[] source, nint destination, int count, PaletteMapper mapper)
	{
		int num = 0;
		int num2 = 0;
		while (num < count)
		{
			int num3 = source[num];
			Marshal.WriteInt32(destination, num2, (int)((uint)num3 | 0xFF000000u));
			num++;
			num2 += 4;
		}
	}

	private static void UnpackRgb24(nint source, int[] destination, int count, PaletteMapper mapper)
	{
		int num = 0;
		int num2 = 0;
		while (num2 < count)
		{
			byte b = Marshal.ReadByte(source, num);
			byte b2 = Marshal.ReadByte(source, num + 1);
			byte b3 = Marshal.ReadByte(source, num + 2);
			// Bytes are taken low first: 0x11, 0x22, 0x33 become 0xFF332211.
			destination[num2] = (int)(b | (b2 << 8) | (b3 << 16) | 0xFF000000u);
			num2++;
			num += 3;
		}
	}

	private static void PackRgb24(int[] source, nint destination, int count, PaletteMapper mapper)
	{
		int num = 0;
		int num2 = 0;
		while (num < count)
		{
			int num3 = source[num];
			// Only the low three bytes are written, so the top byte of each value is dropped.
			Marshal.WriteByte(destination, num2, (byte)num3);
			Marshal.WriteByte(destination, num2 + 1, (byte)(num3 >> 8));
			Marshal.WriteByte(destination, num2 + 2, (byte)(num3 >> 16));
			num++;
			num2 += 3;
		}
	}

	private static void UnpackArgb32(nint source, int[] destination, int count, PaletteMapper mapper)
	{
		Marshal.Copy(source, destination, 0, count);
	}

	private static void PackArgb32(int[] source, nint destination, int count, PaletteMapper mapper)
	{
		Marshal.Copy(source, 0, destination, count);
	}

	private static void UnpackSwapped32(nint source, int[] destination, int count, PaletteMapper mapper)
	{
		// When the mapper allows direct copy, the row is copied unchanged; otherwise
		// Color3.ToHostOrder is applied to each pixel.
		if (mapper.UsesDirectCopy())
		{
			Marshal.Copy(source, destination, 0, count);
			return;
		}
		int num = 0;
		for (int i = 0; i < count; i++)
		{
			destination[i] = Color3.ToHostOrder(Marshal.ReadInt32(source, num));
			num += 4;
		}
	}

	private static void PackSwapped32(int[] source, nint destination, int count, PaletteMapper mapper)
	{
		if (mapper.UsesDirectCopy())
		{
			Marshal.Copy(source, 0, destination, count);
			return;
		}
		int num = 0;
		int num2 = 0;
		while (num < count)
		{
			Marshal.WriteInt32(destination, num2, Color3.ToNetworkOrder(source[num]));
			num++;
			num2 += 4;
		}
	}

	private static void UnpackCmyk32(nint source, int[] destination, int count, PaletteMapper mapper)
	{
		int num = 0;
		int num2 = 0;
		while (num2 < count)
		{
			// Each 32-bit value passes through ArgbColor2.axwf and ToCmykInt; PackCmyk32 uses axwg
			// and ToArgb for the reverse step.
			int num3 = Marshal.ReadInt32(source, num);
			destination[num2] = ArgbColor2.axwf(num3).ToCmykInt();
			num += 4;
			num2++;
		}
	}

	private static void PackCmyk32(int[] source, nint destination, int count, PaletteMapper mapper)
	{
		int num = 0;
		int num2 = 0;
		while (num < count)
		{
			Marshal.WriteInt32(destination, num2, ArgbColor2.axwg(source[num]).ToArgb());
			num++;
			num2 += 4;
		}
	}
}
