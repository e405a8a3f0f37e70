/*
 * Groups several helpers for images, metafiles and text layout. ColorQuantizer2 packs a 16-pixel
 * block into two RGB565 endpoints and sixteen 2-bit indices. BitWriter packs bits most-significant
 * first into bytes and puts only seven data bits in the byte after each 0xFF. PaletteImageWriter
 * writes ARGB pixels as RGB, grey or palette-index rows while noting transparency, and TextLine
 * measures text items and splits them to fit a width. The rest are small factories, a WMF
 * palette-select handler, an EMF+ font converter, style accessors and clamped alignment values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using SelneNo.FileFormats.Wmf.Objects;

internal static class ColorQuantizer2
{
	public static void Quantize(BitStreamWriter writer, int blockX, int blockY, Rectangle bounds, int[] pixels)
	{
		if (writer == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522916393));
		}
		if (pixels == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522916370));
		}
		// Only the first two palette entries are written; the two blended entries serve only to
		// choose indices.
		Color[] palette = BuildPalette(blockX, blockY, bounds, pixels);
		int indices = ComputeIndices(blockX, blockY, bounds, pixels, palette);
		writer.WriteUInt16(ColorConverter3.ToRgb565(palette[0]));
		writer.WriteUInt16(ColorConverter3.ToRgb565(palette[1]));
		writer.WriteInt32(indices);
	}

	private static Color[] BuildPalette(int blockX, int blockY, Rectangle bounds, int[] pixels)
	{
		List<int> colors = CollectColors(blockX, blockY, bounds, pixels);
		// A pixel whose packed value is exactly 0 counts as transparent and decides the endpoint
		// order below.
		bool hasTransparent = colors.Contains(0);
		GetExtremes(colors, out var first, out var last);
		ushort original = first;
		// Without such a pixel the larger RGB565 value goes first; with one the smaller goes
		// first, and the same flag tells BlendColors which case applies.
		first = ((!hasTransparent) ? Math.Max(original, last) : Math.Min(original, last));
		// Uses the original first; with equal endpoints both end up the same.
		last = (hasTransparent ? Math.Max(original, last) : Math.Min(original, last));
		Color color0 = ColorConverter3.FromRgb565(first);
		Color color1 = ColorConverter3.FromRgb565(last);
		ColorBlender.BlendColors(hasTransparent, color0, color1, out var color2, out var color3);
		return new Color[4] { color0, color1, color2, color3 };
	}

	private static int ComputeIndices(int blockX, int blockY, Rectangle bounds, int[] pixels, Color[] palette)
	{
		int indices = 0;
		// Each of the 16 positions gets two bits at 2 * i, so nearest entry 3 at position 5 sets 3
		// << 10; positions outside bounds keep 0, meaning entry 0.
		for (int i = 0; i < 16; i++)
		{
			System.Drawing.Point point = GridIndexHelper.IndexToPoint(blockX, blockY, i);
			if (point.X < bounds.Width && point.Y < bounds.Height)
			{
				Color color = ColorConverter3.FromArgbInt(pixels[GridIndexHelper.PointToIndex(point, bounds.Width)]);
				int nearest = FindNearest(palette, color);
				indices |= nearest << i * 2;
			}
		}
		return indices;
	}

	private static List<int> CollectColors(int blockX, int blockY, Rectangle bounds, int[] pixels)
	{
		List<int> colors = new List<int>();
		for (int i = 0; i < 16; i++)
		{
			System.Drawing.Point point = GridIndexHelper.IndexToPoint(blockX, blockY, i);
			// Only positions inside bounds are collected, so edge blocks have fewer colours; with
			// none, GetExtremes fails on colors[0].
			if (point.X < bounds.Width && point.Y < bounds.Height)
			{
				int index = GridIndexHelper.PointToIndex(point, bounds.Width);
				colors.Add(pixels[index]);
			}
		}
		return colors;
	}

	private static void GetExtremes(List<int> colors, out ushort first, out ushort last)
	{
		// Sorting picks the smallest and largest packed int values as extremes, each then
		// converted to RGB565.
		colors.Sort();
		first = ColorConverter3.ToRgb565(ColorConverter3.FromArgbInt(colors[0]));
		last = ColorConverter3.ToRgb565(ColorConverter3.FromArgbInt(colors[colors.Count - 1]));
	}

	private static int FindNearest(Color[] palette, Color color)
	{
		int bestDistance = int.MaxValue;
		int result = -1;
		for (int i = 0; i < palette.Length; i++)
		{
			int distance = ColorConverter3.ColorDistanceSquared(color, palette[i]);
			// The strict comparison keeps the first of equally near entries.
			if (distance < bestDistance)
			{
				result = i;
				bestDistance = distance;
			}
		}
		return result;
	}
}
[Label]
internal sealed class DefaultCodecFactory : IPageSource
{
	public DefaultCodecFactory()
	{
	}

	public CadEntity8 GetPage()
	{
		// Returns a new object on every call.
		return new BlockScaleActionObject();
	}
}
[Label]
internal sealed class DefaultHandlerFactory2 : IPageProvider
{
	public DefaultHandlerFactory2()
	{
	}

	public CadEntity5 GetPage()
	{
		return new DefaultHandler3();
	}
}
internal sealed class WmfSelectPaletteHandler : WmfObjectHandler
{
	public WmfSelectPaletteHandler()
	{
	}

	public override void ProcessObject(WmfObject record, bool flag, IBorderSettings settings)
	{
		if (!(record is WmfSelectPalette selectPalette))
		{
			// Any other record type raises an ArgumentException naming this handler and the
			// record's type.
			throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + record.GetType().Name);
		}
		settings.GetStyle().GetObjectTable().SelectPalette(selectPalette.ObjectIndex);
	}
}
internal sealed class NullRecord
{
	public NullRecord()
	{
	}
}
internal sealed class BitWriter : BitReaderBase
{
	/// <summary>
	/// Pending bits fill buffer from bit 31 downward; bitsFree counts the low bits still empty.
	/// </summary>
	private uint buffer;

	private int bitsFree;

	/// <summary>
	/// Set after a 0xFF byte is written, so the next byte carries only seven data bits.
	/// </summary>
	private bool lastWasFF;

	private BigEndianWriter3 output;

	private int bytesWritten;

	/// <summary>
	/// Coders used by WriteSegment; SetSegments has to be called before it.
	/// </summary>
	private IBlockCoder[] segments;

	public BitWriter(BigEndianWriter3 output)
	{
		this.output = output;
		bitsFree = 32;
		buffer = 0u;
		lastWasFF = false;
		bytesWritten = 0;
	}

	public void SetSegments(IBlockCoder[] segments)
	{
		this.segments = segments;
	}

	public void WriteSegment(int segment, byte[] data, int offset, int length, int flags)
	{
		segments[segment].EncodeBlock(data, offset, length, flags);
	}

	public void SkipSegment(int segment, byte[] data, int offset, int length, int flags)
	{
	}

	public void Flush()
	{
		Drain();
		if (lastWasFF)
		{
			// Pads with zero bits toward a byte boundary; after a 0xFF byte the pad is one bit
			// shorter because that byte holds seven bits.
			WriteBits(0, (bitsFree - 1) % 8);
		}
		else
		{
			WriteBits(0, bitsFree % 8);
		}
		Drain();
	}

	public void WriteOnes(int count)
	{
		// A count of 3 writes 0b111.
		WriteBits((1 << count) - 1, count);
	}

	public void WriteBits(int value, int count)
	{
		// When the bits don't fit, the high part completes the buffer, Drain empties it, and the
		// low part is shifted in. Writing 10110 with 3 bits free and no 0xFF bytes puts 101 in,
		// drains four bytes and leaves 10 on top with 30 bits free.
		bitsFree -= count;
		if (bitsFree >= 0)
		{
			buffer |= (uint)(value << bitsFree);
			return;
		}
		buffer |= (uint)(value >>> -bitsFree);
		Drain();
		// A second drain is needed when a seven-bit byte after 0xFF left too little room.
		if (bitsFree < 0)
		{
			buffer |= (uint)(value >>> -bitsFree);
			Drain();
		}
		buffer |= (uint)(value << bitsFree);
	}

	public void Drain()
	{
		for (int i = 0; i < 4; i++)
		{
			if (bitsFree >= 32)
			{
				break;
			}
			byte value;
			if (lastWasFF)
			{
				// After 0xFF only the top seven bits go out, so the emitted byte's high bit is 0.
				value = (byte)(buffer >> 25);
				output.WriteByte(value);
				buffer <<= 7;
				bitsFree += 7;
			}
			else
			{
				value = (byte)(buffer >> 24);
				output.WriteByte(value);
				buffer <<= 8;
				bitsFree += 8;
			}
			lastWasFF = value == byte.MaxValue;
			bytesWritten++;
		}
	}

	public int GetBytesWritten()
	{
		// Emitted bytes plus whole pending bytes: 10 emitted with 12 bits free gives 10 + 20 / 8 =
		// 12.
		return bytesWritten + (32 - bitsFree) / 8;
	}
}
[Label]
internal sealed class TextLine
{
	/// <summary>
	/// Position of the first item in the source sequence; the head of a split gets 0 and the tail
	/// continues from the break.
	/// </summary>
	private int startIndex;

	private List<TextRunMetrics> items;

	private bool canWrap;

	private float totalWidth;

	private int totalHeight;

	/// <summary>
	/// Width of the items up to and including the last non-blank one.
	/// </summary>
	private int trailingWidth;

	public TextLine(List<TextRunMetrics> items, int startIndex, bool canWrap)
	{
		this.items = items;
		this.startIndex = startIndex;
		this.canWrap = canWrap;
		// Width, trailing width and height are computed once here and not updated later.
		SetTotalWidth(ComputeWidth());
		SetTrailingWidth(ComputeTrailingWidth());
		SetTotalHeight(ComputeHeight());
	}

	public override string ToString()
	{
		string text = string.Empty;
		for (int i = 0; i < items.Count; i++)
		{
			text += items[i].GetText();
		}
		return text;
	}

	public float GetTotalWidth()
	{
		return totalWidth;
	}

	private void SetTotalWidth(float value)
	{
		totalWidth = value;
	}

	public int GetTotalHeight()
	{
		return totalHeight;
	}

	private void SetTotalHeight(int value)
	{
		totalHeight = value;
	}

	public int GetTrailingWidth()
	{
		return trailingWidth;
	}

	private void SetTrailingWidth(int value)
	{
		trailingWidth = value;
	}

	public int GetItemCount()
	{
		return items.Count;
	}

	public static List<TextRunMetrics> Combine(List<TextLine> lines)
	{
		List<TextRunMetrics> list = new List<TextRunMetrics>();
		foreach (TextLine line in lines)
		{
			list.AddRange(line.items);
		}
		return list;
	}

	public static List<TextLine> Split(TextLine line, Size maxSize)
	{
		// Trailing items are trimmed before measuring, but a line that fits or cannot wrap is
		// returned exactly as it came in.
		List<TextRunMetrics> remaining = ItemTrimmer.TrimTrailingItems(line.items);
		List<TextLine> result = new List<TextLine>();
		if (line.items.Count <= 1 || !line.canWrap)
		{
			result.Add(line);
			return result;
		}
		int width = 0;
		for (int i = 0; i < remaining.Count; i++)
		{
			int nextStart = line.startIndex + i;
			TextRunMetrics item = remaining[i];
			width += item.GetRoundedWidth();
			// The line breaks before the first item that pushes the width past maxSize.Width,
			// never before item 0, so an over-wide item still gets its own line. Widths 40, 50, 30
			// with limit 80 give [40] and then [50, 30].
			if (width > maxSize.Width && i != 0)
			{
				TextLine head = new TextLine(remaining.GetRange(0, i), 0, true);
				remaining.RemoveRange(0, i);
				List<TextLine> tail = Split(new TextLine(remaining, nextStart, true), maxSize);
				result.Add(head);
				result.AddRange(tail);
				return result;
			}
		}
		result.Add(line);
		return result;
	}

	private int ComputeHeight()
	{
		double height = 0.0;
		foreach (TextRunMetrics item in items)
		{
			height += (double)item.GetMargin();
		}
		// Margins 3.6 and 4.2 sum to 7.8, which is truncated to 7 and plus one gives 8.
		return (int)height + 1;
	}

	private float ComputeWidth()
	{
		float width = 0f;
		foreach (TextRunMetrics item in items)
		{
			width += (float)item.GetRoundedWidth();
		}
		return width;
	}

	private int ComputeTrailingWidth()
	{
		int width = 0;
		bool found = false;
		for (int i = items.Count - 1; i >= 0; i--)
		{
			TextRunMetrics item = items[i];
			// Blank items at the end are skipped until the first non-blank one, after which every
			// item counts: word 10, blank 5, word 20, blank 5 gives 35.
			if (!ItemTrimmer.IsBlankItem(item) || found)
			{
				width += item.GetRoundedWidth();
				found = true;
			}
		}
		return width;
	}
}
[SingleUse]
internal static class EmfPlusFontConverter
{
	[SingleUse]
	public static TextFont ConvertFont(EmfPlusFont font)
	{
		string familyName = font.FamilyName.Trim();
		System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;
		// Only point sizes are scaled by 1.3; other units, world included, are used as they are,
		// and negative sizes become positive.
		float emSize = ((font.SizeUnit == EmfPlusUnitType.UnitTypeWorld || font.SizeUnit != EmfPlusUnitType.UnitTypePoint) ? Math.Abs(font.EmSize) : Math.Abs(font.EmSize * 1.3f));
		if ((font.FontStyleFlags & EmfPlusFontStyleFlags.FontStyleBold) == EmfPlusFontStyleFlags.FontStyleBold)
		{
			fontStyle |= System.Drawing.FontStyle.Bold;
		}
		if ((font.FontStyleFlags & EmfPlusFontStyleFlags.FontStyleItalic) == EmfPlusFontStyleFlags.FontStyleItalic)
		{
			fontStyle |= System.Drawing.FontStyle.Italic;
		}
		if ((font.FontStyleFlags & EmfPlusFontStyleFlags.FontStyleStrikeout) == EmfPlusFontStyleFlags.FontStyleStrikeout)
		{
			fontStyle |= System.Drawing.FontStyle.Strikeout;
		}
		if ((font.FontStyleFlags & EmfPlusFontStyleFlags.FontStyleUnderline) == EmfPlusFontStyleFlags.FontStyleUnderline)
		{
			fontStyle |= System.Drawing.FontStyle.Underline;
		}
		return FontFactory2.GetInstance().CreateFont(familyName, emSize, fontStyle);
	}
}
internal sealed class NoOpContext
{
	public NoOpContext()
	{
	}
}
internal sealed class FillFactory2 : IImageCropper
{
	private readonly ArgbColor color;

	public FillFactory2(ArgbColor color)
	{
		this.color = color;
	}

	public BrushBase Crop(RectangleF area)
	{
		// The area is ignored; each call returns a new solid brush of the stored colour.
		return new SolidBrushHolder(color);
	}
}
internal sealed class PaletteImageWriter : StreamImageSourceBase, IFlag
{
	/// <summary>
	/// Maps each ARGB value to its first palette index; later duplicates are ignored.
	/// </summary>
	private Dictionary<int, int> paletteIndices;

	/// <summary>
	/// Set by the first pixel with alpha below 255 and never cleared here.
	/// </summary>
	private bool hasTransparency;

	private bool alphaOnly;

	private PaintSource paintSource;

	public PaletteImageWriter(Stream output, int[] palette, bool grayscale)
		: base(output)
	{
		// Without a palette the mode is RGB, or grey when grayscale is true; with one it is index
		// mode, read back in Draw through ReadScanline.
		WriteScanline((palette == null) ? (grayscale ? PaintSource.GetSolid() : PaintSource.GetPattern()) : PaintSource.GetTexture());
		if (palette != null)
		{
			paletteIndices = new Dictionary<int, int>();
			for (int i = 0; i < palette.Length; i++)
			{
				int key = palette[i];
				if (!paletteIndices.ContainsKey(key))
				{
					paletteIndices.Add(key, i);
				}
			}
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsSet()
	{
		return hasTransparency;
	}

	private void SetTransparent(bool value)
	{
		hasTransparency = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetRowCount()
	{
		return 8;
	}

	public bool IsAlphaOnly()
	{
		return alphaOnly;
	}

	public void SetAlphaOnly(bool value)
	{
		alphaOnly = value;
	}

	public override void Draw(int[] pixels, System.Drawing.Rectangle bounds)
	{
		// Alpha-only mode writes nothing to the stream and only updates the transparency flag.
		if (IsAlphaOnly())
		{
			ScanTransparency(pixels, bounds);
			return;
		}
		int stride = bounds.Width;
		bool isRgb = ReadScanline() == PaintSource.GetPattern();
		bool isGray = ReadScanline() == PaintSource.GetSolid();
		int bytesPerPixel = (isRgb ? 3 : 1);
		byte[] row = new byte[stride * bytesPerPixel];
		int y = 0;
		int offset = 0;
		int index;
		while (y < bounds.Height)
		{
			int x = 0;
			int position;
			for (position = 0; x < bounds.Width; x++)
			{
				int pixel = pixels[offset + x];
				byte alpha = (byte)((uint)pixel >> 24);
				if (!IsSet() && alpha < byte.MaxValue)
				{
					SetTransparent(true);
				}
				if (isRgb)
				{
					byte red = (byte)((uint)pixel >> 16);
					byte green = (byte)((uint)pixel >> 8);
					byte blue = (byte)pixel;
					row[position++] = red;
					row[position++] = green;
					row[position++] = blue;
				}
				else if (isGray)
				{
					// Grey mode writes the lowest byte of each pixel.
					row[position++] = (byte)pixel;
				}
				else
				{
					if (paletteIndices.TryGetValue(pixel, out index))
					{
						row[position++] = (byte)index;
						continue;
					}
					// Once any pixel with alpha below 255 has been seen, this one included, a
					// missing colour is retried with full alpha; otherwise an
					// IndexOutOfRangeException reports the pixel value.
					if (IsSet() && paletteIndices.TryGetValue((int)((uint)pixel | 0xFF000000u), out index))
					{
						row[position++] = (byte)index;
						continue;
					}
					throw new IndexOutOfRangeException(string.Format(StringTable.GetString(1522552222), pixel));
				}
			}
			// Each row goes out as one buffer of width times one or three bytes; pixels are read
			// with a stride of bounds.Width.
			stream.Write(row, 0, row.Length);
			y++;
			offset += stride;
		}
	}

	private void ScanTransparency(int[] pixels, System.Drawing.Rectangle bounds)
	{
		int stride = bounds.Width;
		int y = 0;
		int offset = 0;
		while (y < bounds.Height)
		{
			for (int x = 0; x < bounds.Width; x++)
			{
				if ((byte)((uint)pixels[offset + x] >> 24) < byte.MaxValue)
				{
					SetTransparent(true);
					return;
				}
			}
			y++;
			offset += stride;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public sealed override PaintSource ReadScanline()
	{
		return paintSource;
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected sealed override void WriteScanline(PaintSource value)
	{
		paintSource = value;
	}
}
internal sealed class CoefficientBlock
{
	public uint code;

	public short[] coefficients;

	public CoefficientBlock()
	{
	}
}
internal sealed class ProcessingState2
{
	public ImageSource3 source;

	public byte kind;

	private int counter;

	public ProcessingState2()
	{
	}

	public int GetCounter()
	{
		return counter;
	}

	public void SetCounter(int value)
	{
		counter = value;
	}
}
internal sealed class ElementStyleReader : StyleResolverBase
{
	private ElementStyleReader(CssPropertyRules rules)
		: base(rules)
	{
	}

	/// <summary>
	/// Instances come only from Create; each getter builds a new object from the provider or the
	/// border-spacing value.
	/// </summary>
	internal static ElementStyleReader Create(CssPropertyRules rules)
	{
		return new ElementStyleReader(rules);
	}

	public BorderSideProperty GetBorderLeft()
	{
		return BorderSideProperty.Create(GetProvider(), BorderSideProperty.BorderSide.Left);
	}

	public BorderSideProperty GetBorderTop()
	{
		return BorderSideProperty.Create(GetProvider(), BorderSideProperty.BorderSide.Top);
	}

	public BorderSideProperty GetBorderRight()
	{
		return BorderSideProperty.Create(GetProvider(), BorderSideProperty.BorderSide.Right);
	}

	public BorderSideProperty GetBorderBottom()
	{
		return BorderSideProperty.Create(GetProvider(), BorderSideProperty.BorderSide.Bottom);
	}

	public BrushEndpointPair GetBorderSpacing()
	{
		return BrushEndpointPair.Create(GetPropertyValue(CssProperty2.BorderSpacing));
	}

	public BorderRadiusAccessor GetTextAlignment()
	{
		return BorderRadiusAccessor.Create(GetProvider());
	}

	public BorderImageProperties GetTextDirection()
	{
		return BorderImageProperties.Create(GetProvider());
	}
}
internal sealed class AlignmentOptions
{
	private readonly AxisKind axis;

	private readonly float horizontal;

	private readonly float vertical;

	/// <summary>
	/// No axis and 0.5 on both axes, which IsCentered reports as centred.
	/// </summary>
	public AlignmentOptions()
		: this(AxisKind.None, 0.5f, 0.5f)
	{
	}

	public AlignmentOptions(AxisKind axis, float horizontal, float vertical)
	{
		this.axis = axis;
		// Both fractions are clamped to 0..1: 1.4 becomes 1 and -0.2 becomes 0.
		this.horizontal = ((horizontal > 1f) ? 1f : ((horizontal < 0f) ? 0f : horizontal));
		this.vertical = ((vertical > 1f) ? 1f : ((vertical < 0f) ? 0f : vertical));
	}

	public AxisKind GetAxis()
	{
		return axis;
	}

	public float GetHorizontalAlignment()
	{
		return horizontal;
	}

	public float GetVerticalAlignment()
	{
		return vertical;
	}

	public bool IsCentered()
	{
		if (IsAxisNone(GetAxis()) && IsHorizontallyCentered(GetHorizontalAlignment()))
		{
			return IsVerticallyCentered(GetVerticalAlignment());
		}
		return false;
	}

	public static bool IsAxisNone(AxisKind value)
	{
		return value == AxisKind.None;
	}

	public static bool IsVerticallyCentered(float value)
	{
		// Centred means strictly between 0.49 and 0.51, so 0.5 passes while 0.49 and NaN fail.
		if (!(value > 0.49f))
		{
			return false;
		}
		if (!(value < 0.51f))
		{
			return false;
		}
		return true;
	}

	public static bool IsHorizontallyCentered(float value)
	{
		if (!(value > 0.49f))
		{
			return false;
		}
		if (!(value < 0.51f))
		{
			return false;
		}
		return true;
	}
}
