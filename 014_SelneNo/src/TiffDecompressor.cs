/*
 * Decodes JPEG-compressed TIFF pages strip by strip or tile by tile and delivers the pixels,
 * shifted into page coordinates, to a partial ARGB32 pixel loader. The same code also holds many
 * small independent helpers: CSS property and enum-keyword converters, glyph sequence matching, a
 * cubic Bezier shape, a JSON date converter, CDR, WMF and ICC-style record handlers, and a pooled
 * growable char buffer. In the two TIFF readers, per-page JPEG tables are parsed into each strip's
 * or tile's load options before that strip or tile is parsed. A wrapper loader then adds the strip
 * or tile origin to each region it forwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SelneNo;
using SelneNo.Extensions;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Jpeg2000;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.FileFormats.Webp;
using SelneNo.ImageLoadOptions;
using SelneNo.ImageOptions;
using SelneNo.ProgressManagement;

/// <summary>
/// Reads a page whose Offsets entries each start a standalone JPEG stream, stacking the decoded
/// strips from the top and passing only the parts that overlap a requested rectangle to the pixel
/// loader.
/// </summary>
internal sealed class TiffJpegPageReader : StateHolder2, IPixelSource
{
	private readonly IPartialArgb32PixelLoader dataLoader;

	private readonly TiffStreamReader streamReader;

	private readonly byte[] jpegTables;

	private readonly TiffPhotometrics photometric;

	/// <summary>
	/// Supplies the strip offsets, the planar and photometric options, and the progress source used
	/// for each strip.
	/// </summary>
	private readonly TiffPartialLoader tiffImageFileDirectory;

	public TiffJpegPageReader(TiffPartialLoader tiffImageFileDirectory, TiffStreamReader streamReader, IPartialArgb32PixelLoader dataLoader, byte[] jpegTables)
	{
		this.streamReader = streamReader;
		this.dataLoader = dataLoader;
		this.jpegTables = jpegTables;
		this.photometric = tiffImageFileDirectory.Options.Photometric;
		this.tiffImageFileDirectory = tiffImageFileDirectory;
	}

	/// <summary>
	/// Walks every offset in order and keeps a running y origin, so strip i starts where strips
	/// 0..i-1 ended. Each strip is parsed even when it lies outside rect, because its height is
	/// only known after parsing and it moves the origin of every later strip.
	/// </summary>
	public void LoadTiles(Rectangle rect)
	{
		// Top row of the current strip in page coordinates, advanced by each parsed strip's
		// height.
		int num = 0;
		IProgressSource progressSource = this.tiffImageFileDirectory.GetProgressSource();
		// The adapter is sized by the number of strips, matching the one RelativeProgress event
		// raised per strip below.
		ProgressEventAdapter progressAdapter = ProgressEventAdapter.Create(this.tiffImageFileDirectory.Offsets.Length, progressSource);
		for (int i = 0; i < this.tiffImageFileDirectory.Offsets.Length; i++)
		{
			long num2 = (long)this.tiffImageFileDirectory.Offsets[i];
			JpegLoadOptions jpegLoadOptions = new JpegLoadOptions();
			jpegLoadOptions.SetColorMode(PhotometricMapper.GetColorMode(this.photometric));
			bool isMinIsWhite = this.photometric == TiffPhotometrics.MinIsWhite;
			// Shared JPEG tables from the TIFF directory are parsed again for every strip into
			// fresh options, so each strip decoder gets its own table objects.
			if (this.jpegTables != null)
			{
				// Entropy and quantization tables are read through two readers over separate
				// streams on the same bytes, so each reader starts at the beginning of the table
				// data.
				using (BigEndianWriter3 entropyReader = new BigEndianWriter3(new MemoryStream(this.jpegTables), true))
				using (BigEndianWriter3 quantReader = new BigEndianWriter3(new MemoryStream(this.jpegTables), true))
				{
					EntropyTable[] entropyTables = JpegDecoder.ReadEntropyTables(entropyReader);
					QuantizationTable[] quantTables = JpegDecoder.ReadQuantTables(quantReader);
					jpegLoadOptions.SetEntropyTables(entropyTables);
					jpegLoadOptions.SetQuantizationTables(quantTables);
				}
			}
			ProgressHelper.HasEvent((IProgressSource2)progressAdapter, EventType.RelativeProgress);
			StreamContainer streamContainer = this.streamReader.ToStreamContainer(num2);
			try
			{
				// The container's sync root is held for the whole parse and pixel transfer of one
				// strip, so no other user of the same container moves its position in between.
				lock (streamContainer.SyncRoot)
				{
					object contextData = null;
					if (this.tiffImageFileDirectory.GetProgressSource() != null)
					{
						contextData = this.tiffImageFileDirectory.GetProgressSource().ContextData;
					}
					jpegLoadOptions.ContextData = contextData;
					if (progressSource != null)
					{
						jpegLoadOptions.ProgressEventHandler = progressSource.ProgressEventHandler;
					}
					// The MinIsWhite flag is passed through so the JPEG parser can invert the
					// grayscale sense for that photometric.
					JpegState jpegState = JpegImageLoader2.ParseJpegStructure(streamContainer, jpegLoadOptions, isMinIsWhite, State);
					try
					{
						// Lossless JPEG together with separate planar configuration is rejected
						// with NotSupportedException before any pixels are delivered.
						if (jpegState.GetColorModel().GetCompressionMode() == JpegCompressionMode.Lossless && this.tiffImageFileDirectory.Options.PlanarConfiguration == TiffPlanarConfigs.Separate)
						{
							throw new NotSupportedException(StringTable.GetString(1523047584));
						}
						// The strip's rectangle in page coordinates: full decoded width, placed at
						// the current running origin.
						Rectangle rectangle = new Rectangle(0, num, jpegState.GetWidth(), jpegState.GetHeight());
						OffsetPixelLoader partialPixelLoader = new OffsetPixelLoader(new Point(0, num), this.dataLoader);
						if (rectangle.IntersectsWith(rect))
						{
							Rectangle rectangle2 = Rectangle.Intersect(rectangle, rect);
							// Converts the overlap back to strip-local rows. Example: strips 16
							// rows high, rect rows 20..39, second strip at num 16: the overlap is
							// rows 20..31, so sourceRect.Y is 4 with height 12, and the wrapper
							// adds 16 back.
							Rectangle sourceRect = new Rectangle(rectangle2.X, rectangle2.Location.Y - num, rectangle2.Width, rectangle2.Height);
							jpegState.GetColorModel().LoadPartialArgb32Pixels(sourceRect, partialPixelLoader);
						}
					}
					finally
					{
						// EXIF and JFIF thumbnails created while parsing are disposed even when
						// decoding throws, since the state is not kept past this strip.
						if (jpegState.GetExifData() != null && jpegState.GetExifData().Thumbnail != null)
						{
							jpegState.GetExifData().Thumbnail.Dispose();
						}
						if (jpegState.GetJfifData() != null && jpegState.GetJfifData().Thumbnail != null)
						{
							jpegState.GetJfifData().Thumbnail.Dispose();
						}
					}
					// Runs whether or not the strip overlapped rect, keeping later strip origins
					// correct.
					num += jpegState.GetHeight();
				}
			}
			finally
			{
				if (streamContainer != null)
				{
					streamContainer.Dispose();
				}
			}
		}
	}

	/// <summary>
	/// Wraps the caller's loader so regions and points produced in strip-local coordinates reach it
	/// shifted by the strip's origin.
	/// </summary>
	private sealed class OffsetPixelLoader : IPartialArgb32PixelLoader
	{
		private readonly Point offset;

		private readonly IPartialArgb32PixelLoader dataLoader;

		public OffsetPixelLoader(Point point, IPartialArgb32PixelLoader partialPixelLoader)
		{
			offset = point;
			dataLoader = partialPixelLoader;
		}

		/// <summary>
		/// Adds the same offset to the region and to both points before forwarding, so the receiver
		/// sees page coordinates only.
		/// </summary>
		public void Process(Rectangle region, int[] args, Point pointA, Point pointB)
		{
			region.Offset(offset);
			pointA.Offset(offset);
			pointB.Offset(offset);
			dataLoader.Process(region, args, pointA, pointB);
		}
	}
}

/// <summary>
/// Writes DICOM pixel data as grayscale, one fragment per requested rectangle.
/// </summary>
internal sealed class DicomGrayscaleWriter : FragmentedImageWriter
{
	public DicomGrayscaleWriter(Stream stream, RasterImage image, DicomOptions dicomOptions) : base(stream, image, dicomOptions)
	{
	}

	/// <summary>
	/// The list holds exactly one fragment: the grayscale bytes of the whole rectangle.
	/// </summary>
	protected override List<byte[]> BuildFragments(Rectangle rectangle)
	{
		return new List<byte[]>
		{
			GetPixelBytes(rectangle, PixelDataFormat.Grayscale)
		};
	}
}

/// <summary>
/// Builds a WebP image directly from the container's underlying stream with the given load options.
/// </summary>
internal sealed class WebpImageLoader : IImageLoader
{
	public Image Load(StreamContainer streamContainer, LoadOptions imageLoadOptions)
	{
		return new WebPImage(streamContainer.Stream, imageLoadOptions);
	}
}

/// <summary>
/// A cubic Bezier curve with end points A and B and control points C and D, drawn with the
/// inherited pen by two renderers that must agree on point order.
/// </summary>
internal sealed class BezierShape2 : PenRendererBase, IGraphicsRenderer
{
	private PointF pointA;

	private PointF pointB;

	private PointF pointC;

	private PointF pointD;

	public PointF GetPointA()
	{
		return pointA;
	}

	public void SetPointA(PointF value)
	{
		pointA = value;
	}

	public PointF GetPointB()
	{
		return pointB;
	}

	public void SetPointB(PointF value)
	{
		pointB = value;
	}

	public PointF GetPointC()
	{
		return pointC;
	}

	public void SetPointC(PointF value)
	{
		pointC = value;
	}

	public PointF GetPointD()
	{
		return pointD;
	}

	public void SetPointD(PointF value)
	{
		pointD = value;
	}

	public override Rectangle GetClipBounds(System.Drawing.Graphics graphics)
	{
		// The clip bounds are taken from the end points A and B and the control points C and D.
		return RasterRenderer.GetPathBoundsInflated(graphics, (System.Drawing.GraphicsUnit)GetUnit(), new PointF[] { pointA, pointB, pointC, pointD });
	}

	/// <summary>
	/// Equal only to another BezierShape2 whose base state and all four points match; null and
	/// other types give false.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		BezierShape2 other = obj as BezierShape2;
		return other != null && IsEqualTo(other);
	}

	public override int GetHashCode()
	{
		// Folds the base hash and the four points with the multiplier 397 in a fixed order, using
		// the same fields Equals compares.
		return (((base.GetHashCode() * 397 ^ pointA.GetHashCode()) * 397 ^ pointB.GetHashCode()) * 397 ^ pointC.GetHashCode()) * 397 ^ pointD.GetHashCode();
	}

	/// <summary>
	/// Points are passed as A, C, D, B, the start, control, control, end order a cubic Bezier
	/// figure expects, so swapping C and D changes the curve.
	/// </summary>
	public void Render(Graphics graphics)
	{
		PathFigureRenderer.StrokeFigure(
			Aspose.Rendering.GarmenixPathFigure.CreateBezier(new System.Drawing.PointF[]
			{
				GraphicsConversions.ToDrawing(pointA),
				GraphicsConversions.ToDrawing(pointC),
				GraphicsConversions.ToDrawing(pointD),
				GraphicsConversions.ToDrawing(pointB)
			}),
			GetPen(),
			graphics.GetCanvas());
	}

	protected override void DrawWithPen(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Pen pen)
	{
		// Uses the same A, C, D, B order as Render, so both renderers draw the same curve.
		graphics.DrawBezier(pen, PointExtensions.ToGdiPoint(pointA), PointExtensions.ToGdiPoint(pointC), PointExtensions.ToGdiPoint(pointD), PointExtensions.ToGdiPoint(pointB));
	}

	private bool IsEqualTo(BezierShape2 other)
	{
		return base.Equals(other) && pointA.Equals(other.pointA) && pointB.Equals(other.pointB) && pointC.Equals(other.pointC) && pointD.Equals(other.pointD);
	}
}

/// <summary>
/// Resolves the counter-reset property: not inherited, initially a list holding None, and parsed
/// from a chain of tokens into a value list.
/// </summary>
internal sealed class CounterResetProperty : TokenResolver
{
	private static NamedDictionary<ValueCodeBase> entries;

	/// <summary>
	/// The keyword table has a single entry, which maps to None; ResolveToken uses it to detect
	/// that keyword.
	/// </summary>
	static CounterResetProperty()
	{
		entries = new NamedDictionary<ValueCodeBase>();
		entries.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.None);
	}

	public override string Name()
	{
		return StringTable.GetString(1522936161);
	}

	public override CssProperty2 ResetMode()
	{
		return CssProperty2.CounterReset;
	}

	public override bool IsInherited()
	{
		return false;
	}

	public override ValueCodeBase InitialValue()
	{
		// A new list is built on each call, so callers get their own instance with None as its
		// only item.
		return new ValueList(new ValueCodeBase[] { CssValues.CssValueSet.None });
	}

	public override NamedDictionary<ValueCodeBase> GetEntries()
	{
		return entries;
	}

	/// <summary>
	/// Follows the token chain through GetFirstChild, adding one value per token. Depth 12 returns
	/// Inherit at once, and an identifier found in the keyword table returns None at once. Any
	/// depth other than 12, 35 and 13 throws. A null start yields an empty list.
	/// </summary>
	public override ValueCodeBase ResolveToken(INodeTree node, StyleResolver resolver)
	{
		ValueList list = new ValueList();
		for (; node != null; node = node.GetFirstChild())
		{
			switch (node.GetDepth())
			{
				case 12:
					return CssValues.CssValueSet.Inherit;
				case 35:
					// A keyword anywhere in the chain drops values already collected and returns
					// None.
					if (GetEntries().Get(node.GetLabel()) != null)
					{
						return CssValues.CssValueSet.None;
					}
					list.Add(TextValue.CreateWithCode(node.GetLabel()));
					break;
				case 13:
					// A depth-13 token adds its index paired with the fixed value 1.
					list.Add(new IndexedValue2(node.GetIndex(), 1));
					break;
				default:
					throw ErrorFactory.UnexpectedToken(node.GetDepth());
			}
		}
		return list;
	}
}

[Label]
internal sealed class PlaceholderType
{
}

internal sealed class IndexedEntry2
{
	private int index;

	private FontTableEntry item;

	internal IndexedEntry2(int index, FontTableEntry item)
	{
		this.index = index;
		this.item = item;
	}

	public int Index()
	{
		return index;
	}

	public FontTableEntry Item()
	{
		return item;
	}
}

/// <summary>
/// Base for glyph-rule matchers that check runs of glyph values forward or backward from a position
/// and can apply nested rules over a span.
/// </summary>
internal abstract class SequenceMatcherBase : GlyphStep
{
	protected RecordBase2 record;

	internal IFontFactory matcher;

	protected RuleOptions options;

	public abstract bool TryMatch(ScanSource source, ref int position);

	internal SequenceMatcherBase(RecordBase2 record, RuleOptions options, IFontFactory matcher)
	{
		this.record = record;
		this.matcher = matcher;
		this.options = options;
	}

	/// <summary>
	/// Walks up to codeLen non-ignored glyphs from xpos. num counts positions covered, and num2
	/// indexes the next step. When num equals a step's major value, the nested rule named by its
	/// minor value is applied within xpos + codeLen.
	/// </summary>
	protected bool MatchRepeat(ScanSource source, ref int xpos, int codeLen, VersionInfo[] steps)
	{
		int num = 0;
		int num2 = steps.Length != 0 ? 0 : steps.Length;
		while (num < codeLen && xpos < source.GetCount())
		{
			// Ignored glyphs move xpos on without counting toward codeLen; reaching the end of the
			// source while skipping returns true at once.
			if (RuleEvaluator.IsIgnored(source.GetItem(xpos).GetValue(), source.GetContext().GetFont().GetFlags(), record, record.GetAttribute()))
			{
				xpos++;
				if (xpos == source.GetCount())
				{
					return true;
				}
				continue;
			}
			int num3 = xpos;
			bool flag = false;
			if (num2 < steps.Length && num == steps[num2].GetMajor())
			{
				// A successful nested rule moves xpos itself. The positions it consumed are then
				// added to num instead of a single step.
				flag = matcher.CreateFont(options, steps[num2].GetMinor()).TryApply(source, ref xpos, xpos + codeLen);
				num2++;
			}
			if (!flag)
			{
				xpos++;
				num++;
			}
			else
			{
				num += xpos - num3;
			}
		}
		// Every exit of this method returns true; callers get their result through the moved xpos.
		return true;
	}

	/// <summary>
	/// Compares each glyph's index in map with the expected values, after HasRoom confirms the
	/// whole run fits.
	/// </summary>
	internal static bool MatchSequence(ScanSource source, int xpos, ushort[] facts, CharacterMap3 map, bool reverseBits)
	{
		if (!HasRoom(source, xpos, facts.Length, reverseBits))
		{
			return false;
		}
		for (int i = 0; i < facts.Length; i++)
		{
			// reverseBits true reads forward (xpos + i); false reads backward (xpos - i), so
			// facts[0] always matches the glyph at xpos.
			ValueObjectBase value = reverseBits ? source.GetItems()[xpos + i].GetValue() : source.GetItems()[xpos - i].GetValue();
			int index = map.GetIndex(value);
			if (facts[i] != index)
			{
				return false;
			}
		}
		return true;
	}

	internal static bool MatchSequence(ScanSource source, int xpos, ushort[] facts, bool reverseBits)
	{
		if (!HasRoom(source, xpos, facts.Length, reverseBits))
		{
			return false;
		}
		for (int i = 0; i < facts.Length; i++)
		{
			ValueObjectBase value = reverseBits ? source.GetItems()[xpos + i].GetValue() : source.GetItems()[xpos - i].GetValue();
			ValueObjectBase expected = new UIntValue(facts[i]);
			if (value != (object)expected)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Variant that can skip ignored glyphs while matching. The skipped output is set to true if
	/// any glyph was passed over, and without skipIgnored it falls back to the plain overload.
	/// </summary>
	internal static bool MatchSequence(ScanSource source, int xpos, ushort[] facts, bool reverseBits, bool skipIgnored, RecordBase2 ignoreRecord, StyleFlags ignoreFlags, out bool skipped)
	{
		skipped = false;
		if (!skipIgnored)
		{
			return MatchSequence(source, xpos, facts, reverseBits);
		}
		int num = xpos;
		if (IsPastEnd(source, num, reverseBits))
		{
			return false;
		}
		int num2 = 0;
		while (num2 < facts.Length)
		{
			// Ignored glyphs move the cursor without consuming a fact; running off the end while
			// skipping fails the match.
			if (RuleEvaluator.IsIgnored(source.GetItem(num).GetValue(), source.GetContext().GetFont().GetFlags(), ignoreRecord, ignoreFlags))
			{
				if (!skipped)
				{
					skipped = true;
				}
				if (reverseBits)
				{
					num++;
				}
				else
				{
					num--;
				}
				if (IsPastEnd(source, num, reverseBits))
				{
					return false;
				}
				continue;
			}
			ValueObjectBase value = source.GetItem(num).GetValue();
			ValueObjectBase expected = new UIntValue(facts[num2]);
			if (value != (object)expected)
			{
				return false;
			}
			if (reverseBits)
			{
				num++;
			}
			else
			{
				num--;
			}
			// Reaching the end right after a match succeeds only if that was the last fact. With 3
			// facts, hitting the end after matching facts[1] returns false.
			if (IsPastEnd(source, num, reverseBits))
			{
				return num2 == facts.Length - 1;
			}
			num2++;
		}
		return true;
	}

	/// <summary>
	/// Checks that facts fit inside the source before indexing. Forward, with xpos 3, 4 facts and 6
	/// items, the last index is 6 &gt; 5, so false. Backward, with xpos 2 and 4 facts, the first
	/// index is -1, so false.
	/// </summary>
	private static bool HasRoom(ScanSource source, int xpos, int factsCount, bool reverseBits)
	{
		int num = 0;
		if (reverseBits)
		{
			num = xpos + factsCount - 1;
			if (num > source.GetCount() - 1)
			{
				return false;
			}
		}
		else
		{
			num = xpos - factsCount + 1;
			if (num < 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Same run check as the overloads above, with the per-position test delegated to the step
	/// object.
	/// </summary>
	internal static bool MatchSequence(ScanSource source, int xpos, SequenceMatcherBase.ISequenceMatchStep facts, bool reverseBits)
	{
		if (!HasRoom(source, xpos, facts.Count(), reverseBits))
		{
			return false;
		}
		for (int i = 0; i < facts.Count(); i++)
		{
			ValueObjectBase value = reverseBits ? source.GetItems()[xpos + i].GetValue() : source.GetItems()[xpos - i].GetValue();
			if (!facts.Matches(i, value))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The end depends on direction: one past the last item when reading forward, -1 when reading
	/// backward.
	/// </summary>
	private static bool IsPastEnd(ScanSource source, int xpos, bool reverseBits)
	{
		if (reverseBits)
		{
			return xpos == source.GetCount();
		}
		return xpos == -1;
	}

	/// <summary>
	/// Lets a matcher supply its own count and per-index test to the generic MatchSequence.
	/// </summary>
	internal interface ISequenceMatchStep
	{
		int Count();

		bool Matches(int index, ValueObjectBase value);
	}
}

/// <summary>
/// Creates an empty JPEG 2000 image of the given size; any options other than Jpeg2000Options raise
/// ArgumentOutOfRangeException.
/// </summary>
internal sealed class Jpeg2000ImageCreator : IImageCreator
{
	public Image Create(StreamContainer streamContainer, ImageOptionsBase options, int width, int height)
	{
		Jpeg2000Options jpeg2000Options = options as Jpeg2000Options;
		if (jpeg2000Options == null)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522908513), StringTable.GetString(1522908522));
		}
		return new Jpeg2000Image(width, height, jpeg2000Options);
	}
}

/// <summary>
/// Mutable rectangle held as four doubles: left, top, right and bottom.
/// </summary>
internal sealed class BoundsBox
{
	private double left;

	private double top;

	private double right;

	private double bottom;

	internal BoundsBox()
	{
		left = 0d;
		top = 0d;
		right = 0d;
		bottom = 0d;
	}

	/// <summary>
	/// The arguments map in order: x to left, y to top, z to right, extraSamples to bottom.
	/// </summary>
	internal BoundsBox(double x, double y, double z, double extraSamples)
	{
		left = x;
		top = y;
		right = z;
		bottom = extraSamples;
	}

	public double GetLeft()
	{
		return left;
	}

	internal void SetLeft(double value)
	{
		left = value;
	}

	public double GetTop()
	{
		return top;
	}

	internal void SetTop(double value)
	{
		top = value;
	}

	public double GetRight()
	{
		return right;
	}

	internal void SetRight(double value)
	{
		right = value;
	}

	public double GetBottom()
	{
		return bottom;
	}

	internal void SetBottom(double value)
	{
		bottom = value;
	}

	/// <summary>
	/// Exact floating-point comparison of all four edges, with no tolerance; other must not be
	/// null.
	/// </summary>
	internal bool IsSameAs(BoundsBox other)
	{
		return left == other.left && right == other.right && top == other.top && bottom == other.bottom;
	}
}

/// <summary>
/// JSON converter that writes a DateTime as a constructor call holding JavaScript ticks and reads
/// the same form back.
/// </summary>
[ByteValue(1)]
[DataTag(0)]
internal sealed class UnixDateTimeConverter : DateTimeTypeFilter
{
	/// <summary>
	/// Only DateTime values are accepted; anything else raises a serialization exception before any
	/// output is written.
	/// </summary>
	public override void WriteJson(JsonWriter jw, [DataTag(2)] object value, FormatterSettingsBase serializer)
	{
		long num;
		if (value is DateTime)
		{
			DateTime dateTime = (DateTime)value;
			// The value is converted to UTC first, so local and UTC times for the same instant
			// write the same number.
			num = DateTimeUtils.ToJavaScriptTicks(dateTime.ToUniversalTime());
		}
		else
		{
			throw new Newtonsoft.Json.JsonSerializationException(StringTable.GetString(1523549829));
		}
		// Output is a constructor token with the fixed name, one numeric argument, then its end.
		jw.WriteStartConstructor(StringTable.GetString(1523039621));
		jw.WriteValue(num);
		jw.WriteEnd();
	}

	[return: DataTag(2)]
	public override object ReadJson(JsonReader reader, System.Type objectType, [DataTag(2)] object existingValue, FormatterSettingsBase serializer)
	{
		if (reader.GetTokenType() == Newtonsoft.Json.JsonToken.Null)
		{
			if (!TypeHelper.IsNullable(objectType))
			{
				throw Newtonsoft.Json.JsonSerializationException.Create(reader, StringHelper.Format(StringTable.GetString(1523549293), CultureInfo.InvariantCulture, objectType));
			}
			return null;
		}
		if (reader.GetTokenType() != Newtonsoft.Json.JsonToken.StartConstructor || !string.Equals(reader.GetValue()?.ToString(), StringTable.GetString(1523039621), StringComparison.Ordinal))
		{
			throw Newtonsoft.Json.JsonSerializationException.Create(reader, StringHelper.Format(StringTable.GetString(1523548519), CultureInfo.InvariantCulture, reader.GetTokenType(), reader.GetValue()));
		}
		DateTime result;
		string message;
		// The parser's error message becomes the exception text, so read failures point at the
		// reader's position.
		if (!JavaScriptDateParser.TryParse(reader, out result, out message))
		{
			throw Newtonsoft.Json.JsonSerializationException.Create(reader, message);
		}
		return result;
	}
}

/// <summary>
/// Maps VoiceBalance members to CSS keyword strings and back, using the same string ids in both
/// directions so values round-trip.
/// </summary>
internal sealed class VoiceBalanceConverter : EnumConverterBase<Aspose.Css.Model.Type.VoiceBalance>
{
	public override string ToString(Aspose.Css.Model.Type.VoiceBalance value)
	{
		switch (value)
		{
			case Aspose.Css.Model.Type.VoiceBalance.Left:
				return StringTable.GetString(1522928303);
			case Aspose.Css.Model.Type.VoiceBalance.Center:
				return StringTable.GetString(1522928372);
			case Aspose.Css.Model.Type.VoiceBalance.Right:
				return StringTable.GetString(1522928272);
			case Aspose.Css.Model.Type.VoiceBalance.Leftwards:
				return StringTable.GetString(1522926761);
			case Aspose.Css.Model.Type.VoiceBalance.Rightwards:
				return StringTable.GetString(1522926745);
			default:
				throw new ArgumentException(StringTable.GetString(1522930929));
		}
	}

	/// <summary>
	/// Lowercases the input and compares it with each keyword in turn. An unmatched value throws
	/// ArgumentException instead of returning false, so callers must not count on a false result; a
	/// null val throws at ToLower.
	/// </summary>
	public override bool TryParse(string val, out Aspose.Css.Model.Type.VoiceBalance value)
	{
		string text = val.ToLower();
		if (text == StringTable.GetString(1522928303))
		{
			value = Aspose.Css.Model.Type.VoiceBalance.Left;
			return true;
		}
		if (text == StringTable.GetString(1522928372))
		{
			value = Aspose.Css.Model.Type.VoiceBalance.Center;
			return true;
		}
		if (text == StringTable.GetString(1522928272))
		{
			value = Aspose.Css.Model.Type.VoiceBalance.Right;
			return true;
		}
		if (text == StringTable.GetString(1522926761))
		{
			value = Aspose.Css.Model.Type.VoiceBalance.Leftwards;
			return true;
		}
		if (text == StringTable.GetString(1522926745))
		{
			value = Aspose.Css.Model.Type.VoiceBalance.Rightwards;
			return true;
		}
		throw new ArgumentException(StringTable.GetString(1522930929));
	}
}

/// <summary>
/// Reads a JPEG-compressed tiled page. A tile rasterizer works out the tiles a rectangle needs and
/// gets the pixels from this object, which decodes each tile separately.
/// </summary>
internal sealed class TiffTiledPageLoader : StateHolder2, IPixelSource, IHistogramSource
{
	private readonly IPartialArgb32PixelLoader dataLoader;

	private readonly TiffStreamReader streamReader;

	private readonly ulong[] offsets;

	private readonly byte[] jpegTables;

	private readonly TiffPhotometrics photometric;

	private readonly int imageWidth;

	private readonly int tileWidth;

	private readonly int tileHeight;

	private readonly TiffPartialLoader tiffImageFileDirectory;

	public TiffTiledPageLoader(TiffPartialLoader tiffImageFileDirectory, TiffStreamReader streamReader, IPartialArgb32PixelLoader dataLoader, byte[] jpegTables)
	{
		this.streamReader = streamReader;
		this.dataLoader = dataLoader;
		this.jpegTables = jpegTables;
		this.offsets = tiffImageFileDirectory.Offsets;
		this.imageWidth = tiffImageFileDirectory.ImageWidth;
		this.tileWidth = tiffImageFileDirectory.TileWidth;
		this.tileHeight = tiffImageFileDirectory.TileHeight;
		this.photometric = tiffImageFileDirectory.Options.Photometric;
		this.tiffImageFileDirectory = tiffImageFileDirectory;
	}

	/// <summary>
	/// Hands the rectangle to a new rasterizer built from the page width and tile size, passing
	/// this object as its tile source.
	/// </summary>
	public void LoadTiles(Rectangle rectangle)
	{
		TileRasterizer rasterizer = new TileRasterizer(this.imageWidth, this.tileWidth, this.tileHeight, this.dataLoader);
		rasterizer.RenderTiles(rectangle, this);
	}

	/// <summary>
	/// Decodes the tile at offsets[tileIndex] and delivers the rowsData window of it, shifted to
	/// the tile's page origin. Example: column 2, row 1 with 256x256 tiles gives origin (512, 256).
	/// </summary>
	public int[] GetHistogram(int tileIndex, int column, int row, Rectangle rowsData)
	{
		int x = column * this.tileWidth;
		int y = row * this.tileHeight;
		JpegLoadOptions jpegLoadOptions = new JpegLoadOptions();
		jpegLoadOptions.SetColorMode(PhotometricMapper.GetColorMode(this.photometric));
		if (this.jpegTables != null)
		{
			using (BigEndianWriter3 entropyReader = new BigEndianWriter3(new MemoryStream(this.jpegTables), true))
			using (BigEndianWriter3 quantReader = new BigEndianWriter3(new MemoryStream(this.jpegTables), true))
			{
				EntropyTable[] entropyTables = JpegDecoder.ReadEntropyTables(entropyReader);
				QuantizationTable[] quantTables = JpegDecoder.ReadQuantTables(quantReader);
				jpegLoadOptions.SetEntropyTables(entropyTables);
				jpegLoadOptions.SetQuantizationTables(quantTables);
			}
		}
		long offset = (long)this.offsets[tileIndex];
		StreamContainer streamContainer = this.streamReader.ToStreamContainer(offset);
		try
		{
			// ContextData and the progress handler are taken together from the progress source and
			// stay null when there is none.
			object contextData = null;
			ProgressEventHandler progressEventHandler = null;
			if (this.tiffImageFileDirectory.GetProgressSource() != null)
			{
				contextData = this.tiffImageFileDirectory.GetProgressSource().ContextData;
				progressEventHandler = this.tiffImageFileDirectory.GetProgressSource().ProgressEventHandler;
			}
			jpegLoadOptions.ContextData = contextData;
			jpegLoadOptions.ProgressEventHandler = progressEventHandler;
			JpegState jpegState = JpegImageLoader2.ParseJpegStructure(streamContainer, jpegLoadOptions, this.photometric == TiffPhotometrics.MinIsWhite, State);
			try
			{
				// The color model takes settings from the TIFF directory before pixels are loaded,
				// so the directory's options apply to the JPEG data.
				jpegState.GetColorModel().ApplyDirectory(this.tiffImageFileDirectory);
				OffsetWindowPixelLoader partialPixelLoader = new OffsetWindowPixelLoader(new Point(x, y), rowsData, this.dataLoader);
				jpegState.GetColorModel().LoadPartialArgb32Pixels(rowsData, partialPixelLoader);
			}
			finally
			{
				if (jpegState.GetExifData() != null && jpegState.GetExifData().Thumbnail != null)
				{
					jpegState.GetExifData().Thumbnail.Dispose();
				}
				if (jpegState.GetJfifData() != null && jpegState.GetJfifData().Thumbnail != null)
				{
					jpegState.GetJfifData().Thumbnail.Dispose();
				}
			}
		}
		finally
		{
			if (streamContainer != null)
			{
				streamContainer.Dispose();
			}
		}
		// Pixels reach the loader as a side effect; the returned array is always null.
		return null;
	}

	/// <summary>
	/// Forwards tile pixels to the page loader using a fixed window and the tile origin, not the
	/// region it receives.
	/// </summary>
	private sealed class OffsetWindowPixelLoader : IPartialArgb32PixelLoader
	{
		private readonly Point point;

		private readonly IPartialArgb32PixelLoader partialPixelLoader;

		private Rectangle rectangle;

		public OffsetWindowPixelLoader(Point point1, Rectangle rectangle, IPartialArgb32PixelLoader partialPixelLoader)
		{
			this.point = point1;
			this.partialPixelLoader = partialPixelLoader;
			this.rectangle = rectangle;
		}

		/// <summary>
		/// The incoming region and points are not used. The tile origin is added to the stored
		/// window field, and the points passed on are the origin and the origin plus the window
		/// size.
		/// </summary>
		public void Process(Rectangle args, int[] location, Point pointB, Point pointC)
		{
			this.rectangle.X += this.point.X;
			this.rectangle.Y += this.point.Y;
			this.partialPixelLoader.Process(this.rectangle, location, this.point, new Point(this.point.X + this.rectangle.Width, this.point.Y + this.rectangle.Height));
		}
	}
}

/// <summary>
/// Image-load exception that records the grammar symbol it belongs to.
/// </summary>
internal class ContextualElement : ImageLoadException
{
	public GrammarSymbol owner;

	public ContextualElement()
	{
	}

	public ContextualElement(GrammarSymbol owner, IIndexProvider indexProvider) : base(indexProvider)
	{
		this.owner = owner;
	}

	public override string ToString()
	{
		// The message joins table strings, the computed error code and the owner; a null owner
		// adds nothing.
		return StringTable.GetString(1522930402) + ComputeErrorCode().ToString() + StringTable.GetString(1522930176) + owner?.ToString() + StringTable.GetString(1522931795);
	}
}

/// <summary>
/// Maps ClearType members to keyword strings and back; the Left, Right and None keywords share
/// string ids with the other converters here.
/// </summary>
internal sealed class ClearTypeConverter : EnumConverterBase<Aspose.Css.Model.Type.ClearType>
{
	public override string ToString(Aspose.Css.Model.Type.ClearType value)
	{
		switch (value)
		{
			case Aspose.Css.Model.Type.ClearType.Both:
				return StringTable.GetString(1522926669);
			case Aspose.Css.Model.Type.ClearType.Left:
				return StringTable.GetString(1522928303);
			case Aspose.Css.Model.Type.ClearType.None:
				return StringTable.GetString(1522926715);
			case Aspose.Css.Model.Type.ClearType.Right:
				return StringTable.GetString(1522928272);
			default:
				throw new ArgumentException(StringTable.GetString(1522930929));
		}
	}

	/// <summary>
	/// Lowercases the input before comparing; unknown text throws ArgumentException instead of
	/// returning false.
	/// </summary>
	public override bool TryParse(string val, out Aspose.Css.Model.Type.ClearType value)
	{
		string text = val.ToLower();
		if (text == StringTable.GetString(1522926669))
		{
			value = Aspose.Css.Model.Type.ClearType.Both;
			return true;
		}
		if (text == StringTable.GetString(1522928303))
		{
			value = Aspose.Css.Model.Type.ClearType.Left;
			return true;
		}
		if (text == StringTable.GetString(1522926715))
		{
			value = Aspose.Css.Model.Type.ClearType.None;
			return true;
		}
		if (text == StringTable.GetString(1522928272))
		{
			value = Aspose.Css.Model.Type.ClearType.Right;
			return true;
		}
		throw new ArgumentException(StringTable.GetString(1522930929));
	}
}

/// <summary>
/// Maps PagePolicy members to keyword strings and back; unknown text in either direction throws
/// ArgumentException.
/// </summary>
internal sealed class PagePolicyConverter : EnumConverterBase<Aspose.Css.Model.Type.PagePolicy>
{
	public override string ToString(Aspose.Css.Model.Type.PagePolicy value)
	{
		switch (value)
		{
			case Aspose.Css.Model.Type.PagePolicy.Start:
				return StringTable.GetString(1522940283);
			case Aspose.Css.Model.Type.PagePolicy.First:
				return StringTable.GetString(1522940232);
			case Aspose.Css.Model.Type.PagePolicy.Last:
				return StringTable.GetString(1522940220);
			default:
				throw new ArgumentException(StringTable.GetString(1522930929));
		}
	}

	public override bool TryParse(string val, out Aspose.Css.Model.Type.PagePolicy value)
	{
		string text = val.ToLower();
		if (text == StringTable.GetString(1522940283))
		{
			value = Aspose.Css.Model.Type.PagePolicy.Start;
			return true;
		}
		if (text == StringTable.GetString(1522940232))
		{
			value = Aspose.Css.Model.Type.PagePolicy.First;
			return true;
		}
		if (text == StringTable.GetString(1522940220))
		{
			value = Aspose.Css.Model.Type.PagePolicy.Last;
			return true;
		}
		throw new ArgumentException(StringTable.GetString(1522928160));
	}
}

/// <summary>
/// Sets the layer index of layer-indexed CDR objects from a 16-bit record value; other object types
/// are left unchanged.
/// </summary>
internal sealed class CdrPositionAdjuster : RecordProcessorBase
{
	protected override void ProcessRecord(CdrBinaryReader reader, CdrReader cdrReader, CdrObject cdrObject, int length)
	{
		LayerIndexedObject layerObject = cdrObject as LayerIndexedObject;
		if (layerObject == null)
		{
			return;
		}
		// Halves with integer division and subtracts one: 6 gives 2, 5 gives 1, and 0 gives -1.
		layerObject.LayerIndex = reader.ReadInt16() / 2 - 1;
	}
}

/// <summary>
/// Plays WMF records until it finds a StretchDib record and keeps its DIB, wrapped as a bitmap, as
/// thumbnail bytes.
/// </summary>
internal sealed class ThumbnailDataReader : EmfPlusRecordPlayer
{
	private byte[] thumbnailData;

	/// <summary>
	/// Window origin and extent records return true; StretchDib and every other record return
	/// false. ThumbnailData stays null if no StretchDib is seen.
	/// </summary>
	protected override bool DispatchRecord(WmfRecordType code, int dataLength)
	{
		if (code == WmfRecordType.SetWindowOrg || code == WmfRecordType.SetWindowExt)
		{
			return true;
		}
		if (code == WmfRecordType.StretchDib)
		{
			// Skips the 22 bytes of record parameters before the DIB, so the bitmap data is the
			// remaining dataLength - 22 bytes.
			GetReader().BaseStream.Position += 22L;
			int size = dataLength - 22;
			thumbnailData = ImageFormatDetector.WrapDibAsBitmap((BinaryReader)GetReader(), size);
			return false;
		}
		return false;
	}

	internal byte[] ThumbnailData()
	{
		return thumbnailData;
	}
}

/// <summary>
/// Chooses the block codec for a tag type signature.
/// </summary>
internal sealed class ContainerFormatFactory
{
	public static BlockCodec CreateFormat(HeaderMagic dataType)
	{
		switch (dataType)
		{
			case HeaderMagic.Pelvilia:
				return new ColorRecord();
			case HeaderMagic.Curve:
				return new CurveBlock();
			case HeaderMagic.ParametricCurve:
				return new ParametricCurveBlock();
			case HeaderMagic.LutAToB:
				return new LutAToBBlock();
			case HeaderMagic.LutBToA:
				return new LutBToABlock();
			case HeaderMagic.Lut16:
				return new HeaderReader();
			case HeaderMagic.Lut8:
				return new ColorMatrixBlock();
			case HeaderMagic.Signature:
				return new HeaderRecord3();
			// Both signatures use the fixed-point array block.
			case HeaderMagic.ChromaticAdaptation:
			case HeaderMagic.S15Fixed16Array:
				return new Fixed16ArrayBlock();
			default:
				// Unknown types fail with NotSupportedException, and the message shows the type as
				// a signature string.
				throw new NotSupportedException(string.Format(StringTable.GetString(1522888337), ColorMath.ToSignatureString(dataType)));
		}
	}
}

/// <summary>
/// A border style property with ten keywords mapped to their CSS values; not inherited, with None
/// as its initial value.
/// </summary>
internal sealed class BorderStyleProperty : PropertyBase
{
	private static NamedDictionary<ValueCodeBase> validValues;

	static BorderStyleProperty()
	{
		validValues = new NamedDictionary<ValueCodeBase>();
		validValues.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.None);
		validValues.Set(StringTable.GetString(1522927486), CssValues.CssValueSet.Hidden);
		validValues.Set(StringTable.GetString(1522927587), CssValues.CssValueSet.Dotted);
		validValues.Set(StringTable.GetString(1522927612), CssValues.CssValueSet.Dashed);
		validValues.Set(StringTable.GetString(1522927511), CssValues.CssValueSet.Solid);
		validValues.Set(StringTable.GetString(1522927574), CssValues.CssValueSet.Double);
		validValues.Set(StringTable.GetString(1522927557), CssValues.CssValueSet.Groove);
		validValues.Set(StringTable.GetString(1522927523), CssValues.CssValueSet.Ridge);
		validValues.Set(StringTable.GetString(1522927560), CssValues.CssValueSet.Inset);
		validValues.Set(StringTable.GetString(1522927548), CssValues.CssValueSet.Outset);
	}

	public override string Name()
	{
		return StringTable.GetString(1522937754);
	}

	public override CssProperty2 ResetMode()
	{
		return CssProperty2.BorderTopStyle;
	}

	public override bool IsInherited()
	{
		return false;
	}

	public override ValueCodeBase InitialValue()
	{
		return CssValues.CssValueSet.None;
	}

	public override NamedDictionary<ValueCodeBase> ValidValues()
	{
		return validValues;
	}

	public override ValueCodeBase ResolveValue(StyleNode node, StyleResolver resolver, string propertyName, StyleScope scope, ValueCodeBase value, int index)
	{
		// The Initial value is compared by reference with the shared instance and resolves
		// straight to None without consulting the base.
		if ((object)value == (object)CssValues.CssValueSet.Initial)
		{
			return CssValues.CssValueSet.None;
		}
		return base.ResolveValue(node, resolver, propertyName, scope, value, index);
	}
}

/// <summary>
/// A growable char buffer whose arrays come from and return to an array provider. As a struct it
/// must be used by reference or through one variable, or copies will share and return the same
/// array.
/// </summary>
[ByteValue(2)]
internal struct CharBuffer
{
	private char[] buffer;

	private int position;

	/// <summary>
	/// Gets an initial array of at least size chars from the provider; position starts at 0.
	/// </summary>
	public CharBuffer(IArrayProvider<char> arrMgr, int size) : this(CharBufferHelper.ReadChars(arrMgr, size))
	{
	}

	private CharBuffer(char[] buffer)
	{
		this.buffer = buffer;
		this.position = 0;
	}

	/// <summary>
	/// Returns the count of chars written, not the capacity of the array.
	/// </summary>
	public int Length()
	{
		return this.position;
	}

	public void SetLength(int value)
	{
		this.position = value;
	}

	public bool IsNull()
	{
		return this.buffer == null;
	}

	/// <summary>
	/// Grows only when the array is full; growth doubles the needed size, so appending at position
	/// 8 of an 8-char array gets an array of 18.
	/// </summary>
	public void Append(IArrayProvider<char> arrMgr, char c)
	{
		if (this.position == this.buffer.Length)
		{
			this.EnsureCapacity(arrMgr, 1);
		}
		this.buffer[this.position++] = c;
	}

	[ByteValue(1)]
	public void Append([DataTag(2)] IArrayProvider<char> arrMgr, char[] chars, int pos, int count)
	{
		// Grows when the chars would reach or pass the array's end. Example: position 10, count 6,
		// length 16 gives 16 >= 16, so a 32-char array is taken.
		if (this.position + count >= this.buffer.Length)
		{
			this.EnsureCapacity(arrMgr, count);
		}
		Array.Copy(chars, pos, this.buffer, this.position, count);
		this.position += count;
	}

	/// <summary>
	/// Returns the array to the provider and resets the position. A second call is harmless because
	/// the null check skips the return.
	/// </summary>
	public void Release(IArrayProvider<char> arrMgr)
	{
		if (this.buffer != null)
		{
			CharBufferHelper.WriteChars(arrMgr, this.buffer);
			this.buffer = null;
		}
		this.position = 0;
	}

	/// <summary>
	/// Takes a new array twice the required size, copies the used part, and gives the old array
	/// back to the provider.
	/// </summary>
	private void EnsureCapacity(IArrayProvider<char> arrMgr, int additionalSize)
	{
		char[] array = CharBufferHelper.ReadChars(arrMgr, (this.position + additionalSize) * 2);
		if (this.buffer != null)
		{
			Array.Copy(this.buffer, array, this.position);
			CharBufferHelper.WriteChars(arrMgr, this.buffer);
		}
		this.buffer = array;
	}

	[ByteValue(1)]
	public override string ToString()
	{
		return this.Substring(0, this.position);
	}

	[ByteValue(1)]
	public string Substring(int startIndex, int size)
	{
		// Builds a string from the raw array with no check against Length, so the range must lie
		// within the chars written.
		return new string(this.buffer, startIndex, size);
	}

	/// <summary>
	/// Returns the live array, which may be longer than Length and is replaced on growth or nulled
	/// by Release.
	/// </summary>
	public char[] GetBuffer()
	{
		return this.buffer;
	}
}

internal sealed class NoOpHelper
{
	internal static void DoNothing()
	{
	}
}

internal class ReservedStub : SerializedSettings
{
}
