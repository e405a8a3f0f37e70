/*
 * Groups several independent internal helpers that share no state with one another.
 * ShapeBoundsCalculator2 runs an opcode parser over a drawing and folds each geometric record's
 * transformed points, widened by half the current line width, into a running min/max box. After
 * measuring a record it hands the record to a NodeEmitter, so later records see the updated
 * drawing state. GrowableBuffer2 keeps an array plus a fill count, and PreflightChecker writes a
 * document's built-in and custom properties as a coreProperties XML element. RsaSignatureStream
 * signs and verifies with RSA in the ISO/IEC 9796-2 message-recovery layout: it hashes the whole
 * message, buffers the part that fits in the block, then builds or checks a key-sized block of
 * header, padding, message, hash and trailer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ZenbeMex;
using ZenbeMex.Comparison;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using ZenbeMex.Lists;
using ZenbeMex.Math;
using ZenbeMex.Notes;
using ZenbeMex.Properties;
using ZenbeMex.Replacing;
using ZenbeMex.Rendering;
using ZenbeMex.Tables;
using ZenbeMex.Themes;
using ZenbeMex.XAttr;


/// <summary>
/// The calculator passes itself to the parser as its IEnabled handler, and ProcessNext is the
/// per-record step. Every Include overload ends in Include(PointF, float), which only ever widens
/// the four extremes.
/// </summary>
internal sealed class ShapeBoundsCalculator2 : IEnabled
{
	private readonly OpcodeParser parser;

	private readonly NodeEmitter emitter;

	/// <summary>
	/// The extremes start inverted so that the first included point sets all four. If nothing is
	/// included, CalculateBounds returns a rectangle whose left is float.MaxValue and whose right
	/// is float.MinValue, giving it a negative width.
	/// </summary>
	private float minX = float.MaxValue;

	private float minY = float.MaxValue;

	private float maxX = float.MinValue;

	private float maxY = float.MinValue;

	/// <summary>
	/// The parser and the emitter are built from the same context, so the records being read and
	/// the drawing state being tracked come from one document.
	/// </summary>
	private ShapeBoundsCalculator2(LayoutContext4 context)
	{
		parser = new OpcodeParser(context.Document(), this);
		emitter = new NodeEmitter(context);
	}

	/// <summary>
	/// Each call builds a fresh instance, so bounds from one drawing never leak into the next. The
	/// parser is run exactly once before the box is read.
	/// </summary>
	public static RectangleF CalculateBounds(GeometryBounds bounds, Size size)
	{
		ShapeBoundsCalculator2 calculator = new ShapeBoundsCalculator2(new LayoutContext4(bounds, DefaultOperation.Instance, false, size));
		calculator.parser.Run();
		return RectangleF.FromLTRB(calculator.minX, calculator.minY, calculator.maxX, calculator.maxY);
	}

	bool IEnabled.ProcessNext()
	{
		// The geometry is measured before EmitNode runs below. A record is therefore measured with
		// the transform, pen and origin left by earlier records, not with any change the record
		// itself makes.
		switch (parser.GetCurrent().GetOpcode())
		{
		case LanguageCode.BinaryPayload:
			Include((BinaryPayloadRecord)GetCurrentNode().GetRecord());
			break;
		case LanguageCode.TextRun:
			Include((TextRunRecord)GetCurrentNode().GetRecord());
			break;
		case LanguageCode.PointPair:
			Include((ShapePointPair)GetCurrentNode().GetRecord());
			break;
		case LanguageCode.Dimension:
			Include(((DimensionRecord)GetCurrentNode().GetRecord()).GetSecondValue());
			break;
		case LanguageCode.GridCell:
			Include(((GridCellRecord)GetCurrentNode().GetRecord()).Column());
			break;
		case LanguageCode.ShortField:
			Include(((ShortFieldRecord)GetCurrentNode().GetRecord()).GetRecordValue());
			break;
		case LanguageCode.IndexedField:
			Include(((IndexedFieldRecord)GetCurrentNode().GetRecord()).GetIndex());
			break;
		case LanguageCode.Line:
			Include((LineRecord)GetCurrentNode().GetRecord());
			break;
		case LanguageCode.Frame:
			Include(((FrameRecord4)GetCurrentNode().GetRecord()).GetBounds());
			break;
		case LanguageCode.BoundsRect:
			Include(((BoundsHolder)GetCurrentNode().GetRecord()).Bounds());
			break;
		case LanguageCode.SizeBounds:
			Include(((SizeBounds)GetCurrentNode().GetRecord()).GetBounds());
			break;
		case LanguageCode.PathReference:
			Include(((PathRecord)GetCurrentNode().GetRecord()).GetPath());
			break;
		case LanguageCode.Rectangle:
			Include(((RectRecord)GetCurrentNode().GetRecord()).GetRect());
			break;
		case LanguageCode.Polyline:
			Include(((PolylineGeometry)GetCurrentNode().GetRecord()).GetPoints());
			break;
		case LanguageCode.Polygon:
			Include(((PolygonPathSource)GetCurrentNode().GetRecord()).Polygons());
			break;
		case LanguageCode.ObjectIndex:
		case LanguageCode.ObjectSelect:
		case LanguageCode.ObjectRestore:
			Include(((ResolvableBase)GetCurrentNode().GetRecord()).GetFlags());
			break;
		case LanguageCode.BoundedRecord:
		case LanguageCode.ClipRecord:
		case LanguageCode.RegionRecord:
			Include(((RecordReader3)GetCurrentNode().GetRecord()).GetBounds());
			break;
		case LanguageCode.Header:
			{
				// A non-empty header size replaces everything gathered so far, and this path
				// returns false without emitting the node. For example, a size of (-200, 100)
				// yields bounds 0,0 to 200,100 because of Math.Abs.
				HeaderRecord header = (HeaderRecord)parser.GetCurrent().GetRecord();
				if (!header.GetSize().IsEmpty)
				{
					minX = 0f;
					minY = 0f;
					maxX = Math.Abs(header.GetSize().Width);
					maxY = Math.Abs(header.GetSize().Height);
					return false;
				}
				break;
			}
		}
		// Every record that reaches this line updates the emitter's state, including records that
		// contribute no geometry. The true result is what the parser receives for all of them.
		emitter.EmitNode(parser.GetCurrent());
		return true;
	}

	/// <summary>
	/// The current origin is included as well as the line's points, so a line that starts at the
	/// pen position counts that start. Both go through the transform and get the half-pen margin.
	/// </summary>
	private void Include(LineRecord record)
	{
		Include(GetMeasurer().GetOrigin());
		Include(record.GetPoints());
	}

	private void Include(BinaryPayloadRecord record)
	{
		// Builds the shaped line from the measurer's units, its pen width scaled to those units,
		// its count and the page header metrics. It passes no path and a false parent flag, unlike
		// the TextRun overload.
		Include(record.GetPosition(), record.CreateLine(GetMeasurer().Units, GetMeasurer().GetPen().GetScaledWidth(GetMeasurer().Units), (float)GetMeasurer().GetCount(), GetLayout().GetPageHeader()
			.Metrics(), GetLayout().GetPageHeader().Source()
			.GetThird()), null, false);
	}

	private void Include(TextRunRecord record)
	{
		// The path stays null unless the record reports one, and TextPlacement receives it as is.
		PathData path = null;
		if (record.HasPath())
		{
			path = PathData.FromRecord(record.GetPathSource());
		}
		Include(record.GetPosition(), record.CreateLine(GetMeasurer().Units, GetMeasurer().GetPen().GetScaledWidth(GetMeasurer().Units), (float)GetMeasurer().GetCount(), GetLayout().GetPageHeader()
			.Metrics(), GetLayout().GetPageHeader().Source()
			.GetThird()), path, record.GetParent() != null);
	}

	private void Include(PointF point, ShapedLine line, PathData path, bool hasParent)
	{
		PointF origin = point;
		// When the measurer reports empty, the text is placed at the measurer's origin instead of
		// the record's own position.
		if (GetMeasurer().IsEmpty())
		{
			origin = GetMeasurer().GetOrigin();
		}
		TextPlacement placement = TextPlacement.Create(GetLayout(), line, origin, hasParent, path);
		// These placement points get zero margin and are not passed through the measurer's
		// transform here, unlike the PointF[] overload without a margin.
		Include(placement.GetPoints(), 0f);
	}

	/// <summary>
	/// Applies no transform; each point is widened only by the given margin.
	/// </summary>
	private void Include(PointF[] points, float margin)
	{
		foreach (PointF point in points)
		{
			Include(point, margin);
		}
	}

	private void Include(ShapePointPair pair)
	{
		Include(pair.GetPosition());
	}

	private void Include(PathData path)
	{
		// The path is reduced to its bounding rectangle first, so only that rectangle's corners
		// reach the transform.
		Include(BoundsMeasurer.Measure(path));
	}

	private void Include(int index)
	{
		// The integer is used as an index into the page settings items. The cast throws
		// InvalidCastException if that item is not a ContentMap.
		ContentMap map = (ContentMap)GetLayout().GetPageSettings().GetItem(index);
		Include(map.GetOutline());
	}

	private void Include(RectangleF rect)
	{
		// Passes only two corners, for example rect (10, 20, 30, 40) gives (10, 20) and (40, 60),
		// and each corner is then transformed.
		Include(new PointF[2]
		{
			new PointF(rect.X, rect.Y),
			new PointF(rect.X + rect.Width, rect.Y + rect.Height)
		});
	}

	/// <summary>
	/// Margin added around stroked points. A font line width of 3 gives 1.5, and a null font gives
	/// 0.
	/// </summary>
	private float GetHalfPenWidth()
	{
		NodeWriter2 font = GetMeasurer().GetFont();
		if (font == null)
		{
			return 0f;
		}
		return font.GetLineWidth() / 2f;
	}

	private void Include(PointF point)
	{
		// TransformPoints works in place on an array, so the single point is wrapped, transformed
		// and read back.
		PointF[] array = new PointF[1] { point };
		GetMeasurer().GetTransform().TransformPoints(array);
		point = array[0];
		Include(point, GetHalfPenWidth());
	}

	private void Include(PointF[] points)
	{
		float halfWidth = GetHalfPenWidth();
		// Transforms the caller's array in place, so after this call that array holds transformed
		// coordinates.
		GetMeasurer().GetTransform().TransformPoints(points);
		foreach (PointF point in points)
		{
			Include(point, halfWidth);
		}
	}

	private void Include(PointF[][] polygons)
	{
		foreach (PointF[] polygon in polygons)
		{
			Include(polygon);
		}
	}

	/// <summary>
	/// Grows the box by the margin on each side. For example, point (5, 5) with margin 1.5 pushes
	/// the minimum to at most 3.5 and the maximum to at least 6.5.
	/// </summary>
	private void Include(PointF point, float margin)
	{
		minX = Math.Min(minX, point.X - margin);
		minY = Math.Min(minY, point.Y - margin);
		maxX = Math.Max(maxX, point.X + margin);
		maxY = Math.Max(maxY, point.Y + margin);
	}

	private IPageLayout2 GetLayout()
	{
		return emitter;
	}

	/// <summary>
	/// The transform, origin, pen, font and count used for measuring all come from this object,
	/// which is obtained through the emitter.
	/// </summary>
	private ITextMeasurer GetMeasurer()
	{
		return GetLayout().GetPageFooter();
	}

	private OpcodeNode GetCurrentNode()
	{
		return parser.GetCurrent();
	}

	/// <summary>
	/// Empty IChainable singleton that CalculateBounds puts into every context it builds.
	/// </summary>
	private sealed class DefaultOperation : IChainable
	{
		private DefaultOperation()
		{
		}

		public static readonly DefaultOperation Instance = new DefaultOperation();
	}
}
internal sealed class ImageShapeFilter : INodeFilter
{
	public ImageShapeFilter()
		: base(NodeType.Shape)
	{
	}

	/// <summary>
	/// A node matches only when the base NodeType.Shape filter accepts it and the shape has an
	/// image. The cast is reached only after the base check has passed.
	/// </summary>
	internal override bool Matches(Node node)
	{
		if (!base.Matches(node))
		{
			return false;
		}
		return ((Shape)node).HasImage;
	}
}
/// <summary>
/// The array's length is the capacity and count is how many leading slots are in use. Clear resets
/// only the count, so old elements stay in the array until they are overwritten.
/// </summary>
internal sealed class GrowableBuffer2<T> : IIndexedCollection<T>
{
	private T[] items;

	private int count;

	public GrowableBuffer2()
	{
		items = Array.Empty<T>();
		count = 0;
	}

	public GrowableBuffer2(int capacity)
	{
		// A capacity of zero is rejected here, while the parameterless constructor starts from an
		// empty array.
		if (capacity <= 0)
		{
			throw new ArgumentException(null, "capacity");
		}
		items = new T[capacity];
		count = 0;
	}

	public int GetCount()
	{
		return count;
	}

	public int GetCapacity()
	{
		return items.Length;
	}

	public int GetFreeCount()
	{
		return items.Length - count;
	}

	public void Clear()
	{
		count = 0;
	}

	public void Advance(int amount)
	{
		if (amount < 0)
		{
			throw new ArgumentException(null, "count");
		}
		// Written as a comparison against Length minus amount so that count plus amount cannot
		// overflow. For example, with length 10 and count 8, Advance(3) fails because 8 > 7.
		if (this.count > this.items.Length - amount)
		{
			ThrowCountExceeded(this.items.Length);
		}
		this.count += amount;
	}

	private void EnsureCapacity(int length)
	{
		if (length < 0)
		{
			throw new ArgumentException("[Argument] 'length' является отрицательным.");
		}
		// A request of zero is treated as one, so a successful call always leaves at least one
		// free slot.
		if (length == 0)
		{
			length = 1;
		}
		if (length > GetFreeCount())
		{
			int currentLength = items.Length;
			// Growth is at least the current length, so a full buffer doubles. An empty buffer
			// grows to at least 256: from 0, a request of 10 gives 256, and from 256 full, a
			// request of 10 gives 512.
			int growth = Math.Max(length, currentLength);
			if (currentLength == 0)
			{
				growth = Math.Max(growth, 256);
			}
			int newLength = currentLength + growth;
			// The unsigned test catches a sum that wrapped negative. In that case the length is
			// clamped to 2147483591, and it throws only if count plus the request exceeds that
			// cap.
			if ((uint)newLength > 2147483647u)
			{
				uint required = (uint)(currentLength - GetFreeCount() + length);
				if (required > 2147483591)
				{
					ThrowTooLarge(required);
				}
				newLength = 2147483591;
			}
			Array.Resize(ref items, newLength);
		}
	}

	private static void ThrowCountExceeded(int size)
	{
		throw new InvalidOperationException(ErrorMessages.Format(ErrorMessages.CountExceedsSize(), size));
	}

	private static void ThrowTooLarge(uint length)
	{
		throw new OutOfMemoryException(ErrorMessages.Format(ErrorMessages.LengthExceedsMaximum(), length));
	}
}
internal sealed partial class NamedStyleCollection
{
	private readonly DocumentLoader loader;

	private readonly ItemCollection items;

	/// <summary>
	/// Lookup from style name to entry, used by GetNames and the indexer.
	/// </summary>
	private readonly Dictionary<string, IndexedPoint2> stylesByName;

	internal IReadOnlyCollection<string> GetNames()
	{
		return stylesByName.Keys;
	}

	[IndexerName("Item")]
	internal IndexedPoint2 this[string name]
	{
		get
		{
			// A missing name yields null instead of an exception. A null name still throws,
			// because Dictionary.ContainsKey rejects null keys.
			if (!stylesByName.ContainsKey(name))
			{
				return null;
			}
			return stylesByName[name];
		}
	}

	private void AddFrom(NamedItemCollection collection)
	{
		// Calls Add once for each key, with that key's value. Items() is called again on every
		// iteration.
		foreach (string key in collection.Items().Keys)
		{
			Add(key, collection.Items()[key]);
		}
	}
}
/// <summary>
/// Adapts the object-typed ConvolutionBase calls to float arrays. Passing any other array type
/// throws InvalidCastException at the cast.
/// </summary>
internal abstract class RasterCopyOperation : ConvolutionBase
{
	public abstract void ForwardTransform(float[] dst, int dstOff, int dstYOff, int dstWidth, float[] src, int srcOff, int srcYOff, float[] weights, int n, int weightsOffset);

	public abstract void InverseTransform(float[] dst, int dstOff, int dstYOff, int dstWidth, float[] src, int srcOff, int srcYOff, float[] weights, int n, int weightsOffset);

	protected RasterCopyOperation()
	{
	}

	[SpecialName]
	public override int GetBorderWidth()
	{
		// Fixed border width of 4 for every subclass.
		return 4;
	}

	public override void ApplyForward(object dst, int dstOff, int dstYOff, int dstWidth, object src, int srcOff, int srcYOff, object weights, int n, int weightsOffset)
	{
		ForwardTransform((float[])dst, dstOff, dstYOff, dstWidth, (float[])src, srcOff, srcYOff, (float[])weights, n, weightsOffset);
	}

	public override void ApplyInverse(object dst, int dstOff, int dstYOff, int dstWidth, object src, int srcOff, int srcYOff, object weights, int n, int weightsOffset)
	{
		InverseTransform((float[])dst, dstOff, dstYOff, dstWidth, (float[])src, srcOff, srcYOff, (float[])weights, n, weightsOffset);
	}
}
internal sealed class PreflightChecker
{
	private readonly AttributeWriter2 writer;

	[Link]
	private readonly OdtWriterVisitor visitor;

	internal PreflightChecker(OdtWriterVisitor visitor)
	{
		this.visitor = visitor;
		writer = visitor.CreateContentWriter("coreProperties");
	}

	/// <summary>
	/// Order matters: Begin must come before the element is opened, and End comes only after the
	/// closing tag. Custom properties are written inside the same coreProperties element after the
	/// built-in metadata.
	/// </summary>
	internal void Write()
	{
		writer.Begin(visitor);
		writer.StartElement("cp:coreProperties");
		WriteMetadata();
		WriteCustomProperties();
		writer.EndElement("cp:coreProperties");
		writer.End();
	}

	private void WriteMetadata()
	{
		BuiltInDocumentProperties builtInDocumentProperties = visitor.GetDocument().BuiltInDocumentProperties;
		// The second argument chooses between two table strings depending on ExportGeneratorName.
		writer.WriteElement(StringTable2.Lookup(-2076602150), visitor.GetSaveOptions().ExportGeneratorName ? StringTable2.Lookup(-2076419888) : StringTable2.Lookup(-2076910364));
		// Title and creator are written even when empty, while description and subject are skipped
		// unless StringHelper.IsValid accepts them.
		writer.WriteElement("dc:title", builtInDocumentProperties.Title);
		if (StringHelper.IsValid(builtInDocumentProperties.Comments))
		{
			writer.WriteElement("dc:description", builtInDocumentProperties.Comments);
		}
		if (StringHelper.IsValid(builtInDocumentProperties.Subject))
		{
			writer.WriteElement("dc:subject", builtInDocumentProperties.Subject);
		}
		WriteKeywords(builtInDocumentProperties);
		writer.WriteElement("dc:creator", builtInDocumentProperties.Author);
		WriteDateProperty(StringTable2.Lookup(-2077088142), StringTable2.Lookup(-2076602134));
		writer.WriteElement(StringTable2.Lookup(-2076935978), builtInDocumentProperties.LastSavedBy);
		WriteDateProperty(StringTable2.Lookup(-2077088108), StringTable2.Lookup(-2076437045));
		WriteDateProperty(StringTable2.Lookup(-2077088168), StringTable2.Lookup(-2076601583));
		WriteTemplate(builtInDocumentProperties);
		WriteEditingInfo(builtInDocumentProperties);
		WriteStatistics(builtInDocumentProperties);
	}

	private void WriteStatistics(BuiltInDocumentProperties properties)
	{
		// The array alternates attribute names and values, giving six pairs on one empty element.
		writer.WriteEmptyElement("Application", new object[12] { "Pages", properties.Pages, "Paragraphs", properties.Paragraphs, "Lines", properties.Lines, "Words", properties.Words, "CharactersWithSpaces", properties.CharactersWithSpaces, "Characters", properties.Characters });
	}

	private void WriteKeywords(BuiltInDocumentProperties properties)
	{
		if (!StringHelper.IsValid(properties.Keywords))
		{
			return;
		}
		// Splits on commas without trimming, so "a, b" produces the elements "a" and " b".
		string[] array = properties.Keywords.Split(new char[1] { ',' });
		foreach (string innerText in array)
		{
			writer.WriteElement("property", innerText);
		}
	}

	private void WriteEditingInfo(BuiltInDocumentProperties properties)
	{
		// The revision number is always written, and the editing time only when it formats to a
		// non-empty text.
		writer.WriteElement("property", properties.RevisionNumber);
		string text = FormatDuration(properties.TotalEditingTime);
		if (StringHelper.IsValid(text))
		{
			writer.WriteElement("property", text);
		}
	}

	private void WriteTemplate(BuiltInDocumentProperties properties)
	{
		if (!StringHelper.IsValid(properties.Template))
		{
			return;
		}
		string templateName = System.IO.Path.GetFileNameWithoutExtension(properties.Template);
		// Skips a template whose file name without extension equals the looked-up string, compared
		// ordinal and case-insensitive.
		if (templateName == null || string.Equals(templateName, StringTable2.Lookup(-2076939930), StringComparison.OrdinalIgnoreCase))
		{
			return;
		}
		writer.WriteEmptyElement(StringTable2.Lookup(-2076583935), new object[4] { StringTable2.Lookup(-2076717652), properties.Template, StringTable2.Lookup(-2076598817), StringTable2.Lookup(-2076255345) });
	}

	private void WriteCustomProperties()
	{
		foreach (DocumentProperty customDocumentProperty in visitor.GetDocument().CustomDocumentProperties)
		{
			object obj = customDocumentProperty.GetValue();
			string text = null;
			// Only the five listed types are written. Any other type hits continue and leaves no
			// element, and each cast assumes the value matches the declared type.
			switch (customDocumentProperty.Type)
			{
			case PropertyType.Boolean:
				text = NumberFormatter3.Format((bool)obj);
				break;
			case PropertyType.DateTime:
				text = NumberFormatter3.FormatDateTime((DateTime)obj);
				break;
			case PropertyType.Number:
				text = NumberFormatter3.FormatInteger((int)obj);
				break;
			case PropertyType.Double:
				text = NumberFormatter3.Format((double)obj);
				break;
			case PropertyType.String:
				text = (string)obj;
				break;
			default:
				continue;
			}
			writer.StartElement("property");
			writer.WriteAttribute("name", customDocumentProperty.Name);
			writer.WriteAttribute("type", ValueConverter2.ToTypeName(customDocumentProperty.Type));
			writer.WriteText(text);
			writer.EndElement("property");
		}
	}

	/// <summary>
	/// Splits minutes into hours and minutes, dropping zero parts. 135 gives "2H15M", 60 gives
	/// "1H", 45 gives "45M", and 0 or a negative value gives null.
	/// </summary>
	private static string FormatDuration(int minutes)
	{
		if (minutes <= 0)
		{
			return null;
		}
		string text = FormatDurationPart(minutes % 60, 'M');
		string text2 = FormatDurationPart(minutes / 60, 'H');
		return string.Format("{0}{1}", text2, text);
	}

	private static string FormatDurationPart(long value, char unit)
	{
		if (value != 0L)
		{
			return string.Format("{0}{1}", value, unit);
		}
		return string.Empty;
	}

	private void WriteDateProperty(string propertyName, string elementName)
	{
		DocumentProperty documentProperty = visitor.GetDocument().BuiltInDocumentProperties[propertyName];
		object value = documentProperty.GetValue();
		// Only a DateTime value that is not DateTime.MinValue produces an element, so unset dates
		// are left out.
		if (!(value is DateTime))
		{
			return;
		}
		DateTime dateTime = documentProperty.ToDateTime();
		if (dateTime != DateTime.MinValue)
		{
			writer.WriteElement(elementName, NumberFormatter3.FormatDateTime(dateTime));
		}
	}
}
internal sealed class CopyVisitor : NodeVisitorBase
{
	public static readonly CopyVisitor Instance = new CopyVisitor();

	/// <summary>
	/// Replaces the top of the stack with a new CoordinateValue built from the width of the popped
	/// value's number.
	/// </summary>
	public override void ProcessNode(EvalStack stack)
	{
		CoordinateValue value = stack.Pop();
		stack.Push(new CoordinateValue(value.GetNumber().GetWidth()));
	}
}
internal sealed class RsaSignatureStream : IKeyHolder, IStreamBuffer
{
	/// <summary>
	/// GetPosition on the digest is used throughout as the digest length in bytes.
	/// </summary>
	private IByteStream digest;

	private IStreamWriter2 engine;

	/// <summary>
	/// Either 188, the one-byte 0xBC trailer, or the two-byte code CodeTable2 gives for the digest.
	/// </summary>
	private int trailer;

	private int keyBits;

	private byte[] block;

	/// <summary>
	/// Holds the first bytes of the message, as many as fit in the block. messageLength counts
	/// every byte written, including bytes past the buffer.
	/// </summary>
	private byte[] messageBuffer;

	private int messageLength;

	private bool fullMessage;

	private byte[] recoveredMessage;

	/// <summary>
	/// preSignature and preBlock cache the input and decrypted block from SetKey, so TryWriteBytes
	/// can skip a second RSA operation.
	/// </summary>
	private byte[] preSignature;

	private byte[] preBlock;

	public RsaSignatureStream(IStreamWriter2 engine, IByteStream pasres, bool oaepPadding)
	{
		this.engine = engine;
		digest = pasres;
		// With the flag set, the one-byte trailer is used for any digest. Otherwise the digest
		// must have a CodeTable2 code or construction fails.
		if (oaepPadding)
		{
			trailer = 188;
			return;
		}
		if (CodeTable2.IsUnknownKey(pasres))
		{
			throw new ArgumentException("Can't use an ISO-9796-1 padding with a PSSSigner.", "pasres");
		}
		trailer = CodeTable2.GetCode(pasres);
	}

	public RsaSignatureStream(IStreamWriter2 engine, IByteStream pasres)
		: this(engine, pasres, oaepPadding: false)
	{
	}

	public byte[] GetKey()
	{
		return recoveredMessage;
	}

	[SpecialName]
	public string ReadString()
	{
		return digest.GetText() + "withRSA";
	}

	public void Write(bool forSigning, ICipherParameters parameters)
	{
		KeyParameters2 keyParameters = (KeyParameters2)parameters;
		engine.Initialize(forSigning, (ICipherParameters)parameters);
		keyBits = keyParameters.GetModulus().GetBitLength();
		// The block size is the modulus length rounded up to bytes. For example, a 2048-bit key
		// with a 32-byte digest gives a 256-byte block and a 222-byte message buffer with the
		// one-byte trailer (256-32-2), or 221 with the two-byte trailer.
		block = new byte[(keyBits + 7) / 8];
		if (trailer == 188)
		{
			messageBuffer = new byte[block.Length - digest.GetPosition() - 2];
		}
		else
		{
			messageBuffer = new byte[block.Length - digest.GetPosition() - 3];
		}
		// Initialization always ends by resetting the digest and all message state.
		Flush();
	}

	private bool IsSameAs(byte[] buffer, byte[] message)
	{
		int length;
		// If the written message overflowed the buffer, only the buffered prefix is compared, and
		// the recovered message must be at least that long. Otherwise the lengths must match
		// exactly. The loop checks every byte without stopping early.
		if (messageLength > messageBuffer.Length)
		{
			if (messageBuffer.Length > message.Length)
			{
				return false;
			}
			length = messageBuffer.Length;
		}
		else
		{
			if (messageLength != message.Length)
			{
				return false;
			}
			length = message.Length;
		}
		bool result = true;
		for (int i = 0; i != length; i++)
		{
			if (buffer[i] != message[i])
			{
				result = false;
			}
		}
		return result;
	}

	private void ClearBlock(byte[] data)
	{
		Array.Clear(data, 0, data.Length);
	}

	public void SetKey(byte[] signature)
	{
		// Decrypts the signature and checks the layout: the top two bits of the first byte must be
		// 01, and the low nibble of the last byte must be 0xC.
		byte[] array = engine.Process(signature, 0, signature.Length);
		if ((array[0] & 0xC0 ^ 0x40) != 0)
		{
			throw new CipherException2("malformed signature");
		}
		if ((array[array.Length - 1] & 0xF ^ 0xC) != 0)
		{
			throw new CipherException2("malformed signature");
		}
		int trailerLength = 0;
		if ((array[array.Length - 1] & 0xFF ^ 0xBC) == 0)
		{
			trailerLength = 1;
		}
		else
		{
			int trailerValue = ((array[array.Length - 2] & 0xFF) << 8) | (array[array.Length - 1] & 0xFF);
			if (CodeTable2.IsUnknownKey(digest))
			{
				throw new ArgumentException("signer initialised with recoverable message and no digest");
			}
			if (trailerValue != CodeTable2.GetCode(digest))
			{
				throw new InvalidOperationException("signer initialised with wrong digest for trailer " + trailerValue);
			}
			trailerLength = 2;
		}
		int start = 0;
		// Skips padding until the first byte whose low nibble is 0xA. The recovered message starts
		// after that byte and ends before the hash and trailer.
		for (start = 0; start != array.Length && (array[start] & 0xF ^ 0xA) != 0; start++)
		{
		}
		start++;
		int end = array.Length - trailerLength - digest.GetPosition();
		if (end - start <= 0)
		{
			throw new CipherException2("malformed block");
		}
		// Header bit 0x20 clear means the whole message was recovered, and set means only a prefix
		// was.
		if ((array[0] & 0x20) == 0)
		{
			fullMessage = true;
			recoveredMessage = new byte[end - start];
			Array.Copy(array, start, recoveredMessage, 0, recoveredMessage.Length);
		}
		else
		{
			fullMessage = false;
			recoveredMessage = new byte[end - start];
			Array.Copy(array, start, recoveredMessage, 0, recoveredMessage.Length);
		}
		preSignature = signature;
		preBlock = array;
		// The recovered bytes are hashed and copied into the message buffer, so the caller can
		// then write only the rest of the message before calling TryWriteBytes.
		digest.WriteChunk(recoveredMessage, 0, recoveredMessage.Length);
		messageLength = recoveredMessage.Length;
		recoveredMessage.CopyTo(messageBuffer, 0);
	}

	public void WriteByte(byte b)
	{
		digest.WriteByte(b);
		// Every byte is hashed, but it is buffered only while there is room.
		if (messageLength < messageBuffer.Length)
		{
			messageBuffer[messageLength] = b;
		}
		messageLength++;
	}

	public void WriteBytes(byte[] bytes, int off, int len)
	{
		// Fills the remaining buffer space byte by byte, then sends the rest straight to the
		// digest while still counting it.
		while (len > 0 && messageLength < messageBuffer.Length)
		{
			WriteByte(bytes[off++]);
			len--;
		}
		if (len > 0)
		{
			digest.WriteChunk(bytes, off, len);
			messageLength += len;
		}
	}

	public int GetLength()
	{
		return engine.GetOutputSize();
	}

	public byte[] ToArray()
	{
		int position;
		int digestSize = digest.GetPosition();
		byte header = (byte)0;
		int trailerBits = ((trailer == 188) ? 8 : 16);
		// Places the hash so that it ends just before the trailer, and position marks the hash's
		// first byte.
		position = ((trailer != 188) ? (block.Length - digestSize - 2) : (block.Length - digestSize - 1));
		digest.ReadInto(block, position);
		if (trailer == 188)
		{
			block[block.Length - 1] = 188;
		}
		else
		{
			block[block.Length - 2] = (byte)((uint)trailer >> 8);
			block[block.Length - 1] = (byte)trailer;
		}
		// Counts the bits by which message, hash, trailer and four header bits exceed the key.
		// With 2048 bits, a 32-byte digest and the 0xBC trailer, 10 message bytes give a negative
		// value, so the full message fits and the header is 0x40.
		int excessBits = (messageLength + digestSize) * 8 + trailerBits + 4 - keyBits;
		if (excessBits > 0)
		{
			// A positive excess trims the message. For example, 300 message bytes give an excess
			// of 620 bits, so 300 - 78 = 222 bytes are embedded and the header is 0x60.
			int copyLength = messageLength - (excessBits + 7) / 8;
			header = 96;
			position -= copyLength;
			Array.Copy(messageBuffer, 0, block, position, copyLength);
			fullMessage = false;
			recoveredMessage = new byte[copyLength];
			Array.Copy(messageBuffer, 0, recoveredMessage, 0, copyLength);
		}
		else
		{
			header = 64;
			position -= messageLength;
			Array.Copy(messageBuffer, 0, block, position, messageLength);
			fullMessage = true;
			recoveredMessage = new byte[messageLength];
			Array.Copy(messageBuffer, 0, recoveredMessage, 0, messageLength);
		}
		// Padding bytes become 0xBB, and the last one before the message becomes 0xBA. The first
		// byte is 0x0B plus the header. When the message reaches byte 1, as in the 222-byte case,
		// the first byte is 0x0A plus the header instead.
		if (position - 1 > 0)
		{
			for (int i = position - 1; i != 0; i--)
			{
				block[i] = (byte)187;
			}
			block[position - 1] ^= 1;
			block[0] = 11;
			block[0] |= header;
		}
		else
		{
			block[0] = 10;
			block[0] |= header;
		}
		byte[] result = engine.Process(block, 0, block.Length);
		// Resets the message state and wipes the buffers after each signature, so the next message
		// starts empty.
		messageLength = 0;
		ClearBlock(messageBuffer);
		ClearBlock(block);
		return result;
	}

	public bool TryWriteBytes(byte[] signature)
	{
		byte[] array;
		if (preSignature == null)
		{
			// Without a cached SetKey result, the signature is decrypted here, and any exception
			// from the engine is reported as a failed verification.
			try
			{
				array = engine.Process(signature, 0, signature.Length);
			}
			catch (Exception)
			{
				return false;
			}
		}
		else
		{
			if (!ByteArrayHelper.AreEqual(preSignature, signature))
			{
				throw new InvalidOperationException("updateWithRecoveredMessage called on different signature");
			}
			// A cached block is used only once and is then dropped.
			array = preBlock;
			preSignature = null;
			preBlock = null;
		}
		// These layout checks mirror SetKey but return false, except that a trailer naming a
		// different digest still throws.
		if ((array[0] & 0xC0 ^ 0x40) != 0)
		{
			return ResetAndFail(array);
		}
		if ((array[array.Length - 1] & 0xF ^ 0xC) != 0)
		{
			return ResetAndFail(array);
		}
		int trailerLength = 0;
		if ((array[array.Length - 1] & 0xFF ^ 0xBC) == 0)
		{
			trailerLength = 1;
		}
		else
		{
			int trailerValue = ((array[array.Length - 2] & 0xFF) << 8) | (array[array.Length - 1] & 0xFF);
			if (CodeTable2.IsUnknownKey(digest))
			{
				throw new ArgumentException("signer initialised with recoverable message and no digest");
			}
			if (trailerValue != CodeTable2.GetCode(digest))
			{
				throw new InvalidOperationException("signer initialised with wrong digest for trailer " + trailerValue);
			}
			trailerLength = 2;
		}
		int start = 0;
		for (start = 0; start != array.Length && (array[start] & 0xF ^ 0xA) != 0; start++)
		{
		}
		start++;
		byte[] hash = new byte[digest.GetPosition()];
		int end = array.Length - trailerLength - hash.Length;
		if (end - start <= 0)
		{
			return ResetAndFail(array);
		}
		// For a full recovery, the digest is reset and recomputed over the recovered bytes alone.
		// Bytes the caller wrote are then checked only through IsSameAs below.
		if ((array[0] & 0x20) == 0)
		{
			fullMessage = true;
			if (messageLength > end - start)
			{
				return ResetAndFail(array);
			}
			digest.Flush();
			digest.WriteChunk(array, start, end - start);
			digest.ReadInto(hash, 0);
			bool matches = true;
			for (int i = 0; i != hash.Length; i++)
			{
				// XORing the computed hash into the stored hash leaves all zeros only on a match,
				// and it also overwrites those block bytes.
				array[end + i] ^= hash[i];
				if (array[end + i] != 0)
				{
					matches = false;
				}
			}
			if (!matches)
			{
				return ResetAndFail(array);
			}
			recoveredMessage = new byte[end - start];
			Array.Copy(array, start, recoveredMessage, 0, recoveredMessage.Length);
		}
		else
		{
			fullMessage = false;
			// For a partial recovery, the digest already holds the recovered prefix and everything
			// written after it.
			digest.ReadInto(hash, 0);
			bool matches2 = true;
			for (int j = 0; j != hash.Length; j++)
			{
				array[end + j] ^= hash[j];
				if (array[end + j] != 0)
				{
					matches2 = false;
				}
			}
			if (!matches2)
			{
				return ResetAndFail(array);
			}
			recoveredMessage = new byte[end - start];
			Array.Copy(array, start, recoveredMessage, 0, recoveredMessage.Length);
		}
		// When the caller wrote message bytes, they must agree with what the signature carries.
		if (messageLength != 0 && !IsSameAs(messageBuffer, recoveredMessage))
		{
			return ResetAndFail(array);
		}
		ClearBlock(messageBuffer);
		ClearBlock(array);
		messageLength = 0;
		return true;
	}

	public void Flush()
	{
		// Resets the digest and wipes all buffered, recovered and cached signature data.
		digest.Flush();
		messageLength = 0;
		ClearBlock(messageBuffer);
		if (recoveredMessage != null)
		{
			ClearBlock(recoveredMessage);
		}
		recoveredMessage = null;
		fullMessage = false;
		if (preSignature != null)
		{
			preSignature = null;
			ClearBlock(preBlock);
			preBlock = null;
		}
	}

	/// <summary>
	/// Every failed check wipes the buffer and the block before returning false.
	/// </summary>
	private bool ResetAndFail(byte[] data)
	{
		messageLength = 0;
		ClearBlock(messageBuffer);
		ClearBlock(data);
		return false;
	}

	/// <summary>
	/// Reports whether the last signed or checked message was recovered in full.
	/// </summary>
	public bool IsLocked()
	{
		return fullMessage;
	}
}
