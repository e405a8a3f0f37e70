/*
 * Holds one font's naming, style and metric values and turns them into text measurements.
 * Whole-string widths come either from raw per-glyph values scaled by ConvertUnits, or from
 * BuildGlyphBox, which turns a point size into a 26.6 fixed-point box and adds per-character width
 * adjustments read from a lazily loaded embedded package. Those package reads are cached in two
 * static hashtables guarded by cacheLock, and the package itself is created once under
 * packageLock. ReadGlyph and ReadSimpleGlyph parse TrueType-style glyph records from the active
 * file through the head and metrics table records, appending decoded contours to the instance's
 * contour list.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;

internal sealed class TextMeasurer4
{
	private FontTableHeader source;

	protected string FamilyNameValue;

	protected string PostScriptNameValue;

	protected string FullNameValue;

	protected string StyleNameValue;

	protected CharMap GlyphTableValue;

	protected FontStyle StyleValue;

	protected int PixelHeightValue;

	protected int AscenderValue;

	protected int DescenderValue;

	protected int TrackingValue;

	protected int AlignmentValue;

	protected int OutlineValue;

	protected int SpacingValue;

	protected int HintingValue;

	protected int ScaleValue;

	protected int PaddingValue;

	protected int MarginValue;

	protected int LeftValue;

	protected int RightValue;

	protected int BottomValue;

	protected int TopValue;

	protected float ZoomValue;

	protected int IndexValue;

	protected ushort UnitsPerEmValue;

	protected GlyphTable OutlineTablesValue;

	protected ResourceTable CharMapValue;

	protected bool IsLongFormatValue;

	protected TableRecord HeadTableValue;

	protected TableRecord MetricsTableValue;

	private FileSourceBase activeFile;

	private bool isCached;

	private bool isSynthetic;

	private int version;

	private CmapTable hintEngine;

	private bool isRendering;

	private bool isVertical;

	/// <summary>
	/// Receives one Point[] per contour from ReadSimpleGlyph; this class only appends to it, so
	/// contours from successive reads accumulate.
	/// </summary>
	private readonly System.Collections.ArrayList contours;

	/// <summary>
	/// Shared by both static caches, so a width lookup and a data load never populate concurrently.
	/// </summary>
	private static object cacheLock;

	private static object packageLock;

	/// <summary>
	/// Rebuilt from the stream on every ReadGlyph call; entry i and i+1 bound glyph i's byte range.
	/// </summary>
	private int[] glyphOffsets;

	/// <summary>
	/// Both DPI values are captured once at type initialization; the ratio screenDpi/defaultDpi
	/// rescales every measured width and height.
	/// </summary>
	private static readonly float screenDpi;

	private static readonly float defaultDpi;

	private static Package package;

	/// <summary>
	/// Keyed by family + size + numeric style; a stored -1 records that the package has no width
	/// entry, so later misses skip the package read.
	/// </summary>
	private static System.Collections.Hashtable widthCache;

	/// <summary>
	/// Keyed by resource name; an empty array records a missing entry so it is not looked up again.
	/// </summary>
	private static System.Collections.Hashtable dataCache;

	static TextMeasurer4()
	{
		cacheLock = new object();
		packageLock = new object();
		screenDpi = DpiHelper.GetDpi();
		defaultDpi = DpiHelper.GetDefaultDpi();
		package = null;
		widthCache = new System.Collections.Hashtable();
		dataCache = new System.Collections.Hashtable();
	}

	/// <summary>
	/// Double-checked lazy creation: the unlocked null test avoids locking once loaded, and the
	/// second test inside the lock stops two threads from both calling LoadPackage.
	/// </summary>
	private static Package GetPackage()
	{
		if (package == null)
		{
			object obj = packageLock;
			bool flag = false;
			try
			{
				// The ref flag form lets the finally block release the monitor only if it was
				// actually acquired.
				Monitor.Enter(obj, ref flag);
				if (package == null)
				{
					package = LoadPackage();
				}
			}
			finally
			{
				if (flag)
				{
					Monitor.Exit(obj);
				}
			}
		}
		return package;
	}

	public TextMeasurer4()
	{
		contours = new System.Collections.ArrayList();
	}

	public string FamilyName()
	{
		return FamilyNameValue;
	}

	public void FamilyName(string a)
	{
		FamilyNameValue = a;
	}

	public string PostScriptName()
	{
		return PostScriptNameValue;
	}

	public void PostScriptName(string a)
	{
		PostScriptNameValue = a;
	}

	public string FullName()
	{
		return FullNameValue;
	}

	public void FullName(string a)
	{
		FullNameValue = a;
	}

	public string StyleName()
	{
		return StyleNameValue;
	}

	public void StyleName(string a)
	{
		StyleNameValue = a;
	}

	public FileSourceBase ActiveFile()
	{
		return activeFile;
	}

	public void ActiveFile(FileSourceBase a)
	{
		activeFile = a;
	}

	public CharMap Glyphs()
	{
		return GlyphTableValue;
	}

	public void Glyphs(CharMap a)
	{
		GlyphTableValue = a;
	}

	public FontStyle Style()
	{
		return StyleValue;
	}

	public void Style(FontStyle a)
	{
		StyleValue = a;
	}

	public int PixelHeight()
	{
		return PixelHeightValue;
	}

	public void PixelHeight(int a)
	{
		PixelHeightValue = a;
	}

	public int Ascender()
	{
		return AscenderValue;
	}

	public void Ascender(int a)
	{
		AscenderValue = a;
	}

	public int Descender()
	{
		return DescenderValue;
	}

	public void Descender(int a)
	{
		DescenderValue = a;
	}

	/// <summary>
	/// Used by BuildGlyphBox as the unscaled line extent before it recomputes Column from the
	/// rounded ascender and descender.
	/// </summary>
	public int LineHeight()
	{
		return AscenderValue + DescenderValue;
	}

	public int Tracking()
	{
		return TrackingValue;
	}

	public void Tracking(int a)
	{
		TrackingValue = a;
	}

	/// <summary>
	/// Fallback chain for a size-dependent line value: a nonzero Tracking wins, else a positive
	/// Bottom minus Left, else CurrentPixelHeight, which is the same field as PixelHeight, so that
	/// branch returns roughly a itself; with nothing positive, a comes back unchanged.
	/// </summary>
	public float ApplyTracking(float a)
	{
		if (Tracking() != 0)
		{
			return ConvertUnits(Tracking(), a);
		}
		if (Bottom() - Left() > 0)
		{
			return ConvertUnits(Bottom() - Left(), a);
		}
		if (CurrentPixelHeight() > 0)
		{
			return ConvertUnits(CurrentPixelHeight(), a);
		}
		return a;
	}

	public int Alignment()
	{
		return AlignmentValue;
	}

	public void Alignment(int a)
	{
		AlignmentValue = a;
	}

	public float GetBaselineOffset(float a)
	{
		return ConvertUnits(Descender(), a);
	}

	public int Spacing()
	{
		return SpacingValue;
	}

	public void Spacing(int a)
	{
		SpacingValue = a;
	}

	public int Hinting()
	{
		return HintingValue;
	}

	public void Hinting(int a)
	{
		HintingValue = a;
	}

	public int Scale()
	{
		return ScaleValue;
	}

	public void Scale(int a)
	{
		ScaleValue = a;
	}

	public int Padding()
	{
		return PaddingValue;
	}

	public void Padding(int a)
	{
		PaddingValue = a;
	}

	public int Outline()
	{
		return OutlineValue;
	}

	public void Outline(int a)
	{
		OutlineValue = a;
	}

	public int Margin()
	{
		return MarginValue;
	}

	public void Margin(int a)
	{
		MarginValue = a;
	}

	internal CmapTable HintEngine()
	{
		return hintEngine;
	}

	internal void HintEngine(CmapTable a)
	{
		hintEngine = a;
	}

	public int Left()
	{
		return LeftValue;
	}

	public void Left(int a)
	{
		LeftValue = a;
	}

	public int Right()
	{
		return RightValue;
	}

	public void Right(int a)
	{
		RightValue = a;
	}

	public int Bottom()
	{
		return BottomValue;
	}

	public void Bottom(int a)
	{
		BottomValue = a;
	}

	public int Top()
	{
		return TopValue;
	}

	public void Top(int a)
	{
		TopValue = a;
	}

	public float Zoom()
	{
		return ZoomValue;
	}

	public void Zoom(float a)
	{
		ZoomValue = a;
	}

	public int GetGlyphWidth(int a)
	{
		return GlyphTableValue.bjgl(a).aqyc();
	}

	public float GetScaledGlyphWidth(int a, float b)
	{
		CharMapEntry entry = GlyphTableValue.bjgl(a);
		return ConvertUnits(entry.aqyd(), b);
	}

	public float GetGlyphWidthInPoints(int a, float b)
	{
		return PointsToPixels(GetScaledGlyphWidth(a, b));
	}

	public float GetGlyphBearing(int a, float b)
	{
		// Point size to 96-DPI pixels with rounding via twips: 12pt gives 12*20*96 = 23040, plus
		// 720 = 23760, divided by 1440 = 16.5, truncated to 16.
		int num = (int)(((float)(b * 20) * 96f + 720f) / 1440f);
		// Two's-complement negation; the call below negates again, so the glyph box receives the
		// positive pixel size.
		num = ~num + 1;
		return ScaleToScreen((float)GetGlyphBox(-num, a, (int)b).GetTag());
	}

	public float GetStyledGlyphWidth(int a, float b, FontStyle c)
	{
		int num = (int)(((float)(b * 20) * 96f + 720f) / 1440f);
		num = ~num + 1;
		return ScaleToScreen((float)BuildGlyphBox(-num, a, (int)b, c).GetTag());
	}

	/// <summary>
	/// Sums the unscaled per-glyph value for the start index of each range CharMapper yields, with
	/// no size conversion; GetTextWidth scales the total.
	/// </summary>
	public int MeasureText(string a)
	{
		int num = 0;
		IndexRange2[] array = CharMapper.qsj().qsj(a);
		for (int i = 0; i < array.Length; i++)
		{
			int start = array[i].Start;
			CharMapEntry entry = GlyphTableValue.bjgl(start);
			num += entry.aqyd();
		}
		return num;
	}

	public float MeasureTextWidth(string a, float b)
	{
		return PixelsToPoints(MeasureTextAdvance(a, b));
	}

	/// <summary>
	/// Unlike MeasureText, each glyph goes through BuildGlyphBox so package width tables and
	/// per-character adjustments apply; the pixel sum is then rescaled to screen DPI and rounded
	/// half up.
	/// </summary>
	public int MeasureTextAdvance(string a, float b)
	{
		int num = (int)(((float)(b * 20) * 96f + 720f) / 1440f);
		num = ~num + 1;
		int num2 = 0;
		IndexRange2[] array = CharMapper.qsj().qsj(a);
		foreach (IndexRange2 range in array)
		{
			GlyphMetrics metrics = GetGlyphBox(-num, range.Start, (int)b);
			num2 += metrics.GetTag();
		}
		return (int)(ScaleToScreen((float)num2) + 0.5);
	}

	public float GetTextWidth(string a, float b)
	{
		return ConvertUnits(MeasureText(a), b);
	}

	/// <summary>
	/// Computes a * b / PixelHeight: with PixelHeight 2048 and b 12, a value of 2400 becomes 2400 /
	/// 170.67 ≈ 14.06. Float division means a zero PixelHeight gives infinity or NaN instead of an
	/// exception.
	/// </summary>
	public float ConvertUnits(float a, float b)
	{
		float num = (float)PixelHeight() / b;
		return a / num;
	}

	/// <summary>
	/// At 96 screen DPI, 12 becomes 16; PixelsToPoints applies the inverse ratio.
	/// </summary>
	private static float PointsToPixels(float a)
	{
		return a * screenDpi / 72f;
	}

	private static float PixelsToPoints(float a)
	{
		return a * 72f / screenDpi;
	}

	private static float ScaleToScreen(float a)
	{
		return a * screenDpi / defaultDpi;
	}

	public FontTableHeader Source()
	{
		return source;
	}

	public void Source(FontTableHeader a)
	{
		source = a;
	}

	public int Index()
	{
		return IndexValue;
	}

	public void Index(int a)
	{
		IndexValue = a;
	}

	public ushort UnitsPerEm()
	{
		return UnitsPerEmValue;
	}

	public void UnitsPerEm(ushort a)
	{
		UnitsPerEmValue = a;
	}

	internal GlyphTable OutlineTables()
	{
		return OutlineTablesValue;
	}

	internal void OutlineTables(GlyphTable a)
	{
		OutlineTablesValue = a;
	}

	internal ResourceTable CharMap()
	{
		return CharMapValue;
	}

	internal void CharMap(ResourceTable a)
	{
		CharMapValue = a;
	}

	internal bool IsLongFormat()
	{
		return IsLongFormatValue;
	}

	internal void IsLongFormat(bool a)
	{
		IsLongFormatValue = a;
	}

	internal TableRecord HeadTable()
	{
		return HeadTableValue;
	}

	internal void HeadTable(TableRecord a)
	{
		HeadTableValue = a;
	}

	internal TableRecord MetricsTable()
	{
		return MetricsTableValue;
	}

	internal void MetricsTable(TableRecord a)
	{
		MetricsTableValue = a;
	}

	internal bool IsCached()
	{
		return isCached;
	}

	internal void IsCached(bool a)
	{
		isCached = a;
	}

	internal void SetDrawContext(DrawContext a)
	{
	}

	internal GlyphMetrics GetGlyphBox(int a, int b, int c)
	{
		return BuildGlyphBox(a, b, c, Style());
	}

	/// <summary>
	/// Parameter a is the pixel size, b the character index, c the integer point size used to
	/// select adjustment tables, and d the style. Intermediate values are 26.6 fixed point, 64
	/// units per pixel, and are reduced to whole pixels before returning.
	/// </summary>
	internal GlyphMetrics BuildGlyphBox(int a, int b, int c, FontStyle d)
	{
		GlyphMetrics metrics = default(GlyphMetrics);
		int num = a;
		int num2 = a;
		// Clamping keeps the following shift by 6 within int range.
		if (num >= 65535)
		{
			num = 65535;
		}
		if (num2 >= 65535)
		{
			num2 = 65535;
		}
		num <<= 6;
		num2 <<= 6;
		int pixelHeight = PixelHeight();
		metrics.SetStart(FixedMath.DivideFixed(num, pixelHeight));
		metrics.SetEnd(FixedMath.DivideFixed(num2, pixelHeight));
		// Adding 32 before the shift rounds the 26.6 value to the nearest pixel, which gives back
		// the clamped size.
		metrics.SetKind((ushort)((num + 32) >> 6));
		metrics.SetLevel((ushort)((num2 + 32) >> 6));
		// Row, Parent and Column are first set as scaled 26.6 extents; Row and Parent are
		// converted to pixels at the end, and Column is replaced there.
		metrics.SetRow(FixedMath.CeilingTo64(FixedMath.MultiplyFixed(Ascender(), metrics.GetEnd())));
		metrics.SetParent(FixedMath.FloorTo64(FixedMath.MultiplyFixed(-Descender(), metrics.GetEnd())));
		metrics.SetColumn(FixedMath.RoundTo64(FixedMath.MultiplyFixed(LineHeight(), metrics.GetEnd())));
		metrics.SetDepth(FixedMath.RoundTo64(FixedMath.MultiplyFixed(Index(), metrics.GetStart())));
		// A positive entry from CharMap for this pixel size is used directly as a whole-pixel
		// width and shifted into 26.6; otherwise the glyph's own value is scaled by the Start
		// factor.
		int num8 = LookupWidth(GetGlyphWidth(b), a, CharMap());
		int result;
		if (num8 > 0)
		{
			result = num8 << 6;
		}
		else
		{
			result = Glyphs().bjgl(b).aqyd();
			result = FixedMath.MultiplyFixed(result, metrics.GetStart());
		}
		result = FixedMath.RoundTo64(result);
		// Adding 63 before the shift rounds up, so any fractional pixel counts as a whole one.
		metrics.SetTag((result + 63) >> 6);
		// Per-character adjustments exist only for printable ASCII, 32 through 127, and only the
		// Bold and Italic bits choose the table.
		if (b <= 127 && b >= 32)
		{
			FontStyle fontStyle = d & (FontStyle.Bold | FontStyle.Italic);
			byte[] array = LoadFontData(FamilyName(), c, fontStyle);
			if (array != null && array.Length != 0)
			{
				// Each point size owns a block of 96 entries starting at size 2: size 10 and 'A'
				// (65) read index 8*96 + 33 = 801.
				int num9 = array[(c - 2) * 96 + b - 32];
				// The byte is reinterpreted as signed, so 0xFE gives -2, letting the adjustment
				// narrow a glyph as well as widen it.
				if (num9 >= 128)
				{
					num9 -= 256;
				}
				metrics.SetTag(metrics.GetTag() + num9);
			}
		}
		// Converts ascent and descent to rounded whole pixels; descent is made positive first, so
		// Column becomes the full pixel height including one extra row.
		metrics.SetRow((metrics.GetRow() + 32) >> 6);
		metrics.SetParent((Math.Abs(metrics.GetParent()) + 32) >> 6);
		metrics.SetColumn(metrics.GetRow() + metrics.GetParent() + 1);
		return metrics;
	}

	/// <summary>
	/// Measures string c at point size b with a measurer that the catalog returns for family a and
	/// style d. Width is the sum of per-glyph advances; height is the largest Column, and both are
	/// rescaled from default to screen DPI with rounding.
	/// </summary>
	internal static Size MeasureString(string a, float b, string c, FontStyle d)
	{
		TextMeasurer4 obj = FontCatalog2.awxp().txb(a, d, false);
		int num = (int)(((float)(b * 20) * 96f + 720f) / 1440f);
		num = ~num + 1;
		Size result = default(Size);
		IndexRange2[] array = CharMapper.qsj().qsj(c);
		foreach (IndexRange2 range in array)
		{
			int start = range.Start;
			GlyphMetrics metrics = obj.GetGlyphBox(-num, start, (int)b);
			result.Width += metrics.GetTag();
			int num2 = -1;
			// A packaged per-size value replaces the computed height; otherwise ApplyTracking's
			// point value is converted to default-DPI pixels and rounded.
			if (obj.TryGetCharWidth(obj.FamilyName(), (int)b, d, ref num2))
			{
				metrics.SetColumn(num2);
			}
			else
			{
				metrics.SetColumn((int)(obj.ApplyTracking(b) * defaultDpi / 72f + 0.5));
			}
			if (result.Height < metrics.GetColumn())
			{
				result.Height = metrics.GetColumn();
			}
		}
		result.Width = (int)((float)result.Width * screenDpi / defaultDpi + 0.5);
		result.Height = (int)((float)result.Height * screenDpi / defaultDpi + 0.5);
		return result;
	}

	/// <summary>
	/// Returns true and a width through d when the package holds a table for family a at size b; d
	/// is set to -1 when nothing is found.
	/// </summary>
	internal bool TryGetCharWidth(string a, int b, FontStyle c, ref int d)
	{
		// Only sizes 2 through 33 are stored, 32 sizes per style half of the 64-byte record.
		if (b < 2 || b > 33)
		{
			return false;
		}
		// The key includes every style bit even though only Bold changes which bytes are read.
		string text = a + b.ToString() + ((int)c).ToString();
		object obj = widthCache[text];
		if (obj == null)
		{
			// Same double-checked pattern as GetPackage: the lookup is repeated inside the lock so
			// a concurrent filler is not repeated.
			lock (cacheLock)
			{
				obj = widthCache[text];
				if (obj == null)
				{
					PackageEntry entry = GetPackage().bypw(a + StringPool.Lookup(-187840297));
					if (entry == null)
					{
						// Caching -1 turns later misses for this key into fast false returns.
						d = -1;
						widthCache[text] = d;
						return false;
					}
					var binaryReader = new BinaryReader(GetPackage().bypn(entry));
					int index = 0;
					// The second 32 bytes hold the bold values: size 10 bold reads byte 10 + 32 -
					// 2 = 40.
					if ((c & FontStyle.Bold) != 0)
					{
						index = 32;
					}
					byte[] array2 = binaryReader.ReadBytes(64);
					binaryReader.Close();
					d = array2[b + index - 2];
					widthCache[text] = d;
					return true;
				}
				d = (int)obj;
				if (d == -1)
				{
					return false;
				}
				return true;
			}
		}
		d = (int)obj;
		if (d == -1)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns null for sizes outside 2–33, an empty array when the package lacks the resource,
	/// otherwise the full resource bytes, cached per resource name for every later size and caller.
	/// </summary>
	internal byte[] LoadFontData(string a, int b, FontStyle c)
	{
		if (b < 2 || b > 33)
		{
			return null;
		}
		string text = GetResourceName(a, c);
		byte[] array = (byte[])dataCache[text];
		if (array == null)
		{
			lock (cacheLock)
			{
				array = (byte[])dataCache[text];
				if (array == null)
				{
					PackageEntry entry = GetPackage().bypw(text);
					if (entry == null)
					{
						// The empty array is cached so BuildGlyphBox's Length check skips
						// adjustment without another package lookup.
						array = new byte[0];
						dataCache[text] = array;
						return array;
					}
					var binaryReader = new BinaryReader(GetPackage().bypn(entry));
					array = new byte[(int)entry.abtz()];
					binaryReader.Read(array, 0, array.Length);
					binaryReader.Close();
					dataCache[text] = array;
				}
			}
		}
		return array;
	}

	/// <summary>
	/// Appends a suffix chosen by exact style; any combination other than the four listed gets no
	/// suffix and uses the bare family name.
	/// </summary>
	private static string GetResourceName(string a, FontStyle b)
	{
		string text = a;
		if (b == FontStyle.Regular)
		{
			text += StringPool.Lookup(-187840296);
		}
		else if (b == FontStyle.Bold)
		{
			text += StringPool.Lookup(-187840332);
		}
		else if (b == FontStyle.Italic)
		{
			text += StringPool.Lookup(-187840332);
		}
		else if (b == (FontStyle.Bold | FontStyle.Italic))
		{
			text += StringPool.Lookup(-187840377);
		}
		return text;
	}

	/// <summary>
	/// Linear scan for the first entry whose primary value equals pixel size b and whose payload is
	/// long enough to hold index a; returns -1 when none matches or the table is empty.
	/// </summary>
	private static int LookupWidth(int a, int b, ResourceTable c)
	{
		if (c.Entries != null && c.Entries.Length != 0)
		{
			PackedHeader2[] entries = c.Entries;
			foreach (PackedHeader2 header in entries)
			{
				if (header.GetPrimary() == b && a < header.GetPayload().Length)
				{
					return header.GetPayload()[a];
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Byte size of a composite-glyph component's arguments: two words or two bytes, plus at most
	/// one transform, checked in order scale (2), x/y scale (4), two-by-two (8).
	/// </summary>
	private static int GetArgumentSize(GlyphFlags a)
	{
		int num = (a & GlyphFlags.ArgsAreWords) != 0 ? 4 : 2;
		if ((a & GlyphFlags.HasScale) != 0)
		{
			return num + 2;
		}
		if ((a & GlyphFlags.HasXYScale) != 0)
		{
			return num + 4;
		}
		if ((a & GlyphFlags.HasTwoByTwo) != 0)
		{
			return num + 8;
		}
		return num;
	}

	/// <summary>
	/// Parameters b and c are the fixed-point scales for X and Y. Composite glyphs yield only their
	/// stored bounding box; simple glyphs are decoded by ReadSimpleGlyph.
	/// </summary>
	private GlyphOutline ReadGlyph(char a, int b, int c)
	{
		GlyphOutline outline = default(GlyphOutline);
		using (Stream stream = ActiveFile().vdq())
		{
			BigEndianReader reader = new BigEndianReader(stream);
			reader.uza().Position = HeadTable().bfvk();
			// When the flag is set, offsets are stored as 16-bit halves and doubled; otherwise
			// each is a 32-bit value, so the entry count is the table length divided by 2 or by 4.
			if (IsLongFormatValue)
			{
				int count = HeadTable().bfvl() / 2;
				glyphOffsets = new int[count];
				for (int i = 0; i < count; i++)
				{
					glyphOffsets[i] = reader.uze() * 2;
				}
			}
			else
			{
				int count = HeadTable().bfvl() / 4;
				glyphOffsets = new int[count];
				for (int i = 0; i < count; i++)
				{
					glyphOffsets[i] = reader.uzb();
				}
			}
			// The value GetGlyphWidth returns for the character serves as the glyph's index into
			// the offset table.
			int num = GetGlyphWidth((int)a);
			// The next entry is needed to compute this glyph's length, so the last index is
			// rejected along with negative ones.
			if (num < 0 || num + 1 >= glyphOffsets.Length)
			{
				return default(GlyphOutline);
			}
			reader.uza().Position = MetricsTable().bfvk() + glyphOffsets[num];
			// A zero length marks a glyph with no outline, which falls through to the default
			// result.
			int remaining = glyphOffsets[num + 1] - glyphOffsets[num];
			short contourCount = reader.uzd();
			if (remaining > 0)
			{
				// A contour count of zero or less is treated as composite: components are stepped
				// over and only the header box is kept.
				if (contourCount <= 0)
				{
					outline.aqhc(reader.uzd());
					outline.aqhd(reader.uzd());
					outline.aqhe(reader.uzd());
					outline.aqhf(reader.uzd());
					// Each component costs 2 bytes of flags, 2 of glyph index and its argument
					// bytes; the loop ends at the first component without MoreComponents.
					GlyphFlags flags;
					do
					{
						flags = (GlyphFlags)reader.uze();
						remaining -= 2;
						reader.uze();
						byte[] arguments = reader.uza(GetArgumentSize(flags));
						remaining -= 2;
						remaining -= arguments.Length;
					}
					while ((flags & GlyphFlags.MoreComponents) != 0);
					// Instructions follow the last component only, so the flags from the final
					// iteration decide whether to skip them.
					if ((flags & GlyphFlags.HasInstructions) != 0)
					{
						int num3 = reader.uze();
						reader.uza(num3);
					}
					if (remaining > 0)
					{
						reader.uza(remaining);
					}
					return outline;
				}
				// Steps back over the contour count so ReadSimpleGlyph reads the header from its
				// start.
				reader.uza().Position -= 2L;
				return ReadSimpleGlyph(reader, b, c);
			}
		}
		return default(GlyphOutline);
	}

	/// <summary>
	/// Decodes a simple glyph: end points, flags, then X and Y deltas, each accumulated and scaled
	/// by b or c. The header box is replaced by one computed from the scaled points.
	/// </summary>
	private GlyphOutline ReadSimpleGlyph(BigEndianReader a, int b, int c)
	{
		GlyphOutline outline = default(GlyphOutline);
		int num = a.uzd();
		outline.aqhc(a.uzd());
		outline.aqhd(a.uzd());
		outline.aqhe(a.uzd());
		outline.aqhf(a.uzd());
		ushort[] array = new ushort[num];
		for (int i = 0; i < num; i++)
		{
			array[i] = a.uze();
			// End points must not decrease; otherwise contour slicing below would produce negative
			// lengths, so the glyph is abandoned.
			if (i > 0 && array[i] < array[i - 1])
			{
				return default(GlyphOutline);
			}
		}
		// Checked after the loop, which does not run for zero contours, and before
		// array[array.Length - 1] would fail.
		if (num <= 0)
		{
			return default(GlyphOutline);
		}
		// The instruction bytes are read so the stream is positioned at the flags.
		ushort num2 = a.uze();
		byte[] array2 = new byte[(int)num2];
		for (int j = 0; j < num2; j++)
		{
			array2[j] = a.uzf();
		}
		// The last end point sets the point count: an end of 9 means 10 points, each with one
		// flag.
		int num3 = array[array.Length - 1];
		byte[] array3 = new byte[num3 + 1];
		for (int k = 0; k <= num3; k++)
		{
			array3[k] = a.uzf();
			// Flag bit 0x08 means the next byte is a repeat count for this flag; k < num3 stops
			// repeats from running past the last point.
			if ((array3[k] & 8) != 0)
			{
				byte b2 = array3[k];
				// The repeat count is read once at loop entry and then counted down.
				for (int num4 = a.uzf(); num4 > 0 && k < num3; num4--)
				{
					k++;
					array3[k] = b2;
				}
			}
		}
		Point[] array4 = new Point[num3 + 1];
		int num5 = 0;
		for (int l = 0; l <= num3; l++)
		{
			int num6 = 0;
			byte b3 = array3[l];
			// Bit 0x02 selects a one-byte delta whose sign comes from 0x10: byte 5 gives +5 with
			// 0x10 set, -5 without. Neither bit set means a signed 16-bit delta; only 0x10 set
			// means no change.
			if ((b3 & 2) != 0)
			{
				num6 = a.uzf();
				if ((b3 & 0x10) == 0)
				{
					num6 = -num6;
				}
			}
			else if ((b3 & 0x10) == 0)
			{
				num6 = a.uzd();
			}
			// Coordinates are stored as deltas, so the running total is the absolute position
			// before scaling.
			num5 += num6;
			array4[l].X = FixedMath.MultiplyFixed(num5, b);
			// Masking with -19 clears bits 0x02 and 0x10; the Y pass reads 0x04 and 0x20, which
			// this leaves intact.
			array3[l] = (byte)(b3 & -19);
		}
		num5 = 0;
		int num7 = 0;
		for (int m = 0; m <= num3; m++)
		{
			num7 = 0;
			byte b4 = array3[m];
			if ((b4 & 4) != 0)
			{
				num7 = a.uzf();
				if ((b4 & 0x20) == 0)
				{
					num7 = -num7;
				}
			}
			else if ((b4 & 0x20) == 0)
			{
				num7 = a.uzd();
			}
			num5 += num7;
			array4[m].Y = FixedMath.MultiplyFixed(num5, c);
			array3[m] = (byte)(b4 & -19);
		}
		// The box starts at the first point so the comparisons below need no sentinel values.
		Point point = array4[0];
		outline.aqhe(point.X);
		outline.aqhc(point.X);
		outline.aqhd(point.Y);
		outline.aqhf(point.Y);
		Point[] array5 = array4;
		foreach (Point point2 in array5)
		{
			if (point2.X > outline.aqhe())
			{
				outline.aqhe(point2.X);
			}
			if (point2.X < outline.aqhc())
			{
				outline.aqhc(point2.X);
			}
			if (point2.Y > outline.aqhf())
			{
				outline.aqhf(point2.Y);
			}
			if (point2.Y < outline.aqhd())
			{
				outline.aqhd(point2.Y);
			}
		}
		// num8 is the first point index of the current contour: end points 3 and 7 give slices 0–3
		// and 4–7.
		int num8 = 0;
		for (int n = 0; n < array.Length; n++)
		{
			int num9 = array[n];
			Point[] array6 = new Point[num9 - num8 + 1];
			// Filled from the end backward, but each point goes to position num9 - num8, so the
			// slice keeps the file's point order.
			while (num9 >= num8)
			{
				array6[num9 - num8] = array4[num9];
				num9--;
			}
			num8 = array[n] + 1;
			contours.Add(array6);
		}
		return outline;
	}

	public bool IsHinted()
	{
		return hintEngine.IsEncodingZero();
	}

	internal bool IsRendering()
	{
		return isRendering;
	}

	internal void IsRendering(bool a)
	{
		isRendering = a;
	}

	internal bool IsVertical()
	{
		return isVertical;
	}

	internal void IsVertical(bool a)
	{
		isVertical = a;
	}

	/// <summary>
	/// Reads and writes the same field as PixelHeight, so both accessors always agree.
	/// </summary>
	public int CurrentPixelHeight()
	{
		return PixelHeightValue;
	}

	public void CurrentPixelHeight(int a)
	{
		PixelHeightValue = a;
	}

	internal bool IsSynthetic()
	{
		return isSynthetic;
	}

	internal void IsSynthetic(bool a)
	{
		isSynthetic = a;
	}

	public int Version()
	{
		return version;
	}

	public void Version(int a)
	{
		version = a;
	}

	/// <summary>
	/// Called only from GetPackage, which guarantees a single load under packageLock.
	/// </summary>
	private static Package LoadPackage()
	{
		return Package.bypn(DiagnosticsHelper.asip(StringPool.Lookup(-187840354)));
	}
}
