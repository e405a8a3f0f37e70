/// <summary>
/// Groups small helpers used by image and stylesheet code. BitmapFrameSource copies rectangles of a
/// System.Drawing bitmap into a TIFF frame as 32-bit ARGB pixels and reports the buffer sizes
/// involved. PointFileReader parses a line-based text file of keywords and three-component points
/// into a ColorLookupTable. ColorRangeSpec and FontFaceRule2 hold parsed style values, and
/// FontFaceRule2 can rebuild its rule text. YCbCrConverter splits pixels into three byte planes,
/// and ByteArrayUtils trims and pads byte arrays.
/// </summary>
internal sealed class BitmapFrameSource : IPixelRowSink, IRegionInvalidator, IPixelSource
{
	private readonly System.Drawing.Bitmap bitmap;

	private readonly SelneNo.FileFormats.Tiff.TiffFrame frame;

	/// <summary>
	/// Buffers come from the frame's own pool. Replacing the pool is not supported and throws.
	/// </summary>
	public BufferPool2 MemoryMgr
	{
		get
		{
			return frame.GetBufferPool();
		}
		set
		{
			throw new System.NotSupportedException();
		}
	}

	public BitmapFrameSource(System.Drawing.Bitmap bitmap, SelneNo.FileFormats.Tiff.TiffFrame frame)
	{
		this.bitmap = bitmap;
		this.frame = frame;
	}

	/// <summary>
	/// Copies one rectangle: the bitmap's pixels go into an int buffer of width*height entries,
	/// which is then handed to the frame as ARGB32 data.
	/// </summary>
	public void Process(SelneNo.Rectangle rectangle)
	{
		int[] pixels = new int[rectangle.Width * rectangle.Height];
		BitmapHelper.ReadPixels(bitmap, pixels, rectangle);
		frame.SaveArgb32Pixels(rectangle, pixels);
	}

	/// <summary>
	/// Sizes are counted in int elements, matching the buffer Process allocates: width*height for a
	/// rectangle (10x4 gives 40), width for one row and one for a single pixel.
	/// </summary>
	public ulong GetRectangleMemorySize(SelneNo.Rectangle rectangle)
	{
		return SizeCalculator.SizeOf<int>(rectangle.Width * rectangle.Height);
	}

	public ulong GetRowMemorySize(SelneNo.Rectangle rectangle)
	{
		return SizeCalculator.SizeOf<int>(rectangle.Width);
	}

	public ulong GetPixelMemorySize()
	{
		return SizeCalculator.SizeOf<int>(1);
	}
}
internal static class PointFileReader
{
	private static readonly char[] Separators = new char[2] { ' ', '\t' };

	/// <summary>
	/// Reads the stream line by line. Disposing the StreamReader at the end also closes the
	/// caller's stream. Each line has its comment stripped and is trimmed. Lines starting with a
	/// digit, sign or dot are points, and keyword lines set the title, size or domain. Any other
	/// line is also parsed as a point, so unknown text ends in a FormatException.
	/// </summary>
	public static ColorLookupTable ReadPointFile(System.IO.Stream stream)
	{
		if (stream == null)
		{
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312909734));
		}
		// Every physical line is counted, including blank and comment lines, so error messages
		// refer to the real line.
		int lineNumber = 0;
		int size = 0;
		int expectedCount = 0;
		string title = null;
		// The domain defaults to 0..1 on each axis when no domain keywords appear.
		Vector32 domainMin = new Vector32(0f, 0f, 0f);
		Vector32 domainMax = new Vector32(1f, 1f, 1f);
		System.Collections.Generic.List<Vector32> points = new System.Collections.Generic.List<Vector32>();
		System.IO.StreamReader streamReader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8, detectEncodingFromByteOrderMarks: true, 16384);
		try
		{
			while (true)
			{
				lineNumber++;
				string text = streamReader.ReadLine();
				if (text == null)
				{
					break;
				}
				text = StripComment(text);
				text = text.Trim();
				if (text.Length == 0)
				{
					continue;
				}
				char first = text[0];
				if ((first >= '0' && first <= '9') || first == '-' || first == '+' || first == '.')
				{
					points.Add(ReadPoint(text, lineNumber));
				}
				else if (StartsWithKeyword(text, StringDecoder.DecodeString(312909757)))
				{
					title = ReadTitle(text, lineNumber);
				}
				else
				{
					if (StartsWithKeyword(text, StringDecoder.DecodeString(312909745)))
					{
						// This keyword is recognised only so that it can be rejected as
						// unsupported.
						throw new System.NotSupportedException(StringDecoder.DecodeString(312909663) + lineNumber + StringDecoder.DecodeString(312690100));
					}
					if (StartsWithKeyword(text, StringDecoder.DecodeString(312909689)))
					{
						// The size keyword may appear only once.
						if (size != 0)
						{
							throw new System.FormatException(StringDecoder.DecodeString(312909575) + lineNumber + StringDecoder.DecodeString(312690100));
						}
						size = ReadLutSize(text, lineNumber);
						try
						{
							// The table is a cube, so size 17 expects 17*17*17 = 4913 points.
							// Checked arithmetic turns any size above 1290 into a FormatException
							// instead of a wrapped count.
							expectedCount = checked(size * size * size);
						}
						catch (System.OverflowException)
						{
							throw new System.FormatException(StringDecoder.DecodeString(312909617));
						}
						// Pre-sizing the list avoids repeated growth, and points read before the
						// size line are kept.
						if (points.Capacity < expectedCount)
						{
							points.Capacity = expectedCount;
						}
					}
					else if (StartsWithKeyword(text, StringDecoder.DecodeString(312909521)))
					{
						domainMin = ReadDomain(text, StringDecoder.DecodeString(312909521), lineNumber);
					}
					else if (StartsWithKeyword(text, StringDecoder.DecodeString(312909566)))
					{
						domainMax = ReadDomain(text, StringDecoder.DecodeString(312909566), lineNumber);
					}
					else
					{
						Vector32 item = ReadPoint(text, lineNumber);
						points.Add(item);
					}
				}
			}
		}
		finally
		{
			streamReader.Dispose();
		}
		// The checks run only after the whole file has been read, so the size line may come after
		// the points.
		if (size == 0)
		{
			throw new System.FormatException(StringDecoder.DecodeString(312909455));
		}
		ValidateDomain(domainMin, domainMax);
		// The point count must equal the size cubed exactly, neither more nor less.
		if (points.Count != expectedCount)
		{
			throw new System.FormatException(StringDecoder.DecodeString(312909484) + expectedCount + StringDecoder.DecodeString(312909380) + size + StringDecoder.DecodeString(312909415) + points.Count + StringDecoder.DecodeString(312690100));
		}
		return new ColorLookupTable(size, points.ToArray(), domainMin, domainMax, title);
	}

	/// <summary>
	/// The size line must be the keyword plus exactly one integer, parsed with the invariant
	/// culture and at least 2.
	/// </summary>
	private static int ReadLutSize(string line, int lineNumber)
	{
		string[] tokens = SplitTokens(line);
		if (tokens.Length != 2)
		{
			throw new System.FormatException(StringDecoder.DecodeString(312909431) + lineNumber + StringDecoder.DecodeString(312909330) + line + StringDecoder.DecodeString(312976045));
		}
		if (!int.TryParse(tokens[1], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var result))
		{
			throw new System.FormatException(StringDecoder.DecodeString(312909352) + lineNumber + StringDecoder.DecodeString(312909330) + tokens[1] + StringDecoder.DecodeString(312976045));
		}
		if (result <= 1)
		{
			throw new System.FormatException(StringDecoder.DecodeString(312910273) + lineNumber + StringDecoder.DecodeString(312690100));
		}
		return result;
	}

	/// <summary>
	/// Drops the first five characters and trims the rest. A value wrapped in double quotes loses
	/// them, so "a b" gives a b. A lone or unclosed quote throws, and an unquoted value is returned
	/// as it is.
	/// </summary>
	private static string ReadTitle(string line, int lineNumber)
	{
		string text = line.Substring(5).Trim();
		if (text.Length == 0)
		{
			throw new System.FormatException(StringDecoder.DecodeString(312910222) + lineNumber + StringDecoder.DecodeString(312690100));
		}
		if (text[0] == '"')
		{
			if (text.Length < 2 || text[text.Length - 1] != '"')
			{
				throw new System.FormatException(StringDecoder.DecodeString(312910222) + lineNumber + StringDecoder.DecodeString(312909330) + line + StringDecoder.DecodeString(312976045));
			}
			return text.Substring(1, text.Length - 2);
		}
		return text;
	}

	/// <summary>
	/// A domain line is the keyword followed by exactly three floats, giving x, y and z in that
	/// order.
	/// </summary>
	private static Vector32 ReadDomain(string line, string keyword, int lineNumber)
	{
		string[] tokens = SplitTokens(line);
		if (tokens.Length != 4)
		{
			throw new System.FormatException(StringDecoder.DecodeString(312978492) + keyword + StringDecoder.DecodeString(312910227) + lineNumber + StringDecoder.DecodeString(312909330) + line + StringDecoder.DecodeString(312976045));
		}
		return new Vector32(ParseFloat(tokens[1], lineNumber), ParseFloat(tokens[2], lineNumber), ParseFloat(tokens[3], lineNumber));
	}

	private static Vector32 ReadPoint(string line, int lineNumber)
	{
		string[] tokens = SplitTokens(line);
		// A point is exactly three whitespace-separated floats, so 0.5 1e-2 1 gives (0.5, 0.01,
		// 1).
		if (tokens.Length != 3)
		{
			throw new System.FormatException(StringDecoder.DecodeString(312910243) + lineNumber + StringDecoder.DecodeString(312909330) + line + StringDecoder.DecodeString(312976045));
		}
		return new Vector32(ParseFloat(tokens[0], lineNumber), ParseFloat(tokens[1], lineNumber), ParseFloat(tokens[2], lineNumber));
	}

	private static float ParseFloat(string value, int lineNumber)
	{
		// Parsing uses the invariant culture, so the decimal separator is a dot whatever the
		// machine's locale.
		if (!float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var result))
		{
			throw new System.FormatException(StringDecoder.DecodeString(312910144) + lineNumber.ToString() + StringDecoder.DecodeString(312909330) + value + StringDecoder.DecodeString(312976045));
		}
		return result;
	}

	private static void ValidateDomain(Vector32 domainMin, Vector32 domainMax)
	{
		// Each axis needs min strictly below max, so equal bounds such as 0..0 are rejected.
		if (domainMin.GetX() >= domainMax.GetX() || domainMin.GetY() >= domainMax.GetY() || domainMin.GetZ() >= domainMax.GetZ())
		{
			throw new System.FormatException(StringDecoder.DecodeString(312910196));
		}
	}

	/// <summary>
	/// Everything from the first '#' onward is dropped, and this also applies to a '#' inside a
	/// title.
	/// </summary>
	private static string StripComment(string line)
	{
		int index = line.IndexOf('#');
		if (index >= 0)
		{
			return line.Substring(0, index);
		}
		return line;
	}

	/// <summary>
	/// The prefix test ignores case and also requires the keyword to end the line or be followed by
	/// a space or tab. A longer word that merely begins with the keyword therefore does not match.
	/// </summary>
	private static bool StartsWithKeyword(string line, string keyword)
	{
		if (!line.StartsWith(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return false;
		}
		if (line.Length == keyword.Length)
		{
			return true;
		}
		char next = line[keyword.Length];
		return next == ' ' || next == '\t';
	}

	/// <summary>
	/// Empty tokens are removed, so any run of spaces and tabs counts as one separator.
	/// </summary>
	private static string[] SplitTokens(string line)
	{
		return line.Split(Separators, System.StringSplitOptions.RemoveEmptyEntries);
	}
}
internal sealed partial class ColorRangeSpec : ValueNodeBase
{
	private readonly SizedStyleKey start;

	private readonly DataFormat? tolerance;

	private readonly KeywordValue? mode;

	private readonly SizedStyleKey end;

	internal static ColorRangeSpec Create(ValueBase value)
	{
		return new ColorRangeSpec(value);
	}

	public SizedStyleKey GetEnd()
	{
		return end;
	}

	public SizedStyleKey GetStart()
	{
		return start;
	}

	/// <summary>
	/// Tolerance and mode are nullable and may be absent, unlike start and end.
	/// </summary>
	public DataFormat? GetTolerance()
	{
		return tolerance;
	}

	public KeywordValue? GetMode()
	{
		return mode;
	}
}
internal sealed class FontFaceRule2 : CssRuleBase, IFontFaceRule, ICssRule
{
	private string fontFamily;

	private string fontStyle;

	private string fontWeight;

	private string fontStretch;

	private string unicodeRange;

	private System.Collections.Generic.List<string> sources = new System.Collections.Generic.List<string>();

	public override string CssText
	{
		// The family part is always written. The style, sources, weight, stretch and unicode range
		// parts follow in that order, each only when non-empty, and a closing brace ends the text.
		get
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.AppendFormat(StringDecoder.DecodeString(312673309), StringDecoder.DecodeString(312673322), fontFamily);
			if (!string.IsNullOrEmpty(GetFontStyle()))
			{
				stringBuilder.AppendFormat(StringDecoder.DecodeString(312673335), GetFontStyle());
			}
			if (GetSources().Count > 0)
			{
				stringBuilder.AppendFormat(StringDecoder.DecodeString(312674245), ((IFontFaceRule)this).GetSourcesText());
			}
			if (!string.IsNullOrEmpty(GetFontWeight()))
			{
				stringBuilder.AppendFormat(StringDecoder.DecodeString(312674257), GetFontWeight());
			}
			if (!string.IsNullOrEmpty(GetFontStretch()))
			{
				stringBuilder.AppendFormat(StringDecoder.DecodeString(312674301), GetFontStretch());
			}
			if (!string.IsNullOrEmpty(GetUnicodeRange()))
			{
				stringBuilder.AppendFormat(StringDecoder.DecodeString(312674185), GetUnicodeRange());
			}
			stringBuilder.Append('}');
			return stringBuilder.ToString();
		}
	}

	public FontFaceRule2(StyleSheetContext context, ICssRule parentRule)
		: base(context, parentRule, 11)
	{
	}

	public string GetFontFamily()
	{
		return fontFamily;
	}

	public void SetFontFamily(string value)
	{
		fontFamily = value;
	}

	public string GetFontStyle()
	{
		return fontStyle;
	}

	public void SetFontStyle(string value)
	{
		fontStyle = value;
	}

	public string GetFontWeight()
	{
		return fontWeight;
	}

	public void SetFontWeight(string value)
	{
		fontWeight = value;
	}

	public string GetFontStretch()
	{
		return fontStretch;
	}

	public void SetFontStretch(string value)
	{
		fontStretch = value;
	}

	public string GetUnicodeRange()
	{
		return unicodeRange;
	}

	public void SetUnicodeRange(string value)
	{
		unicodeRange = value;
	}

	/// <summary>
	/// The first source uses one format string and every later source a second one. An empty list
	/// gives an empty string.
	/// </summary>
	string IFontFaceRule.GetSourcesText()
	{
		if (sources.Count == 0)
		{
			return string.Empty;
		}
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		System.Collections.Generic.IEnumerator<string> enumerator = sources.GetEnumerator();
		enumerator.MoveNext();
		stringBuilder.AppendFormat(StringDecoder.DecodeString(312674195), enumerator.Current);
		while (enumerator.MoveNext())
		{
			stringBuilder.AppendFormat(StringDecoder.DecodeString(312674215), enumerator.Current);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Returns the live list, so sources added through it show up in CssText.
	/// </summary>
	public System.Collections.Generic.List<string> GetSources()
	{
		return sources;
	}
}
internal sealed class NullStubs
{
	internal static string GetNullText()
	{
		return null;
	}

	internal static string ResolveNullText(string first, string second)
	{
		return null;
	}

	internal static string NormalizeNullText(string text)
	{
		return null;
	}

	internal static void ApplyNullEffect(ChangeArgs2 args)
	{
	}

	internal static void SetNullFlag(bool flag)
	{
	}
}
internal sealed class YCbCrConverter : IconDataWriter
{
	/// <summary>
	/// Returns three planes of width*height bytes each, in the order Y, U, V.
	/// </summary>
	protected override System.Collections.Generic.List<byte[]> GetChunks(SelneNo.Rectangle region)
	{
		int[] pixels = LoadArgb32Pixels(region);
		int count = region.Width * region.Height;
		byte[] yChannel = new byte[count];
		byte[] uChannel = new byte[count];
		byte[] vChannel = new byte[count];
		for (int i = 0; i < pixels.Length; i++)
		{
			ConvertPixel(pixels[i], out yChannel[i], out uChannel[i], out vChannel[i]);
		}
		return new System.Collections.Generic.List<byte[]> { yChannel, uChannel, vChannel };
	}

	/// <summary>
	/// Uses the full-range BT.601 weights on the low 24 bits, and alpha is ignored. The byte cast
	/// truncates fractions, so pure red (255,0,0) gives Y 76, U 84 and V 255, from 255.5 truncated.
	/// </summary>
	private static void ConvertPixel(int rgbValue, out byte yVal, out byte uVal, out byte vVal)
	{
		byte red = (byte)(rgbValue >> 16);
		byte green = (byte)(rgbValue >> 8);
		byte blue = (byte)rgbValue;
		yVal = (byte)(0.299 * red + 0.587 * green + 0.114 * blue);
		uVal = (byte)(-0.1687 * red - 0.3313 * green + 0.5 * blue + 128.0);
		vVal = (byte)(0.5 * red - 0.4187 * green - 0.0813 * blue + 128.0);
	}
}
internal sealed class ByteArrayUtils
{
	/// <summary>
	/// Skips leading zero bytes and copies the rest. A non-zero first byte returns the same array,
	/// and an all-zero array keeps its last byte: {0,0,5} gives {5} and {0,0} gives {0}.
	/// </summary>
	public static byte[] TrimLeadingZeros(byte[] data)
	{
		int index = 0;
		while (data[index++] == 0 && index < data.Length)
		{
		}
		index--;
		if (index > 0)
		{
			byte[] array = new byte[data.Length - index];
			System.Buffer.BlockCopy(data, index, array, 0, array.Length);
			return array;
		}
		return data;
	}

	/// <summary>
	/// Right-aligns the data in a zeroed array of fixedSize, so {1,2} at size 4 gives {0,0,1,2}.
	/// Data longer than fixedSize makes BlockCopy throw.
	/// </summary>
	public static byte[] PadLeft(byte[] data, int fixedSize)
	{
		byte[] array = new byte[fixedSize];
		System.Buffer.BlockCopy(data, 0, array, array.Length - data.Length, data.Length);
		return array;
	}

	public static byte[] ApplyFilter(IDataFilter filter, byte[] data)
	{
		return filter.Apply(data);
	}
}
