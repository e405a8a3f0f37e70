/*
 * Adjusts the brightness and contrast of image pixels and merges integer pixel arrays back into
 * raw pixel bytes, alongside string, layout and lookup helpers. The brightness/contrast filter
 * reads its two settings either from an optional configuration block or from a required packed
 * record. In legacy mode it hands the work to base-class adjustments; otherwise it runs its own
 * per-channel curves on each pixel. RawPixelWriter walks a region row by row, decoding each row of
 * raw data to 32-bit pixels, merging it with its own pixel array and encoding it back into the
 * same bytes. The remaining types format and re-case strings, split a keyed item collection at a y
 * coordinate, give classic TIFF layout sizes, order indexed entries and cache pixel bytes in a
 * hashed table of fixed size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// Keeps two possible sources for brightness and contrast; IsLegacyMode picks which one every
/// getter and setter uses, so the values must be read through these methods rather than the fields.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class BrightnessContrastFilter : PsdImageBase
{
	/// <summary>
	/// Optional; when it is null, or when its GetFlag1 is true, the packed record is used instead.
	/// </summary>
	[Serialized]
	private ConfigurationBlock adjustmentBlock;

	/// <summary>
	/// Required: LoadAdjustments throws when no PackedRecord is among the resources, so after
	/// construction this is never null.
	/// </summary>
	[Serialized]
	private PackedRecord legacyRecord;

	[DefaultConstructor]
	private protected BrightnessContrastFilter()
	{
	}

	/// <summary>
	/// SetResources runs before LoadAdjustments; a missing packed record disposes the half-built
	/// object before the exception leaves.
	/// </summary>
	internal BrightnessContrastFilter(PsdHeader header, ImageHeaderBase[] resources)
		: base(header, (SelneNo.IColorPalette)null, resources)
	{
		SetResources(resources);
		LoadAdjustments(resources);
	}

	public int GetBrightness()
	{
		if (IsLegacyMode())
		{
			return legacyRecord.GetFirstValue();
		}
		return adjustmentBlock.GetOption1();
	}

	public void SetBrightness(int value)
	{
		if (IsLegacyMode())
		{
			// Convert.ToInt16 throws OverflowException outside -32768..32767, so only the legacy
			// path limits the range of the value.
			legacyRecord.SetFirstValue(System.Convert.ToInt16(value));
		}
		else
		{
			adjustmentBlock.SetOption1(value);
		}
	}

	public int GetContrast()
	{
		if (IsLegacyMode())
		{
			return legacyRecord.GetSecondValue();
		}
		return adjustmentBlock.GetOption2();
	}

	public void SetContrast(int value)
	{
		if (IsLegacyMode())
		{
			legacyRecord.SetSecondValue(System.Convert.ToInt16(value));
		}
		else
		{
			adjustmentBlock.SetOption2(value);
		}
	}

	/// <summary>
	/// A null adjustmentBlock counts as legacy, so resources holding only the packed record fall
	/// back to it.
	/// </summary>
	private bool IsLegacyMode()
	{
		if (adjustmentBlock != null)
		{
			return adjustmentBlock.GetFlag1();
		}
		return true;
	}

	/// <summary>
	/// Sets the base bounds from the two corner points and saves the incoming pixels first. In
	/// legacy mode the base class applies brightness and then contrast, and the pixels are loaded
	/// back over the same rectangle. Otherwise each pixel is recomputed in place in the caller's
	/// array. Either way the rectangle is returned unchanged alongside the pixels.
	/// </summary>
	internal override Pair2<int[], SelneNo.Rectangle> ReadPixelRegion(SelneNo.Rectangle rectangle, int[] pixels, SelneNo.Point topLeft, SelneNo.Point bottomRight)
	{
		SetRight(bottomRight.X);
		SetLeft(topLeft.X);
		SetTop(topLeft.Y);
		SetBottom(bottomRight.Y);
		SaveArgb32Pixels(rectangle, pixels);
		if (IsLegacyMode())
		{
			AdjustBrightness(GetBrightness());
			AdjustContrast(GetContrast());
			pixels = LoadArgb32Pixels(rectangle);
		}
		else
		{
			// GetBrightness and GetContrast are called again for every pixel; nothing in the loop
			// changes their values.
			for (int i = 0; i < pixels.Length; i++)
			{
				pixels[i] = AdjustPixel(pixels[i], GetBrightness(), GetContrast());
			}
		}
		return new Pair2<int[], SelneNo.Rectangle>(pixels, rectangle);
	}

	/// <summary>
	/// Blends the channel with an S-shaped logistic curve centred near 128, where contrast is the
	/// curve's share in percent. Contrast 0 gives a weight of 1, so the input comes back unchanged.
	/// At contrast 100 and value 255, x is about 0.992, steepness about 4.82 and the curve about
	/// 0.987, giving about 252. Contrast above 100 makes the weight negative and pushes past the
	/// curve, and the final clamp holds the result to 0..255.
	/// </summary>
	private static byte AdjustChannelContrast(byte value, int contrast)
	{
		double x = (double)(int)value / 128.0 - 1.0;
		double curveBase = 1.014;
		double steepness = 3.74 + Math.Pow(((double)(int)value - 128.0) / 128.0, 2.0) * 1.1;
		double curve = curveBase / (curveBase + Math.Pow(2.45, 0.0 - steepness * x));
		double weight = (100.0 - (double)contrast) / 100.0;
		// The curve is clamped to 0..1 before scaling, so curved stays within 0..255.
		double curved = Math.Min(1.0, Math.Max(0.0, curve)) * 255.0;
		double mixed = weight * (double)(int)value + (1.0 - weight) * curved;
		return System.Convert.ToByte(Math.Min(255.0, Math.Max(0.0, mixed)));
	}

	/// <summary>
	/// Zero or positive brightness goes through BrightenChannel and negative brightness through
	/// DarkenChannel. Convert.ToByte rounds the clamped double to the nearest integer, with ties
	/// going to even.
	/// </summary>
	private static byte AdjustChannelBrightness(byte value, int brightness)
	{
		double result;
		if (brightness >= 0)
		{
			result = BrightenChannel(value, brightness);
		}
		else
		{
			result = DarkenChannel(value, brightness);
		}
		return System.Convert.ToByte(result);
	}

	/// <summary>
	/// Brightness is a percent weight that blends the original value toward a target. Channels of
	/// 60 or less target 1.88 times their value, so 50 at brightness 100 becomes 94. Brighter
	/// channels target a quadratic around 128: 128 at brightness 100 gives 0.6089*128+128, about
	/// 206, and at brightness 50 about 167.
	/// </summary>
	private static double BrightenChannel(byte value, int brightness)
	{
		double result = 0.0;
		if (value <= 60)
		{
			double weight = (double)brightness / 100.0;
			double mixed = weight * ((double)(int)value * 1.88) + (1.0 - weight) * (double)(int)value;
			result = Math.Min(255.0, Math.Max(0.0, mixed));
		}
		else
		{
			double normalized = ((double)(int)value - 128.0) / 128.0;
			double curve = -0.6387 * normalized * normalized + 1.0298 * normalized + 0.6089;
			double weight = (double)brightness / 100.0;
			double mixed = weight * (curve * 128.0 + 128.0) + (1.0 - weight) * (double)(int)value;
			result = Math.Min(255.0, Math.Max(0.0, mixed));
		}
		return result;
	}

	/// <summary>
	/// The absolute brightness is the blend weight. Channels of 180 or less target about 0.535
	/// times their value, so 100 at brightness -100 gives 53.495, which rounds to 53. Brighter
	/// channels target a quadratic, so 200 at -100 gives about 118. Below -140 the weight of the
	/// original value stops at -0.4 instead of falling further.
	/// </summary>
	private static double DarkenChannel(byte value, int brightness)
	{
		double result = 0.0;
		double weight = Math.Abs((double)brightness / 100.0);
		if (value <= 180)
		{
			double mixed = weight * ((double)(int)value * 0.53495) + Math.Max(-0.4, 1.0 - weight) * (double)(int)value;
			result = Math.Min(255.0, Math.Max(0.0, mixed));
		}
		else
		{
			double normalized = ((double)(int)value - 128.0) / 128.0;
			double curve = 2.3441 * normalized * normalized - 1.6232 * normalized + 0.0895;
			double mixed = weight * (curve * 128.0 + 128.0) + Math.Max(-0.4, 1.0 - weight) * (double)(int)value;
			result = Math.Min(255.0, Math.Max(0.0, mixed));
		}
		return result;
	}

	/// <summary>
	/// Brightness is applied before contrast on each of the three colour channels, and the result
	/// is packed with alpha set to 255.
	/// </summary>
	private int AdjustPixel(int argb, int brightness, int contrast)
	{
		byte[] channels = new byte[3];
		ColorConverter.UnpackRgb(argb, out channels[0], out channels[1], out channels[2]);
		for (int i = 0; i < 3; i++)
		{
			byte brightened = AdjustChannelBrightness(channels[i], brightness);
			channels[i] = AdjustChannelContrast(brightened, contrast);
		}
		return ColorConverter.PackArgb(channels[0], channels[1], channels[2], byte.MaxValue);
	}

	/// <summary>
	/// When several resources share a type, the last one wins. Only the packed record is mandatory;
	/// the configuration block may stay null.
	/// </summary>
	private void LoadAdjustments(ImageHeaderBase[] resources)
	{
		foreach (object resource in resources)
		{
			if (resource is ConfigurationBlock)
			{
				adjustmentBlock = (ConfigurationBlock)resource;
			}
			if (resource is PackedRecord)
			{
				legacyRecord = (PackedRecord)resource;
			}
		}
		if (legacyRecord == null)
		{
			Dispose();
			throw new PsdFormatException2(StringTable.GetString(1522713650));
		}
	}
}
/// <summary>
/// Acts only when the visited object is an end-path object and ignores every other object. Between
/// the opening cztr and the closing cztq, the context flags choose the call: closed and filled uses
/// czul, closed and unfilled uses bpbi, open and filled uses czuk, and open and unfilled makes no
/// call.
/// </summary>
internal sealed class OdEndPathHandler : OdObjectVisitor
{
	protected override void WriteContent(OdRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject odObject)
	{
		if (!(odObject is SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdEndPath))
		{
			return;
		}
		context.GetRasterizer().cztr();
		if (context.GetClosed())
		{
			if (context.GetFilled())
			{
				context.GetRasterizer().czul();
			}
			else
			{
				context.GetRasterizer().bpbi();
			}
		}
		else if (context.GetFilled())
		{
			context.GetRasterizer().czuk();
		}
		// Resets the flags to open and filled, so the next path starts from these defaults
		// whatever the one just ended used.
		context.SetClosed(false);
		context.SetFilled(true);
		context.GetRasterizer().cztq();
	}
}
[MarkerAttribute4]
internal static partial class StringHelper
{
	public static bool IsEmpty([NotNullWhen(false)] string value)
	{
		return string.IsNullOrEmpty(value);
	}

	/// <summary>
	/// Each fixed-arity overload packs its arguments into an array and forwards to the private
	/// array overload.
	/// </summary>
	[MarkerAttribute4]
	public static string Format(string format, IFormatProvider provider, object arg0)
	{
		return Format(format, provider, new object[1] { arg0 });
	}

	[MarkerAttribute4]
	public static string Format(string format, IFormatProvider provider, object arg0, object arg1)
	{
		return Format(format, provider, new object[2] { arg0, arg1 });
	}

	[MarkerAttribute4]
	public static string Format(string format, IFormatProvider provider, object arg0, object arg1, object arg2)
	{
		return Format(format, provider, new object[3] { arg0, arg1, arg2 });
	}

	[MarkerAttribute4]
	public static string Format(string format, IFormatProvider provider, object arg0, object arg1, object arg2, object arg3)
	{
		return Format(format, provider, new object[4] { arg0, arg1, arg2, arg3 });
	}

	/// <summary>
	/// A null format fails in ArgumentGuard before string.Format runs; provider decides
	/// culture-specific formatting of the arguments.
	/// </summary>
	[MarkerAttribute4]
	private static string Format(string format, IFormatProvider provider, object[] args)
	{
		ArgumentGuard.RequireNotNull(format, StringTable.GetString(1523568472));
		return string.Format(provider, format, args);
	}

	/// <summary>
	/// Null throws and the empty string returns false, so true means at least one character, with
	/// every character whitespace.
	/// </summary>
	public static bool IsBlank(string value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1523324477));
		}
		if (value == "")
		{
			return false;
		}
		char[] array = value.ToCharArray();
		foreach (char c in array)
		{
			if (!char.IsWhiteSpace(c))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The writer's buffer is pre-sized to capacity characters, and its formatting uses the
	/// invariant culture.
	/// </summary>
	public static StringWriter CreateInvariantWriter(int capacity)
	{
		return new StringWriter(new StringBuilder(capacity), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Writes the backslash, the u and four hex digits at indexes 0 to 5, so buffer needs at least
	/// six slots. Nibbles go most significant first, so U+00E9 yields the digits for 0, 0, E and 9.
	/// </summary>
	public static void WriteUnicodeEscape(char value, char[] buffer)
	{
		buffer[0] = '\\';
		buffer[1] = 'u';
		buffer[2] = HexDigits.asgh(value >> 12 & 0xF);
		buffer[3] = HexDigits.asgh(value >> 8 & 0xF);
		buffer[4] = HexDigits.asgh(value >> 4 & 0xF);
		buffer[5] = HexDigits.asgh(value & 0xF);
	}

	/// <summary>
	/// Lowers the leading run of capitals but stops before a capital that begins the next word.
	/// "HTMLParser" becomes "htmlParser": H, T, M and L are lowered, and P is kept because a
	/// lowercase letter follows it. "Foo" becomes "foo" and "ID" becomes "id", since the last
	/// character is lowered once it is reached. Null, empty and strings not starting with a capital
	/// come back unchanged.
	/// </summary>
	public static string ToCamelCase(string value)
	{
		if (IsEmpty(value) || !char.IsUpper(value[0]))
		{
			return value;
		}
		char[] array = value.ToCharArray();
		for (int i = 0; i < array.Length; i++)
		{
			if (i == 1 && !char.IsUpper(array[i]))
			{
				break;
			}
			bool hasNext = i + 1 < array.Length;
			if (i <= 0 | !hasNext)
			{
				array[i] = ToLowerInvariantChar(array[i]);
				continue;
			}
			// A capital followed by a lowercase letter starts the next word and keeps its case; it
			// is lowered only when a separator character follows it.
			if (!char.IsUpper(array[i + 1]))
			{
				if (!char.IsSeparator(array[i + 1]))
				{
					break;
				}
				array[i] = ToLowerInvariantChar(array[i]);
				break;
			}
			array[i] = ToLowerInvariantChar(array[i]);
		}
		return new string(array);
	}

	private static char ToLowerInvariantChar(char value)
	{
		value = char.ToLower(value, CultureInfo.InvariantCulture);
		return value;
	}

	public static string ToSnakeCase(string value)
	{
		return ToSeparatedCase(value, '_');
	}

	public static string ToKebabCase(string value)
	{
		return ToSeparatedCase(value, '-');
	}

	/// <summary>
	/// Inserts a separator before a capital that follows a lowercase letter or a space, and before
	/// the last capital of an acronym that is followed by lowercase. "HelloWorld" gives
	/// "hello_world", "XMLHttp" gives "xml_http" and "foo bar" gives "foo_bar". Spaces are dropped,
	/// and leading spaces have no effect. A separator already present is copied and resets the
	/// state, so no second one is added.
	/// </summary>
	private static string ToSeparatedCase(string value, char separator)
	{
		if (IsEmpty(value))
		{
			return value;
		}
		StringBuilder stringBuilder = new StringBuilder();
		CaseState state = CaseState.Start;
		for (int i = 0; i < value.Length; i++)
		{
			if (value[i] == ' ')
			{
				if (state != CaseState.Start)
				{
					state = CaseState.NewWord;
				}
				continue;
			}
			if (char.IsUpper(value[i]))
			{
				switch (state)
				{
				case CaseState.Upper:
				{
					// Inside a run of capitals, the separator goes before a capital whose next
					// character is neither a capital nor the separator; this splits "XMLHttp"
					// before the H.
					bool hasNext = i + 1 < value.Length;
					if (i > 0 & hasNext)
					{
						char next = value[i + 1];
						if (!char.IsUpper(next) && next != separator)
						{
							stringBuilder.Append(separator);
						}
					}
					break;
				}
				case CaseState.Lower:
				case CaseState.NewWord:
					stringBuilder.Append(separator);
					break;
				}
				char lower = char.ToLower(value[i], CultureInfo.InvariantCulture);
				stringBuilder.Append(lower);
				state = CaseState.Upper;
			}
			else if (value[i] == separator)
			{
				stringBuilder.Append(separator);
				state = CaseState.Start;
			}
			else
			{
				// A non-capital after a space starts a new word, so the separator is written
				// first.
				if (state == CaseState.NewWord)
				{
					stringBuilder.Append(separator);
				}
				stringBuilder.Append(value[i]);
				state = CaseState.Lower;
			}
		}
		return stringBuilder.ToString();
	}

	public static bool IsHighSurrogate(char value)
	{
		return char.IsHighSurrogate(value);
	}

	public static bool IsLowSurrogate(char value)
	{
		return char.IsLowSurrogate(value);
	}

	/// <summary>
	/// value must not be null; an empty string gives false.
	/// </summary>
	[MarkerAttribute4]
	public static bool StartsWithChar(string value, char c)
	{
		if (value.Length > 0)
		{
			return value[0] == c;
		}
		return false;
	}

	[MarkerAttribute4]
	public static bool EndsWithChar(string value, char c)
	{
		if (value.Length > 0)
		{
			return value[value.Length - 1] == c;
		}
		return false;
	}

	/// <summary>
	/// The span's last index, end, must lie inside value, or ArgumentOutOfRangeException is thrown.
	/// Whitespace is trimmed only at the two ends of the span: "  ab  " with start 0 and length 6
	/// has end 5, start moves to 2 and end to 3, giving "ab". A span of only whitespace, or a
	/// length of 0, returns the empty string.
	/// </summary>
	[MarkerAttribute4]
	public static string TrimWhitespace(string value, int start, int length)
	{
		if (value == null)
		{
			throw new ArgumentNullException();
		}
		if (start < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1523324444));
		}
		if (length < 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1523324417));
		}
		int end = start + length - 1;
		if (end >= value.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1523324426));
		}
		while (start < end && char.IsWhiteSpace(value[start]))
		{
			start++;
		}
		while (end >= start && char.IsWhiteSpace(value[end]))
		{
			end--;
		}
		return value.Substring(start, end - start + 1);
	}
}
internal sealed class DefaultBuilder
{
}
internal sealed class DefaultReader
{
}
/// <summary>
/// Each item's key is the item count at the moment it is added, so when only adds occur the keys
/// run 0, 1, 2 in insertion order.
/// </summary>
[Configuration(FormatKind.Binary)]
internal class GraphicsItemCollection
{
	/// <summary>
	/// Turns an empty or null half into null, so callers must test GetInside and GetOutside for
	/// null rather than for a zero count.
	/// </summary>
	[Configuration(FormatKind.Binary)]
	internal sealed class SplitResult
	{
		[Serialized]
		private GraphicsItemCollection inside;

		[Serialized]
		private GraphicsItemCollection outside;

		[DefaultConstructor]
		private SplitResult()
		{
		}

		public SplitResult(GraphicsItemCollection inside, GraphicsItemCollection outside)
		{
			if (inside != null && inside.GetCount() > 0)
			{
				this.inside = inside;
			}
			else
			{
				this.inside = null;
			}
			if (outside != null && outside.GetCount() > 0)
			{
				this.outside = outside;
			}
			else
			{
				this.outside = null;
			}
		}

		public GraphicsItemCollection GetInside()
		{
			return inside;
		}

		public GraphicsItemCollection GetOutside()
		{
			return outside;
		}
	}

	[Serialized]
	internal Dictionary<int, object> items = new Dictionary<int, object>();

	[DefaultConstructor]
	public GraphicsItemCollection()
	{
	}

	public GraphicsItemCollection(GraphicsPath path)
	{
		items.Add(items.Count, path);
	}

	public virtual System.Drawing.RectangleF GetBounds()
	{
		IEnumerator enumerator = GetItems();
		if (!enumerator.MoveNext())
		{
			return default(System.Drawing.RectangleF);
		}
		System.Drawing.RectangleF result = default(System.Drawing.RectangleF);
		do
		{
			_ = (BezierGeometry)((KeyValuePair<int, object>)enumerator.Current).Value;
		}
		while (enumerator.MoveNext());
		return result;
	}

	public virtual void AddItem(Device item)
	{
		items.Add(items.Count, item);
	}

	/// <summary>
	/// When xir splits an item, its Secondary pieces go to the inside collection and its Primary
	/// pieces to the outside collection.
	/// </summary>
	public virtual SplitResult Split(float y)
	{
		IEnumerator enumerator = items.GetEnumerator();
		GraphicsItemCollection inside = new GraphicsItemCollection();
		GraphicsItemCollection outside = new GraphicsItemCollection();
		while (enumerator.MoveNext())
		{
			Device device = (Device)((KeyValuePair<int, object>)enumerator.Current).Value;
			DevicePair parts = device.xir(y);
			if (parts == null)
			{
				System.Drawing.RectangleF bounds = default(System.Drawing.RectangleF);
				if (bounds.Y > y)
				{
					outside.AddItem(device);
				}
				else if (bounds.Y == y)
				{
					if (bounds.Height != 0f)
					{
						outside.AddItem(device);
					}
				}
				else
				{
					inside.AddItem(device);
				}
			}
			else
			{
				Device[] secondary = parts.Secondary;
				for (int i = 0; i < secondary.Length; i++)
				{
					inside.AddItem(secondary[i]);
				}
				Device[] primary = parts.Primary;
				for (int j = 0; j < primary.Length; j++)
				{
					outside.AddItem(primary[j]);
				}
			}
		}
		return new SplitResult(inside, outside);
	}

	public virtual IEnumerator GetItems()
	{
		return items.GetEnumerator();
	}

	public virtual int GetCount()
	{
		return items.Count;
	}
}
/// <summary>
/// value must be a ValueList with at least two entries. For any other type, list is null and
/// reading list[0] throws NullReferenceException.
/// </summary>
internal sealed class ShorthandPair : StyleValueBase
{
	private readonly CssMeasure first;

	private readonly CssMeasure second;

	private ShorthandPair(ValueCodeBase value)
		: base(value)
	{
		ValueList list = (object)value as ValueList;
		first = CssLength.Create(list[0]);
		second = CssLength.Create(list[1]);
	}

	internal static ShorthandPair Create(ValueCodeBase value)
	{
		return new ShorthandPair(value);
	}

	public CssMeasure GetFirst()
	{
		return first;
	}

	public CssMeasure GetSecond()
	{
		return second;
	}
}
internal sealed partial class FontSizeValue : StyleValueBase
{
	private Aspose.Css.Model.Type.AbsoluteFontSize absoluteSize;

	private Aspose.Css.Model.Type.RelativeFontSize relativeSize;

	private CssMeasure size;

	/// <summary>
	/// Each Is method compares this field with a single FontSizeKind value.
	/// </summary>
	private FontSizeKind kind;

	internal static FontSizeValue Create(ValueCodeBase value)
	{
		return new FontSizeValue(value);
	}

	public CssMeasure GetValue51()
	{
		return size;
	}

	public Aspose.Css.Model.Type.RelativeFontSize GetRelativeSize()
	{
		return relativeSize;
	}

	public Aspose.Css.Model.Type.AbsoluteFontSize GetAbsoluteSize()
	{
		return absoluteSize;
	}

	public bool IsAbsolute()
	{
		return kind == FontSizeKind.Absolute;
	}

	public bool IsRelative()
	{
		return kind == FontSizeKind.Relative;
	}

	public bool IsKeywordSize()
	{
		return kind == FontSizeKind.Keyword;
	}
}
/// <summary>
/// Major, Minor and Kind have private setters, so outside code can change only Label after
/// construction.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class IndexedEntry : IComparable
{
	private ushort major;

	private ushort minor;

	private TagDescriptor kind;

	private string label;

	public IndexedEntry(ushort major, ushort minor, TagDescriptor kind, string label)
	{
		Major = major;
		Minor = minor;
		Kind = kind;
		Label = label;
	}

	[DefaultConstructor]
	private IndexedEntry()
	{
	}

	/// <summary>
	/// Puts Major in the high 16 bits and Minor in the low 16 bits, so Major 1 with Minor 2 gives
	/// 65538.
	/// </summary>
	public int ToKey()
	{
		return Major << 16 | Minor;
	}

	[Serialized]
	public ushort Major
	{
		get
		{
			return major;
		}
		private set
		{
			major = value;
		}
	}

	[Serialized]
	public ushort Minor
	{
		get
		{
			return minor;
		}
		private set
		{
			minor = value;
		}
	}

	[Serialized]
	public TagDescriptor Kind
	{
		get
		{
			return kind;
		}
		private set
		{
			kind = value;
		}
	}

	[Serialized]
	public string Label
	{
		get
		{
			return label;
		}
		set
		{
			label = value;
		}
	}

	/// <summary>
	/// Null throws ArgumentNullException, and an object that is not an IndexedEntry throws
	/// ArgumentException naming its type. Otherwise Major decides first and then Minor; Kind and
	/// Label are ignored, so entries differing only in those compare as equal.
	/// </summary>
	public int CompareTo(object obj)
	{
		if (obj == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1523009191));
		}
		IndexedEntry other = obj as IndexedEntry;
		if (other == null)
		{
			throw new ArgumentException(string.Format(StringTable.GetString(1523009192), obj.GetType().FullName), StringTable.GetString(1523009157));
		}
		if (Major != other.Major)
		{
			return Major.CompareTo(other.Major);
		}
		return Minor.CompareTo(other.Minor);
	}
}
internal sealed class RawPixelWriter
{
	protected readonly int[] Pixels;

	protected readonly SelneNo.Rectangle Bounds;

	protected readonly SelneNo.RawDataSettings Settings;

	/// <summary>
	/// A null array and an empty array both throw ArgumentNullException.
	/// </summary>
	public RawPixelWriter(int[] pixels, SelneNo.Rectangle bounds, SelneNo.RawDataSettings settings)
	{
		if (pixels == null || pixels.Length == 0)
		{
			throw new ArgumentNullException(StringTable.GetString(1522778307));
		}
		Pixels = pixels;
		Bounds = bounds;
		Settings = settings;
	}

	/// <summary>
	/// Works on the part of region that lies inside dataRect, one row at a time. Each row is read
	/// from data, converted to 32-bit pixels and merged with Pixels by ImposeColorChannel. It is
	/// then converted back to the source format with the same palette and written to the same
	/// place. data therefore changes in place and must hold dataRect as rows of stride bytes.
	/// </summary>
	public void WriteRegion(SelneNo.Rectangle region, byte[] data, SelneNo.Rectangle dataRect)
	{
		SelneNo.Rectangle area = SelneNo.Rectangle.Intersect(dataRect, region);
		if (area.dpem())
		{
			return;
		}
		SelneNo.RawDataSettings settings = Settings;
		SelneNo.PixelDataFormat pixelDataFormat = settings.PixelDataFormat;
		// stride is the byte length of one row of data across the full dataRect width; 100 pixels
		// at 24 bits give 300.
		long stride = LineSizeCalculator.BitsToBytes(dataRect.Width * pixelDataFormat.BitsPerPixel);
		SelneNo.IColorPalette colorPalette = settings.ColorPalette;
		int bitsPerPixel = pixelDataFormat.BitsPerPixel;
		SelneNo.Rectangle rowRect = area;
		rowRect.Height = 1;
		LineSizeCalculator sourceStream = null;
		// Sub-byte formats pack several pixels into each byte. The row is widened left to a
		// multiple of 8 pixels, never past dataRect.Left, and still ends at area's right edge; X
		// 13 with width 10 becomes X 8 with width 15. If the start or the width is still not a
		// multiple of 8, rows move through a bit stream, because a byte copy cannot start or end
		// mid-byte.
		if (bitsPerPixel < 8)
		{
			int leftRemainder = rowRect.X % 8;
			rowRect.Left = Math.Max(dataRect.Left, rowRect.Left - leftRemainder);
			int widthRemainder = area.Right - rowRect.Right;
			rowRect.Width = Math.Max(rowRect.Width, rowRect.Width + widthRemainder);
			if (rowRect.Left % 8 > 0 || rowRect.Width % 8 > 0)
			{
				sourceStream = new LineSizeCalculator(data);
			}
		}
		else
		{
			// Whole-byte formats express their pixel size as full bytes in bits, so the bit
			// offsets below fall on byte boundaries; 24 stays 24.
			bitsPerPixel = LineSizeCalculator.BitsToBytes(bitsPerPixel) * 8;
		}
		SelneNo.PixelDataFormat argbFormat = SelneNo.PixelDataFormat.Rgb32Bpp;
		int argbLength = rowRect.Width * 4;
		// Both converters are built once for the row's shape and reused for every row: the first
		// decodes into Rgb32Bpp using argbLength bytes, and the second encodes back into the
		// source format and palette.
		PixelConverter2 toArgbConverter = PixelConverterRegistry.CreateConverter(rowRect.Width, rowRect.Height, LineSizeCalculator.BitsToBytes(rowRect.Width * pixelDataFormat.BitsPerPixel), colorPalette, pixelDataFormat, rowRect, null, argbFormat, argbLength, SelneNo.DitheringMethods.PaletteIgnore, null, null, 0, null, ColorTransformContext.None);
		PixelConverter2 reverseConverter = PixelConverterRegistry.CreateConverter(rowRect.Width, rowRect.Height, argbLength, null, argbFormat, rowRect, colorPalette, pixelDataFormat, (int)stride, SelneNo.DitheringMethods.PaletteIgnore, null, null, 0, null, ColorTransformContext.None);
		int rowBits = rowRect.Width * bitsPerPixel;
		byte[] rawRow = new byte[LineSizeCalculator.BitsToBytes(rowBits)];
		LineSizeCalculator rowStream = ((sourceStream == null) ? null : new LineSizeCalculator(rawRow));
		byte[] argbBytes = new byte[argbLength];
		int[] argbPixels = new int[rowRect.Width];
		SelneNo.Rectangle destinationRect = rowRect;
		// bitOffset locates the start of the row in data. With dataRect at 0,0, stride 300 and 24
		// bits per pixel, row y 2 at x 5 gives 2*300*8 + 5*24 = 4920 bits, which is byte 615.
		for (int row = 0; row < area.Height; row++)
		{
			long bitOffset = (destinationRect.Y - dataRect.Y) * stride * 8L;
			bitOffset += (destinationRect.X - dataRect.X) * bitsPerPixel;
			long byteOffset = bitOffset / 8L;
			int written;
			if (sourceStream != null)
			{
				sourceStream.Position = bitOffset;
				sourceStream.BY10s4RgKHGjb(rawRow, 0L, rowBits);
				written = toArgbConverter.Convert(rowRect, rawRow, 0, argbBytes, 0);
			}
			else
			{
				written = toArgbConverter.Convert(rowRect, data, (int)byteOffset, argbBytes, 0);
			}
			// Any count other than the full row length throws ArgumentOutOfRangeException before
			// anything is merged or written.
			if (written != argbBytes.Length)
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString(1522778292));
			}
			int pixelIndex = 0;
			int byteIndex = 0;
			while (pixelIndex < argbPixels.Length)
			{
				byte b0 = argbBytes[byteIndex++];
				byte b1 = argbBytes[byteIndex++];
				byte b2 = argbBytes[byteIndex++];
				byte b3 = argbBytes[byteIndex++];
				// The converter output is read as four bytes per pixel with the first byte as the
				// lowest; the reverse packing below writes them back in the same byte order before
				// converting back.
				argbPixels[pixelIndex] = b3 << 24 | b2 << 16 | b1 << 8 | b0;
				pixelIndex++;
			}
			ImposeColorChannel(argbPixels, destinationRect, Pixels, region, colorPalette);
			pixelIndex = 0;
			byteIndex = 0;
			while (pixelIndex < argbPixels.Length)
			{
				int pixel = argbPixels[pixelIndex];
				argbBytes[byteIndex++] = (byte)pixel;
				argbBytes[byteIndex++] = (byte)(pixel >> 8);
				argbBytes[byteIndex++] = (byte)(pixel >> 16);
				argbBytes[byteIndex++] = (byte)(pixel >> 24);
				pixelIndex++;
			}
			written = reverseConverter.Convert(rowRect, argbBytes, 0, rawRow, 0);
			if (written != rawRow.Length)
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString(1522778292));
			}
			// A row read through the bit stream is written back the same way at bitOffset;
			// otherwise the converted bytes are copied straight to byteOffset.
			if (rowStream != null)
			{
				rowStream.Position = 0L;
				rowStream.BY10s4RgKHGjb(data, bitOffset, rowBits);
			}
			else
			{
				Array.Copy(rawRow, 0L, data, byteOffset, (long)written);
			}
			// Only Y advances; X and the width stay the same for every row of area.
			destinationRect.Y++;
		}
	}

	/// <summary>
	/// Returns without action when the row and bufferRectangle do not overlap. Otherwise it calls
	/// PixelArrayCopier.CopyPixels once for each overlapping row, covering width pixels and passing
	/// the palette through.
	/// </summary>
	private static void ImposeColorChannel(int[] buffer, SelneNo.Rectangle outRectangle, int[] channels, SelneNo.Rectangle bufferRectangle, SelneNo.IColorPalette palette)
	{
		SelneNo.Rectangle rectangle = SelneNo.Rectangle.Intersect(bufferRectangle, outRectangle);
		if (rectangle.Width == 0 || rectangle.Height == 0)
		{
			return;
		}
		// location becomes the start of the overlap, measured from the row rectangle's corner.
		SelneNo.Point location = rectangle.Location;
		location.Offset(-outRectangle.X, -outRectangle.Y);
		int outX = location.X;
		int outY = location.Y;
		int outWidth = outRectangle.Width;
		int sourceX = rectangle.X - bufferRectangle.X;
		int sourceY = rectangle.Y - bufferRectangle.Y;
		int width = rectangle.Width;
		for (int i = 0; i < rectangle.Height; i++)
		{
			// Offsets into the row buffer use the row width, and offsets into the pixel array use
			// the width of the rectangle it covers.
			int srcOffset = outY++ * outWidth + outX;
			int dstOffset = sourceY++ * bufferRectangle.Width + sourceX;
			PixelArrayCopier.CopyPixels(buffer, srcOffset, channels, dstOffset, width, palette);
		}
	}
}
/// <summary>
/// Always throws: the label of message is formatted with args and raised as a ParseException, so a
/// call never returns.
/// </summary>
internal static class ExceptionHelper
{
	public static void ThrowFormatted(CodeLabelPair message, object[] args)
	{
		throw new ParseException(string.Format(message.GetLabel(), args));
	}
}
/// <summary>
/// Supplies classic TIFF layout sizes, which subclasses can override. The first IFD offset sits at
/// byte 4 of the header, the IFD entry count takes 2 bytes, and each tag entry takes 12 bytes (2
/// tag, 2 type, 4 count, 4 value). An inline value field takes 4 bytes, and the default byte order
/// is little-endian.
/// </summary>
public abstract class TiffLayoutBase
{
	protected TiffLayoutBase()
	{
	}

	protected internal virtual byte InitialOffset
	{
		get
		{
			return 4;
		}
	}

	protected internal virtual byte SizeOfIfdTagLength
	{
		get
		{
			return 2;
		}
	}

	protected internal virtual byte SizeOfTagValue
	{
		get
		{
			return 4;
		}
	}

	protected internal virtual byte TagSize
	{
		get
		{
			return 12;
		}
	}

	protected internal virtual SelneNo.FileFormats.Tiff.Enums.TiffByteOrder ByteOrder
	{
		get
		{
			return SelneNo.FileFormats.Tiff.Enums.TiffByteOrder.LittleEndian;
		}
	}
}
internal sealed class DefaultTiffHandler : FileEntry
{
}
/// <summary>
/// Works as a direct-mapped cache. Hash picks one slot per key, and callers pass that slot to both
/// TryGet and Store. TryGet succeeds only when the slot holds the same key, and Store overwrites
/// whatever the slot held, so colliding keys evict each other.
/// </summary>
internal sealed class PixelCache
{
	private readonly ImageHeader6[] entries;

	private readonly int mask;

	private readonly int bytesPerPixel;

	/// <summary>
	/// Halves the size after each OutOfMemoryException; halving a power of two gives another power
	/// of two, so mask stays valid. If the size reaches 2 or less without success,
	/// OutOfMemoryException is thrown.
	/// </summary>
	private static ImageHeader6[] AllocateEntries(int size)
	{
		while (size > 2)
		{
			try
			{
				return new ImageHeader6[size];
			}
			catch (OutOfMemoryException)
			{
				size /= 2;
				continue;
			}
		}
		throw new OutOfMemoryException(StringTable.GetString(1522897438));
	}

	/// <summary>
	/// Mixes the key's bits with xor-shifts and two odd multipliers, so keys that differ in only a
	/// few bits spread across slots, then masks the result to the table size.
	/// </summary>
	public int Hash(int key)
	{
		int mixed = (key ^ (key >>> 16)) * -2048144789;
		int mixed2 = (mixed ^ (mixed >>> 13)) * -1028477387;
		return (mixed2 ^ (mixed2 >>> 16)) & mask;
	}

	/// <summary>
	/// Copies three bytes from the stored pointer into val, plus a fourth when bytesPerPixel is
	/// above 3 and a fifth when it is above 4. A debo value of 1 marks an occupied slot.
	/// </summary>
	internal unsafe bool TryGet(int key, int slot, byte* val)
	{
		ref ImageHeader6 entry = ref entries[slot];
		if (entry.debo == 1 && entry.debm == key)
		{
			*val = *entry.debn;
			val[1] = entry.debn[1];
			val[2] = entry.debn[2];
			if (bytesPerPixel > 3)
			{
				val[3] = entry.debn[3];
			}
			if (bytesPerPixel > 4)
			{
				val[4] = entry.debn[4];
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Keeps only the pointer, not the bytes it points to, so that memory must stay valid and
	/// unchanged for as long as TryGet may read it.
	/// </summary>
	internal unsafe void Store(int key, int slot, byte* val)
	{
		ref ImageHeader6 entry = ref entries[slot];
		entry.debm = key;
		entry.debn = val;
		entry.debo = 1;
	}

	/// <summary>
	/// Copies the highest set bit into every lower bit and then adds one; the first decrement keeps
	/// exact powers of two unchanged. 100 becomes 99, then 127, then 128, while 64 stays 64.
	/// </summary>
	private static int RoundUpToPowerOfTwo(int value)
	{
		value--;
		value |= value >> 1;
		value |= value >> 2;
		value |= value >> 4;
		value |= value >> 8;
		value |= value >> 16;
		return value + 1;
	}

	/// <summary>
	/// The table gets twice count slots, rounded up to a power of two (count 50 gives 128), so
	/// masking with length minus one turns any hash into a valid index.
	/// </summary>
	internal PixelCache(int count, int bytesPerPixel)
	{
		int capacity = RoundUpToPowerOfTwo(count * 2);
		entries = AllocateEntries(capacity);
		mask = entries.Length - 1;
		this.bytesPerPixel = bytesPerPixel;
	}
}
