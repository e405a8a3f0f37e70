/*
 * Holds several independent internal helpers for a spreadsheet library: a writer that packs a
 * workbook into an entry-based archive, a plain label record, a field-arithmetic context with a
 * packed point table, a digest wrapper chosen by algorithm name, a fixed-geometry connector shape,
 * a tree of object identifiers, the fill and line styles of a chart shape, a length-prefixed name
 * record, and a counter that yields the next value of a filled series. None of these classes uses
 * another of them directly. StepCounter needs its state set up by Parse and ComputeIncrement
 * before Next is called.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;

/// <summary>
/// Writes a workbook as a sequence of archive entries: fixed entries first, then one or more
/// entries per sheet, then the statement, summary and index entries.
/// </summary>
internal sealed class PackageWriter : WriterBase, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Workbook workbook;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private EpubHandler options;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ArchiveWriter archive;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static string InstanceId = Guid.NewGuid().ToString();

	/// <summary>
	/// Formulas are recalculated before anything is stored, so the written values are current.
	/// Options that are not already an EpubHandler are wrapped in one.
	/// </summary>
	public PackageWriter(Workbook workbook, SaveOptions saveOptions)
	{
		workbook.CalculateFormulas(true);
		MessageHelper.Publish(workbook.GetWorksheets());
		this.workbook = workbook;
		options = ((saveOptions as EpubHandler) ?? new EpubHandler(saveOptions));
	}

	public void WriteTo(Stream stream)
	{
		WriteEntries(stream);
	}

	/// <summary>
	/// A fresh handler bound to a ResourceCache is passed to each sheet writer, so the parts that
	/// sheet embeds collect in the cache and are emptied into the archive right after that sheet.
	/// </summary>
	internal void WriteEntries(Stream stream)
	{
		Host host = null;
		ResourceCache resources = new ResourceCache();
		Encoding encoding = options.GetEncoding() ?? Encoding.UTF8;
		EpubHandler handler = new EpubHandler(options);
		handler.SetProfile(resources);
		host = new Host(workbook, null, handler);
		archive = new ArchiveWriter(stream);
		// Entries are stored without compression.
		archive.SetEntryMode(ByteValue2.Always);
		archive.SetCompressionLevel(CompressionLevel.None);
		archive.PutNextEntry(StringPool.Lookup(-187815828)).SetModified(DateTime.Now);
		StreamWriter streamWriter = new StreamWriter(archive, encoding);
		// The fixed text is flushed before the next entry opens, so its bytes land in the first
		// entry and not in the second.
		streamWriter.Write(StringPool.Lookup(-187815811));
		streamWriter.Flush();
		archive.PutNextEntry(StringPool.Lookup(-187815850));
		// The attribute output is built in memory and copied in one write once it is complete.
		MemoryStream memoryStream = new MemoryStream();
		CodeWriter codeWriter = new CodeWriter(memoryStream, encoding, options.GetFormatting());
		new AttributeWriter(host);
		AttributeWriter attributeWriter = new AttributeWriter(host);
		attributeWriter.Write(codeWriter);
		archive.Write(memoryStream.ToArray(), 0, (int)memoryStream.Length);
		archive.Flush();
		// Created before the sheet loop because the loop adds every linked part's file path to it,
		// and it is saved only after all sheets are done.
		SummaryReportWriter summaryWriter = new SummaryReportWriter(workbook);
		for (int i = 0; i < host.Sheets.Length; i++)
		{
			int firstIndex = -1;
			// WriteElement fills the resource cache as a side effect, and its return value names
			// the sheet's main entry.
			string text = new DocumentPartWriter2(host, i, handler).WriteElement(handler);
			// Loops over Data but reads Parts with the same index, so the two lists must stay the
			// same length and in step.
			for (int j = 0; j < resources.Data.Count; j++)
			{
				EmbeddedPart part = resources.Parts[j];
				// Each linked part gets its own entry named after the file name only, with the
				// directory part of the path dropped.
				if (part.IsLinked)
				{
					archive.PutNextEntry(StringPool.Lookup(-187815893) + Path.GetFileName(part.FilePath));
					byte[] array = resources.Data[j];
					archive.Write(array, 0, array.Length);
					summaryWriter.FilePaths.Add(part.FilePath);
				}
				else if (firstIndex == -1)
				{
					// Only the first non-linked part is written, under the name WriteElement
					// returned. Any later non-linked parts of the same sheet are not stored.
					firstIndex = j;
					byte[] array2 = resources.Data[firstIndex];
					archive.PutNextEntry(StringPool.Lookup(-187815893) + text);
					archive.Write(array2, 0, array2.Length);
				}
			}
			// Emptied so the next sheet does not write this sheet's parts again.
			resources.Clear();
		}
		// These writers run after every sheet has been written, in this order, and Finish closes
		// off the archive last.
		new StatementWriter(workbook)
		{
			Output = host
		}.Save(archive);
		summaryWriter.Source = host;
		summaryWriter.Save(archive);
		new ContentIndexWriter(workbook)
		{
			Source = host
		}.Save(archive);
		archive.Finish();
	}

	public void Close()
	{
		Dispose();
	}

	/// <summary>
	/// Only drops the workbook and option references. The archive and the caller's stream are left
	/// as they are.
	/// </summary>
	public void Dispose()
	{
		workbook = null;
		options = null;
	}
}
/// <summary>
/// A named piece of text with an enabled flag and a tag. ToString returns Text, so list controls
/// show that text.
/// </summary>
internal sealed class LabelInfo
{
	internal bool IsEnabled;

	internal string Tag;

	internal string Name;

	internal string Text;

	internal LabelInfo(bool isEnabled, string name, string text, string tag)
	{
		IsEnabled = isEnabled;
		Name = name;
		Text = text;
		Tag = tag;
	}

	public override string ToString()
	{
		return Text;
	}
}
/// <summary>
/// A field context with a fixed modulus, curve coefficients A and B, an order and a cofactor of
/// one. It creates its elements as FieldElement4 and its points as BinaryCurvePoint, and it accepts
/// only coordinate mode 2.
/// </summary>
internal sealed class LzmaCoder : Base
{
	protected readonly BinaryCurvePoint session;

	/// <summary>
	/// BlockSize reports the bit length of this modulus.
	/// </summary>
	public static readonly BigNumber2 DefaultCodec = FieldElement4.Modulus;

	private static readonly FieldElement2[] unitElements = new FieldElement2[1] { new FieldElement4(BigNumber2.One) };

	public LzmaCoder()
		: base(DefaultCodec)
	{
		// Context returns this point, which is built with null coordinates.
		session = new BinaryCurvePoint(this, null, null);
		// A, B and Order are read from pooled strings decoded into bytes and treated as positive
		// numbers, since the sign argument is 1.
		CoefficientA = CreateElement(new BigNumber2(1, ByteEncoder2.Decode(StringPool.Lookup(-188323474))));
		CoefficientB = CreateElement(new BigNumber2(1, ByteEncoder2.Decode(StringPool.Lookup(-188323489))));
		Order = new BigNumber2(1, ByteEncoder2.Decode(StringPool.Lookup(-188323331)));
		Cofactor = BigNumber2.One;
		CoordinateMode = 2;
	}

	protected override FieldContext CreateInstance()
	{
		return new LzmaCoder();
	}

	public override bool SupportsMode(int mode)
	{
		if (mode == 2)
		{
			return true;
		}
		return false;
	}

	public BigNumber2 GetDefaultCodec()
	{
		return DefaultCodec;
	}

	public override IPoint Context
	{
		get
		{
			return session;
		}
	}

	public override int BlockSize
	{
		get
		{
			return DefaultCodec.BitLength();
		}
	}

	public override FieldElement2 CreateElement(BigNumber2 value)
	{
		return new FieldElement4(value);
	}

	protected internal override IPoint CreatePoint(FieldElement2 x, FieldElement2 y, bool compressed)
	{
		return new BinaryCurvePoint(this, x, y, compressed);
	}

	protected internal override IPoint CreatePoint(FieldElement2 x, FieldElement2 y, FieldElement2[] zs, bool compressed)
	{
		return new BinaryCurvePoint(this, x, y, zs, compressed);
	}

	/// <summary>
	/// Packs the points side by side, ten words each: five words of X followed by five words of Y.
	/// For example, with three points the table has 30 words, and point 1 takes words 10–14 for X
	/// and 15–19 for Y.
	/// </summary>
	public override Buffers CreateLookupTable(IPoint[] points, int offset, int length)
	{
		uint[] table = new uint[length * 5 * 2];
		int position = 0;
		for (int i = 0; i < length; i++)
		{
			IPoint point = points[offset + i];
			BitVectorOps.Copy(((FieldElement4)point.GetX()).Words, 0, table, position);
			position += 5;
			BitVectorOps.Copy(((FieldElement4)point.GetY()).Words, 0, table, position);
			position += 5;
		}
		return new DataStream(this, table, length);
	}

	/// <summary>
	/// Holds a packed table together with its point count and the context that built it.
	/// </summary>
	private sealed class DataStream : DataSourceBase
	{
		private readonly LzmaCoder owner;

		private readonly uint[] table;

		private readonly int count;

		internal DataStream(LzmaCoder owner, uint[] table, int count)
		{
			this.owner = owner;
			this.table = table;
			this.count = count;
		}
	}
}
/// <summary>
/// Wraps one digest, chosen once by algorithm name, and offers one-shot hashing (Transform) as well
/// as incremental hashing (Update followed by Final).
/// </summary>
internal sealed class CipherAdapter
{
	private BlockCipher digest;

	internal CipherAdapter(string algorithm)
	{
		digest = CreateDigest(algorithm);
	}

	/// <summary>
	/// SHA-512, SHA-256 and SHA-1 each accept two names, and MD5 accepts one. A null or unknown
	/// name throws NotSupportedException with the name appended to the message.
	/// </summary>
	private BlockCipher CreateDigest(string algorithm)
	{
		if (algorithm != null)
		{
			if (algorithm == StringPool.Lookup(-187817304) || algorithm == StringPool.Lookup(-187817229))
			{
				return new Sha512Digest();
			}
			if (algorithm == StringPool.Lookup(-187695793) || algorithm == StringPool.Lookup(-187817235))
			{
				return new Sha256Digest();
			}
			if (algorithm == StringPool.Lookup(-187695750) || algorithm == StringPool.Lookup(-187817279))
			{
				return new Sha1Digest();
			}
			if (algorithm == StringPool.Lookup(-187695790))
			{
				return new Md5Digest();
			}
		}
		throw new NotSupportedException(StringPool.Lookup(-187858122) + algorithm);
	}

	/// <summary>
	/// Feeds the whole input to the digest, then copies out a result sized by the digest's own
	/// output length.
	/// </summary>
	internal byte[] Transform(byte[] input)
	{
		digest.WriteBytes(input, 0, input.Length);
		byte[] array = new byte[digest.Length()];
		digest.CopyTo(array, 0);
		return array;
	}

	internal byte[] TransformRange(byte[] input, int offset, int count)
	{
		digest.WriteBytes(input, offset, count);
		byte[] array = new byte[digest.Length()];
		digest.CopyTo(array, 0);
		return array;
	}

	internal void Finish()
	{
		digest.Flush();
	}

	/// <summary>
	/// Adds bytes without producing output. Call Final afterwards to read the digest.
	/// </summary>
	public void Update(byte[] input, int offset, int count)
	{
		digest.WriteBytes(input, offset, count);
	}

	internal byte[] Final()
	{
		byte[] array = new byte[digest.Length()];
		digest.CopyTo(array, 0);
		return array;
	}
}
/// <summary>
/// A connector shape whose path is fixed and is scaled into whatever bounds the render context
/// supplies.
/// </summary>
internal sealed class PathPresetShape : ShapeBase2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] points;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ushort[] commands;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Point[] handles;

	/// <summary>
	/// The points lie in a 21600 by 21600 design space, running from the top-left corner to the
	/// bottom-right corner. The empty handle array gives the shape no adjustment handles.
	/// </summary>
	static PathPresetShape()
	{
		Point[] array = new Point[4]
		{
			new Point(0, 0),
			new Point(10800, 0),
			new Point(21600, 10800),
			new Point(21600, 21600)
		};
		ushort[] array2 = new ushort[2] { 8193, 32768 };
		points = array;
		commands = array2;
		handles = new Point[0];
	}

	internal override void Render()
	{
		// The bounds are cut to whole units before the rectangle and the drawing are built.
		int left = (int)RenderContext.GetLeft();
		int top = (int)RenderContext.GetTop();
		int width = (int)RenderContext.GetWidth();
		int height = (int)RenderContext.GetHeight();
		RectangleF rectangle = new RectangleF(left, top, width, height);
		ShapeGeometry3 geometry = new ShapeGeometry3(points, commands, null, null, null, 21600, 21600, int.MinValue, int.MinValue, handles);
		ShapeDrawing drawing = new ShapeDrawing(ShapeKind5.CurvedConnector2, left, top, width, height, RenderContext.GetFillInfo().GetForeground(), RenderContext.GetFillInfo().GetBackground(), RenderContext.GetLineInfo().GetFormat(), geometry);
		// Rotation, flip and text frame are set before Draw so the output reflects them.
		drawing.SetRotation((float)RenderContext.GetRotation());
		drawing.SetFlipMode(RenderContext.GetFlipMode());
		drawing.SetTextFrame(RenderContext.GetTextFrame());
		drawing.Draw(Canvas3, RenderContext, rectangle);
	}
}
/// <summary>
/// A static tree of object identifiers, each made by branching from its parent. Static fields
/// initialise in the order they are written, so a parent must stay above its children: moving one
/// below would call Branch on null.
/// </summary>
internal abstract class RegistryPaths
{
	public static readonly ObjectIdentifier RootKey = new ObjectIdentifier(StringPool.Lookup(-188348233));

	public static readonly ObjectIdentifier BaseKey = RootKey.Branch(StringPool.Lookup(-187720485));

	/// <summary>
	/// ProductKey, VersionKey and HistoryKey use the same pooled component as BaseKey, so that one
	/// component repeats at different depths of the tree.
	/// </summary>
	public static readonly ObjectIdentifier ProductKey = BaseKey.Branch(StringPool.Lookup(-187720485));

	public static readonly ObjectIdentifier VersionKey = ProductKey.Branch(StringPool.Lookup(-187720485));

	public static readonly ObjectIdentifier OptionsKey = ProductKey.Branch(StringPool.Lookup(-187711090));

	public static readonly ObjectIdentifier ViewKey = ProductKey.Branch(StringPool.Lookup(-187771430));

	public static readonly ObjectIdentifier LayoutKey = ProductKey.Branch(StringPool.Lookup(-187771486));

	public static readonly ObjectIdentifier StyleKey = ProductKey.Branch(StringPool.Lookup(-187771478));

	public static readonly ObjectIdentifier CacheKey = ProductKey.Branch(StringPool.Lookup(-187769318));

	public static readonly ObjectIdentifier HistoryKey = CacheKey.Branch(StringPool.Lookup(-187720485));
}
/// <summary>
/// Holds the fill and line styles of a chart shape. When the colour source is Linked, the fill
/// getters return the line values instead.
/// </summary>
internal sealed class ShapeFormat : IFillProvider
{
	[TrackedAttribute]
	private FillFormatCore core;

	[TrackedAttribute]
	private Workbook workbook;

	private FormatCode2 colorSource;

	internal byte[] buffer;

	internal CellColor fillStyle;

	internal CellColor lineStyle;

	internal ShapeFormat(FillFormatCore core, Workbook workbook)
	{
		this.core = core;
		this.workbook = workbook;
		fillStyle = new CellColor(true);
		lineStyle = new CellColor(true);
	}

	/// <summary>
	/// Returns null when there is no core, and otherwise the parent of the core's owner.
	/// </summary>
	internal object GetOwner()
	{
		if (core == null)
		{
			return null;
		}
		return core.Owner.Parent;
	}

	/// <summary>
	/// Finds the chart either through a CellFormat8 owner or through a CellData owner that is
	/// attached. In every other case it returns null.
	/// </summary>
	internal ChartItem GetChart()
	{
		object owner = GetOwner();
		if (owner == null)
		{
			return null;
		}
		if (owner is CellFormat8)
		{
			return ((CellFormat8)owner).GetOwner();
		}
		if (owner is CellData)
		{
			CellData cellData = (CellData)owner;
			if (cellData.IsAttached())
			{
				return (ChartItem)cellData.GetOwner().GetItem();
			}
		}
		return null;
	}

	public FormatCode2 ColorSource()
	{
		return colorSource;
	}

	public void SetColorSource(FormatCode2 source)
	{
		colorSource = source;
	}

	public Color FillColor()
	{
		if (ColorSource() == FormatCode2.Linked)
		{
			return LineColor();
		}
		return fillStyle.GetColor(workbook, GetChart());
	}

	/// <summary>
	/// Every colour or format setter refreshes a CellFormat8 owner so that it sees the change. The
	/// width setters further down do not.
	/// </summary>
	public void SetFillColor(Color color)
	{
		fillStyle.SetValue(ColorModel.Rgb, color.ToArgb());
		if (GetOwner() is CellFormat8)
		{
			((CellFormat8)GetOwner()).Refresh();
		}
	}

	/// <summary>
	/// Returns the style that fill reads actually use: the line style when the source is Linked,
	/// otherwise the fill style.
	/// </summary>
	internal CellColor LineStyleValue()
	{
		if (ColorSource() == FormatCode2.Linked)
		{
			return lineStyle;
		}
		return fillStyle;
	}

	public Fill3 FillFormat()
	{
		if (ColorSource() == FormatCode2.Linked)
		{
			return LineFormat();
		}
		return new Fill3(workbook, fillStyle);
	}

	public void SetFillFormat(Fill3 fill)
	{
		fillStyle = fill.Style;
		if (GetOwner() is CellFormat8)
		{
			((CellFormat8)GetOwner()).Refresh();
		}
	}

	public Color LineColor()
	{
		return lineStyle.GetColor(workbook, GetChart());
	}

	public void SetLineColor(Color color)
	{
		lineStyle.SetValue(ColorModel.Rgb, color.ToArgb());
		if (GetOwner() is CellFormat8)
		{
			((CellFormat8)GetOwner()).Refresh();
		}
	}

	public Fill3 LineFormat()
	{
		return new Fill3(workbook, lineStyle);
	}

	public void SetLineFormat(Fill3 fill)
	{
		lineStyle = fill.Style;
		if (GetOwner() is CellFormat8)
		{
			((CellFormat8)GetOwner()).Refresh();
		}
	}

	/// <summary>
	/// The raw and double accessors read and write the same line-style width through CellColor, in
	/// two different units.
	/// </summary>
	internal int LineWidthRaw()
	{
		return CellColor.GetRawWidth(lineStyle);
	}

	internal void SetLineWidthRaw(int width)
	{
		lineStyle = CellColor.WithRawWidth(lineStyle, width);
	}

	public double LineWidth()
	{
		return CellColor.GetWidth(lineStyle);
	}

	public void SetLineWidth(double width)
	{
		lineStyle = CellColor.WithWidth(lineStyle, width);
	}

	internal int FillWidthRaw()
	{
		return CellColor.GetRawWidth(fillStyle);
	}

	internal void SetFillWidthRaw(int width)
	{
		fillStyle = CellColor.WithRawWidth(fillStyle, width);
	}

	public double FillWidth()
	{
		return CellColor.GetWidth(fillStyle);
	}

	public void SetFillWidth(double width)
	{
		fillStyle = CellColor.WithWidth(fillStyle, width);
	}

	internal override void CopyFrom(IFillProvider source, CopyContext context)
	{
		CopyFrom((ShapeFormat)source, context);
	}

	/// <summary>
	/// An indexed colour is turned into RGB, using the source workbook's palette, when the two
	/// workbooks differ, so the copy keeps the colour it had in its source. Within the same
	/// workbook the style is copied as it is.
	/// </summary>
	internal void CopyFrom(ShapeFormat source, CopyContext context)
	{
		colorSource = source.colorSource;
		if (source.fillStyle.GetModel() == ColorModel.Indexed)
		{
			if (source.workbook != workbook)
			{
				fillStyle.SetValue(ColorModel.Rgb, source.fillStyle.ToArgb(source.workbook));
			}
			else
			{
				fillStyle.CopyFrom(source.fillStyle);
			}
		}
		else
		{
			fillStyle.CopyFrom(source.fillStyle);
		}
		if (source.lineStyle.GetModel() == ColorModel.Indexed && source.workbook != workbook)
		{
			lineStyle.SetValue(ColorModel.Rgb, source.lineStyle.ToArgb(source.workbook));
		}
		else
		{
			lineStyle.CopyFrom(source.lineStyle);
		}
	}

	/// <summary>
	/// Compares the colour source and both styles. Which workbook each format belongs to is not
	/// part of the comparison.
	/// </summary>
	internal bool IsEqual(ShapeFormat other)
	{
		if (colorSource != other.colorSource)
		{
			return false;
		}
		if (!fillStyle.IsEqual(other.fillStyle))
		{
			return false;
		}
		if (!lineStyle.IsEqual(other.lineStyle))
		{
			return false;
		}
		return true;
	}

	internal override FillKind2 Kind
	{
		get
		{
			return FillKind2.Shape;
		}
	}
}
/// <summary>
/// Builds record 359 from a definition's names: a 4-byte count followed by each name.
/// </summary>
internal sealed class EncodedStringList : RecordBase3
{
	internal EncodedStringList(NameDefinition definition)
	{
		RecordType = 359;
		int count = definition.GetNames().Length;
		// The buffer is sized at 4 bytes plus, for each name, 2 bytes per character and 4 more.
		// For the names "A" and "BC" that gives 4 + 6 + 8 = 18.
		int size = 4;
		for (int i = 0; i < count; i++)
		{
			size += definition.GetNames()[i].Length * 2 + 4;
		}
		Data = new byte[size];
		Array.Copy(BitConverter.GetBytes(count), 0, Data, 0, 4);
		int offset = 4;
		for (int j = 0; j < count; j++)
		{
			// WriteString returns the offset just past the name it wrote, which chains the writes
			// together.
			offset = BinaryCodec.WriteString(Data, offset, definition.GetNames()[j]);
		}
	}
}
/// <summary>
/// Produces the successive values of a filled series from a seed parsed by Parse. The series counts
/// down when descending is set.
/// </summary>
internal sealed class StepCounter
{
	internal SpanKind kind;

	internal Gap formatter;

	internal double increment;

	internal string prefix;

	internal double value;

	internal CellEditor options;

	internal CellRange6 direction;

	internal int Count = 1;

	internal bool descending;

	internal StepCounter(bool isDescending)
	{
		direction = CellRange6.Down;
		descending = isDescending;
	}

	/// <summary>
	/// Text seeds get no increment, so it stays 0. A whole-number date steps one day, and a date
	/// with a time part steps one hour (1/24).
	/// </summary>
	internal void ComputeIncrement()
	{
		switch (kind)
		{
		case SpanKind.TextWithNumber:
			increment = 1.0;
			break;
		case SpanKind.Date:
			if (value == (int)value)
			{
				increment = 1.0;
				break;
			}
			increment = 1.0 / 24.0;
			break;
		case SpanKind.Number:
		{
			if (value == (int)value)
			{
				increment = 1.0;
				break;
			}
			// A fractional seed steps by its last decimal place. For 2.25 the text "2.25" has its
			// point at index 1, so 4 − 1 − 1 = 2 decimals and the increment is 0.01.
			string text = StringConverter.DoubleToInvariantText(value);
			int pointIndex = text.IndexOf('.');
			int decimals = text.Length - pointIndex - 1;
			increment = 1.0;
			for (int i = 0; i < decimals; i++)
			{
				increment /= 10.0;
			}
			break;
		}
		}
	}

	/// <summary>
	/// Scans back from the end over trailing digits. With no trailing digits the seed is Text, with
	/// only digits it is Number, and otherwise it is a prefix followed by a number. A null text
	/// returns null and leaves the counter unchanged.
	/// </summary>
	internal static StepCounter Parse(StepCounter counter, string text)
	{
		if (text == null)
		{
			return null;
		}
		char[] chars = text.ToCharArray();
		int index = chars.Length - 1;
		bool isDigit = true;
		while (index >= 0)
		{
			switch (chars[index])
			{
			default:
				isDigit = false;
				break;
			case '0':
			case '1':
			case '2':
			case '3':
			case '4':
			case '5':
			case '6':
			case '7':
			case '8':
			case '9':
				break;
			}
			if (!isDigit)
			{
				break;
			}
			index--;
		}
		// An empty string lands here too, because index and chars.Length − 1 are both −1, so it
		// becomes Text with an empty prefix.
		if (index == chars.Length - 1)
		{
			counter.kind = SpanKind.Text;
			counter.prefix = text;
			return counter;
		}
		if (index == -1)
		{
			counter.kind = SpanKind.Number;
			counter.value = StringConverter.ParseDouble(text);
			return counter;
		}
		// For "Item12" the scan stops at 'm' (index 3), giving the prefix "Item" and the value 12.
		// For "-5" the '-' becomes the prefix.
		counter.kind = SpanKind.TextWithNumber;
		counter.prefix = text.Substring(0, index + 1);
		string digits = text.Substring(index + 1);
		counter.value = StringConverter.ParseDouble(digits);
		return counter;
	}

	/// <summary>
	/// A formatter, if one is set, takes over completely. Otherwise the value moves by one
	/// increment and is returned in the form its kind needs. Text returns null.
	/// </summary>
	internal object Next()
	{
		if (formatter != null)
		{
			return formatter.NextValue(this);
		}
		switch (kind)
		{
		case SpanKind.TextWithNumber:
		{
			double nextValue = value + (descending ? (0.0 - increment) : increment);
			value = nextValue;
			// The number is appended in its default string form, so "Item007" counts on as
			// "Item8", "Item9" and so on.
			return prefix + value;
		}
		case SpanKind.Date:
		{
			double nextDate = value + (descending ? (0.0 - increment) : increment);
			value = nextDate;
			return value;
		}
		case SpanKind.Number:
			value += (descending ? (0.0 - increment) : increment);
			return value;
		default:
			return null;
		}
	}
}
