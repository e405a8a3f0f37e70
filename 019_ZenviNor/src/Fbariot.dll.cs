/*
 * Reads, applies and writes pieces of a CAD and graphics file model. ParsedCodeSpec and
 * FlagSetting parse short text codes into fields, apply them to an IDocumentState through Accept,
 * and rebuild the text in ToString. ChunkReader walks a length-prefixed byte buffer and turns each
 * block into a typed record reader, while ThumbnailAttributeReader and MTextSerializer read or
 * write entity fields in a fixed order. The remaining classes are small handlers that read or
 * write fixed runs of binary fields, copy vertex values between objects, or send points to a
 * device context's clip region or pen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using ZenviNor.FileFormats.Collada.FileParser.Elements;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using System.IO;

internal sealed class ParsedCodeSpec : NumericFormatBase
{
	/// <summary>
	/// -1 means unset: Accept skips it and ToString leaves it out. The same holds for index and
	/// size.
	/// </summary>
	private int code = -1;

	private int index = -1;

	private int size = -1;

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922802848);
	}

	public int Code()
	{
		var result = code;

		return result;
	}

	public void Code(int value)
	{
		code = value;
	}

	public int Index()
	{
		var result = index;

		return result;
	}

	public void Index(int value)
	{
		index = value;
	}

	public int Size()
	{
		var result = size;

		return result;
	}

	public void Size(int value)
	{
		size = value;
	}

	/// <summary>
	/// Parses the value.
	/// </summary>
	public override int IndexOf(String value)
	{
		// The first two characters are skipped. Digits and dots are gathered until a letter ends
		// the number, which ApplyValue stores. For example "ab12s3I" becomes "12s3I", which sets
		// size to 12 and index to 3. Digits after the last letter are never stored, and characters
		// such as '-' or spaces are ignored.
		value = value.Substring(2);
		var sb = new System.Text.StringBuilder();
		foreach (char c in value.ToCharArray())
		{
			if (Char.IsLetter(c))
			{
				this.ApplyValue(c, sb);
				// A new builder is started after every letter, so a letter that follows another
				// letter finds it empty and changes nothing.
				sb = new System.Text.StringBuilder();
			}
			else if (Char.IsDigit(c) || (c == '.'))
			{
				sb.Append(c);
			}
		}

		// The return value is always 0. The parsed values are kept only in the fields.
		return 0;
	}

	public override void Accept(IDocumentState file)
	{
		// Size and index reach the document only when they lie in 0..Int16.MaxValue, so the unset
		// value -1 is never applied.
		if (this.size >= 0)
		{
			if ((this.size <= Int16.MaxValue))
			{
				file.SetDepth(this.size);
			}
		}

		if (this.index >= 0)
		{
			if ((this.index <= Int16.MaxValue))
			{
				file.SetOffset(this.index);
			}
		}

		// Only codes 0, 1, 2 and 6 are passed on. Any other value, including -1, leaves the mark
		// unchanged.
		if (((this.code >= 0) && (this.code <= 2)) || (this.code == 6))
		{
			file.SetMark(this.code);
		}
	}
	
	private void ApplyValue(char c, StringBuilder sb)
	{
		// A letter with no digits before it sets nothing.
		if (sb.Length == 0)
		{
			return;
		}

		// Upper and lower case letters are treated alike, which lets ToString's capitalised last
		// letter parse back.
		if ((c == 'C') || (c == 'c'))
		{
			this.code = Int32.Parse(sb.ToString());

			return;
		}

		if ((c == 'I') || (c == 'i'))
		{
			this.index = Int32.Parse(sb.ToString());

			return;
		}

		if ((c == 'S') || (c == 's'))
		{
			this.size = Int32.Parse(sb.ToString());
		}
	}

	/// <summary>
	/// To the string.
	/// </summary>
	public override string ToString()
	{
		// Fields are written in the order size, index, code, each as a number followed by its
		// letter. This is the reverse of nothing: IndexOf accepts them in any order.
		var s = new System.Text.StringBuilder(NumericFormatBase.TextSeparator);
		s.Append(ResourceStrings2.GetString(-922802848));
		if (this.size != -1)
		{
			s.Append(this.size);
			s.Append('s');
		}

		if (this.index != -1)
		{
			s.Append(this.index);
			s.Append('i');
		}

		if (this.code != -1)
		{
			s.Append(this.code);
			s.Append('c');
		}

		// The last character is uppercased. With size 12 and index 3 the tail is "12s3I". When no
		// field is set, the last character of the name is uppercased instead.
		char lastc = s[s.Length - 1];
		s.Replace(lastc, Char.ToUpper(lastc), s.Length - 1, 1);

		return s.ToString();
	}
}



internal sealed class FlagSetting : NumericFormatBase
{
	private int flagValue;

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922797745);
	}

	public int Value()
	{
		var result = flagValue;

		return result;
	}

	public void Value(int value)
	{
		flagValue = value;
	}

	/// <summary>
	/// Parses the value.
	/// </summary>
	public override int IndexOf(String value)
	{
		// Drops the first two characters and the last one and parses the rest. For example "ab5c"
		// gives 5. A non-numeric middle makes Int32.Parse throw.
		this.flagValue = Int32.Parse(value.Substring(2, (value.Length - 1) - 2));

		return 0;
	}

	public override void Accept(IDocumentState file)
	{
		// A value of 0 turns the geometry flag on, and any other value turns it off.
		if (this.flagValue == 0)
		{
			file.GetGeometry().SetFlag(true);
		}
		else
		{
			file.GetGeometry().SetFlag(false);
		}
	}

	/// <summary>
	/// To the string.
	/// </summary>
	public override string ToString()
	{
		// In this string "\\H" is a backslash followed by H, so the Replace turns the template
		// into "Z" followed by the number, e.g. "Z5".
		const string template = "Z\\H";
		const string tagForReplacing = "\\H";
		string result = NumericFormatBase.TextSeparator + template.Replace(tagForReplacing, this.flagValue.ToString());

		return result;
	}
}



/// <summary>
/// Holds a matrix and a BindMaterial alongside the element kept by ElementHolder. Each
/// CreateHandler call returns a new LinesElementConverter.
/// </summary>
internal sealed class BindMaterialElement : ElementHolder, IPayloadHolder, IBindMaterialHolder
{
	private Matrix4 content;

	private BindMaterial bindMaterial;

	[System.Runtime.CompilerServices.SpecialName]
	public Matrix4 GetContent()
	{
		var result = content;

		return result;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetContent(Matrix4 value)
	{
		content = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public BindMaterial GetBindMaterial()
	{
		var result = bindMaterial;

		return result;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetBindMaterial(BindMaterial value)
	{
		bindMaterial = value;
	}

	internal override ColladaReaderBase CreateHandler()
	{
		var result = new LinesElementConverter();

		return result;
	}
}



internal abstract class ElementHolder
{
	private ColladaElement element;

	/// <summary>
	/// Each subclass supplies the reader used for its element.
	/// </summary>
	internal abstract ColladaReaderBase CreateHandler();

	/// <summary>
	/// Initializes a new instance of the <see cref="ElementHolder"/> class.
	/// </summary>
	/// <param name="element">The element.</param>
	protected ElementHolder(ColladaElement element)
	{
		this.SetElement(element);
	}

	/// <summary>
	/// Gets the element.
	/// </summary>
	internal ColladaElement Element()
	{
		var result = element;

		return result;
	}

	/// <summary>
	/// Sets the element.
	/// </summary>
	private void SetElement(ColladaElement value)
	{
		element = value;
	}
}



/// <summary>
/// Reads blocks in order from a shared position, so every read moves the cursor that the next read
/// depends on.
/// </summary>
internal sealed class ChunkReader
{
	private byte[] data;

	private int position;

	private CodePageSettings settings;

	/// <summary>
	/// Initializes a new instance of the <see cref="ChunkReader"/> class.
	/// </summary>
	/// <param name="rawData">The raw data.</param>
	/// <param name="codePageSettings">The code page settings.</param>
	public ChunkReader(byte[] rawData, CodePageSettings codePageSettings)
	{
		this.data = rawData;
		position = 0;
		settings = codePageSettings;
	}

	/// <summary>
	/// Converts to object model.
	/// </summary>
	/// <returns></returns>
	public System.Collections.Generic.List<ByteStreamReader3> ReadChunks()
	{
		var list = new System.Collections.Generic.List<ByteStreamReader3>();

		// Null or very short input gives an empty list rather than an error.
		if ((this.data == null) || (this.data.Length < 4))
		{
			return list;
		}

		// The first integer must equal the whole buffer length, and the second is the block count.
		// A negative count runs no loop and returns an empty list.
		if (this.ReadInteger() != this.data.Length)
		{
			throw new System.Exception(ResourceStrings2.GetString(-923299964));
		}

		int blockCount = this.ReadInteger();

		for (int i = 0; i < blockCount; i++)
		{
			// Each block starts with its total length and its kind, and the length counts those
			// two 4-byte fields.
			int blockLength = this.ReadInteger();
			if (blockLength > this.data.Length)
			{
				// When the length is larger than the whole buffer, the cursor moves back 12 bytes.
				// It then rereads the integer 8 bytes before that length field and uses it as the
				// length, and kind and payload are read from there. For example, after reading a
				// length at 16 the cursor is at 20; it goes back to 8, reads there, and reads the
				// kind at 12.
				position -= 12;
				blockLength = this.ReadInteger();
			}

			var bt = (RecordKind2)this.ReadInteger();
			ByteStreamReader3 block;

			// Payload size is the length minus the 8 header bytes. For example, a length of 20
			// gives 12 payload bytes. A negative size, or one past the end of the buffer, throws.
			int descriptionSize = blockLength - 8;
			if ((descriptionSize < 0) || (descriptionSize > this.data.Length - position))
			{
				throw new System.Exception(ResourceStrings2.GetString(-923299964));
			}

			var blockDescription = new byte[descriptionSize];

			Array.Copy(this.data, position, blockDescription, 0, descriptionSize);
			position += descriptionSize;

			block = null;

			// Only the solid entity, entity properties, byte buffer and parsed kinds get the code
			// page settings. Kinds not listed fall back to GenericRecord.
			switch (bt)
			{
				case RecordKind2.Extrusion:
					block = new CadExtrusionData(blockDescription);

					break;
				case RecordKind2.Point3D:
					block = new Point3DObject(blockDescription);

					break;
				case RecordKind2.PointList:
					block = new PointList2(blockDescription);

					break;
				case RecordKind2.Point3DList:
					block = new Point3DListReader(blockDescription);

					break;
				case RecordKind2.Point3DHandler:
					block = new Point3DHandler(blockDescription);

					break;
				case RecordKind2.State:
					block = new StateBuffer(blockDescription);

					break;
				case RecordKind2.IntegerValue:
					block = new IntegerValueRecord(blockDescription);

					break;
				case RecordKind2.HandleReference:
					block = new HandleReference4(blockDescription);

					break;
				case RecordKind2.IntegerPayload:
					block = new IntegerPayloadObject(blockDescription);

					break;
				case RecordKind2.Integer:
					block = new IntegerRecord2(blockDescription);

					break;
				case RecordKind2.TripleInt:
					block = new TripleIntRecord(blockDescription);

					break;
				case RecordKind2.Count:
					block = new CountRecord2(blockDescription);

					break;
				case RecordKind2.LengthScale:
					block = new LengthScaleRecord(blockDescription);

					break;
				case RecordKind2.Double:
					block = new DoubleRecord(blockDescription);

					break;
				case RecordKind2.PairedValue:
					block = new PairedValueObject(blockDescription);

					break;
				case RecordKind2.SolidEntity:
					block = new CadSolidEntityReader(blockDescription, settings);

					break;
				case RecordKind2.EntityProperties:
					block = new EntityProperties2(blockDescription, settings);

					break;
				case RecordKind2.ByteBuffer:
					block = new ByteBufferReader(blockDescription, settings);

					break;
				case RecordKind2.Parsed:
					block = new ParsedRecord3(blockDescription, settings);

					break;
				case RecordKind2.ReferencedObject:
					block = new ReferencedObject(blockDescription);

					break;
				case RecordKind2.ByteBufferObject:
					block = new ByteBufferObject(blockDescription);

					break;
				case RecordKind2.ByteArray:
					block = new ByteArrayStream(blockDescription);

					break;
				case RecordKind2.PointSet:
					block = new CadPointSetObject(blockDescription);

					break;
				case RecordKind2.TypedByte:
					block = new TypedByteRecord(blockDescription);

					break;
				case RecordKind2.Cad3DPoint:
					block = new Cad3DPointReader(blockDescription);
					break;
				default:
					block = new GenericRecord(blockDescription);

					break;
			}

			// Each reader is reset before it is added, so callers get it ready to read from its
			// start.
			block.Reset();

			list.Add(block);
		}

		return list;
	}

	/// <summary>
	/// Gets the integer value.
	/// </summary>
	private int ReadInteger()
	{
		// Throws when fewer than 4 bytes remain, which also ends ReadChunks on a truncated buffer.
		if ((this.position < 0) || (this.position > this.data.Length - 4))
		{
			throw new System.Exception(ResourceStrings2.GetString(-923299964));
		}

		int result = ByteConverter.ReadInt32At(this.data, this.position);

		this.position += 4;

		return result;
	}
}



internal sealed class ThumbnailAttributeReader : CadObjectVisitor2
{
	/// <summary>
	/// Starts as the code passed to the constructor, so the first attribute is handled before any
	/// further code is fetched.
	/// </summary>
	private CadCodeValue currentCode;

	private ICadFileFormatInfo codesHolder;

	/// <summary>
	/// Holds the code that stopped Visit. It keeps its default until a Visit has finished.
	/// </summary>
	private CadCodeValue lastCode;

	/// <summary>
	/// Initializes a new instance of the <see cref="ThumbnailAttributeReader"/> class.
	/// </summary>
	public ThumbnailAttributeReader(ICadFileFormatInfo codesHolder, CadCodeValue code)
	{
		this.codesHolder = codesHolder;
		this.currentCode = code;
	}

	/// <summary>
	/// Gets the last processed code value.
	/// </summary>
	public CadCodeValue Pending()
	{
		var result = lastCode;

		return result;
	}

	public override void Visit(CadThumbnailImage thumbnailTemplate)
	{
		bool continueProcess = true;

		while (continueProcess)
		{
			// Attribute 090 sets the byte count, and each non-null 310 code adds binary data to
			// the preview image. Other attributes are skipped until one with value 0 ends the
			// loop.
			switch (this.currentCode.Attribute)
			{
				case CadEntityAttribute.Cad090:
					thumbnailTemplate.BytesNumber = currentCode.GetIntValue();

					break;
				case CadEntityAttribute.Cad310:
					if (this.currentCode.Value == null)
					{
						break;
					}

					thumbnailTemplate.PreviewImageData = CadEntityVisitor2.ExtractBinaryData(thumbnailTemplate.PreviewImageData, this.currentCode);

					break;
				default:
					if ((int)this.currentCode.Attribute == 0)
					{
						continueProcess = false;
					}

					break;
			}

			if (continueProcess)
			{
				// The next code comes from codesHolder.GetVersion(). The ending code is not
				// consumed further but saved, so the caller can go on from it through Pending.
				this.currentCode = codesHolder.GetVersion();
			}
			else
			{
				this.lastCode = this.currentCode;
			}
		}
	}
}



internal sealed class MTextSerializer : MTextEntityCodec
{
	protected override void OnWriteRotation()
	{
		CadMText mtext = this.GetEntity2();
		// The fill setting is read first. Scale, colour and transparency follow only when one of
		// the three flags is set, and OnReadColor writes the same fields under the same test, so
		// both must keep the same order.
		mtext.BackgroundFillSetting = (CadFillSetting)this.ReadInt();
		if ((mtext.BackgroundFillSetting & CadFillSetting.UseBackgroundColor) == CadFillSetting.UseBackgroundColor
			|| (mtext.BackgroundFillSetting & CadFillSetting.UseWindowColor) == CadFillSetting.UseWindowColor
			|| (mtext.BackgroundFillSetting & CadFillSetting.UseTextFrame) == CadFillSetting.UseTextFrame)
		{
			mtext.FillBoxScale = this.ReadDoubleField();
			mtext.FillColor = this.ReadColorIndex();
			mtext.BackgroundTransparency = this.ReadInt();
		}
	}

	protected override void OnReadColor()
	{
		CadMText mtext = this.GetEntity2();
		this.reader.WriteInteger((int)mtext.BackgroundFillSetting);
		if ((mtext.BackgroundFillSetting & CadFillSetting.UseBackgroundColor) == CadFillSetting.UseBackgroundColor
			|| (mtext.BackgroundFillSetting & CadFillSetting.UseWindowColor) == CadFillSetting.UseWindowColor
			|| (mtext.BackgroundFillSetting & CadFillSetting.UseTextFrame) == CadFillSetting.UseTextFrame)
		{
			// Null scale and transparency are written as 0.
			this.reader.WriteDouble(mtext.FillBoxScale.GetValueOrDefault());
			this.reader.WriteColor(mtext.FillColor);
			this.reader.WriteInteger(mtext.BackgroundTransparency.GetValueOrDefault());
		}
	}

	internal static void ReadAnnotationData(CadMText mtext, CadEntityHandler2 handler)
	{
		// When the bit is false, nothing else is read and the column fields stay as they were.
		mtext.IsNotAnnotative = handler.ReadBit();
		if (!mtext.IsNotAnnotative)
		{
			return;
		}

		mtext.Version = handler.ReadShort();
		mtext.DefaultFlag = handler.ReadBit();
		// These values are read only to move the handler past them and are not kept.
		handler.ReadInt();
		handler.Read3DPoint();
		handler.Read3DPoint();
		handler.ReadDoubleField();
		handler.ReadDoubleField();
		handler.ReadDoubleField();
		handler.ReadDoubleField();

		mtext.ColumnType = handler.ReadShort();
		// Column type 0 means no column data follows.
		if (mtext.ColumnType == 0)
		{
			return;
		}

		mtext.ColumnCount = (short)handler.ReadInt();
		mtext.ColumnWidth = handler.ReadDoubleField();
		mtext.ColumnGutter = handler.ReadDoubleField();
		mtext.ColumnAutoHeight = System.Convert.ToInt16(handler.ReadBit());
		mtext.ColumnFlow = System.Convert.ToInt16(handler.ReadBit());
		// Per-column heights are read only when auto height is 0 and the column type is 2, with
		// one double for each of ColumnCount columns.
		if (mtext.ColumnAutoHeight != 0 || mtext.ColumnType != 2)
		{
			return;
		}

		for (short i = 0; i < mtext.ColumnCount; i++)
		{
			mtext.GetColumnHeights().Add(handler.ReadDoubleField());
		}
	}

	internal static void ReadBoxFlags(CadMText mtext, CadEntityHandler2 handler)
	{
		// Writes a single false flag to the handler's reader and does not use mtext.
		handler.reader.WriteFlag(false);
	}

	protected override void ReadAnnotation()
	{
		ReadAnnotationData(this.GetEntity2(), (CadEntityHandler2)this);
	}

	protected override void ReadFlags()
	{
		ReadBoxFlags(this.GetEntity2(), (CadEntityHandler2)this);
	}
}



internal sealed class WidthVertexHandler : PolylineVertexHandler, IEventRegistrar
{
	public override void ReadBody()
	{
	}

	public override void Process(BitWriter5 writer)
	{
	}

	/// <summary>
	/// Copies the width, bulge, flags, tangent and location from a MeshVertexSource2 handler into
	/// this vertex. Any other handler type leaves the vertex unchanged.
	/// </summary>
	public void Subscribe(CadEntityHandler2 handler)
	{
		var source = (object)handler as MeshVertexSource2;
		if (source == null)
		{
			return;
		}

		this.GetVertex().StartingWidth = source.GetStartingWidth();
		this.GetVertex().EndingWidth = source.GetEndingWidth();
		this.GetVertex().Bugle = source.GetBulge();
		this.GetVertex().Flags = (short)source.GetFlags();
		this.GetVertex().CurveFitTangentDirection = source.GetCurveFitTangentDirection();
		this.GetVertex().LocationPoint = source.GetLocationPoint();
	}

	/// <summary>
	/// Copies the same values back to the source. Flags is narrowed to a byte, and null flags or a
	/// null tangent are written as 0.
	/// </summary>
	public void Unsubscribe(CadEntityHandler2 handler)
	{
		var source = (object)handler as MeshVertexSource2;
		if (source == null)
		{
			return;
		}

		source.SetStartingWidth(this.GetVertex().StartingWidth);
		source.SetEndingWidth(this.GetVertex().EndingWidth);
		source.SetBulge(this.GetVertex().Bugle);
		source.SetFlags((byte)this.GetVertex().Flags.GetValueOrDefault());
		source.SetCurveFitTangentDirection(this.GetVertex().CurveFitTangentDirection.GetValueOrDefault());
		source.SetLocationPoint(this.GetVertex().LocationPoint);
	}
}



internal sealed class EntityFactory : RectangleUnionBase
{
	internal override RenderResult2 CreateOutput(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
	{
		// The result uses only the context's clip rectangle, and the shape and bridge are not
		// read.
		var result = new RenderResult2(context.GetClipRect());

		return result;
	}
}



internal static class EnumConverter
{
	internal static LanguageId ToCode(int value)
	{
		// Casting through Int16 keeps only the low 16 bits, so 65537 (0x10001) becomes 1.
		var result = (LanguageId)((System.Int16)value);

		return result;
	}
}



internal sealed class ReadBlockHandler : RecordReader11
{
	protected override bool ReadBody(ref RecordBase3 obj, System.IO.BinaryReader reader)
	{
		var information = new ByteBufferHolder(obj);
		// Reads as many bytes as the record's GetFlags5() value, cast to int, and replaces the
		// caller's object with the new holder through the ref parameter. BinaryReader.ReadBytes
		// returns fewer bytes if the stream ends first.
		information.SetData(reader.ReadBytes((int)information.GetFlags5()));
		obj = information;

		return true;
	}
}



internal sealed class HeaderReadHandler : RecordReaderBase
{
	internal override bool ReadFrom(ref ShapeRecord5 obj, System.IO.Stream stream)
	{
		var alignment = new ShortQuad2(obj);

		var sr = new System.IO.BinaryReader(stream);
		// Reads four little-endian 16-bit values, 8 bytes in all, in this fixed order, and swaps
		// the result into obj.
		alignment.SetFirst(sr.ReadInt16());
		alignment.SetSecond(sr.ReadInt16());
		alignment.SetThird(sr.ReadInt16());
		alignment.SetFourth(sr.ReadInt16());

		obj = alignment;

		return true;
	}
}



internal sealed class BodyWriter : CollectionWriterBase
{
	internal override void WriteBinary(System.IO.BinaryWriter wr, RecordBase7 value)
	{
		// The cast throws InvalidCastException for any value that is not a CompositeKey7. The
		// three keys are written in order.
		var helpStruct = (CompositeKey7)((object)value);
		wr.Write(helpStruct.GetFirstKey());
		wr.Write(helpStruct.GetSecondKey());
		wr.Write(helpStruct.GetThirdKey());
	}
}



internal sealed class ModelWriter2 : EntityWriter4
{
	internal override bool WriteContent(ShapeRecord5 obj, System.IO.Stream stream)
	{
		var sheet = (ValueHolder10)((object)obj);
		System.IO.BinaryWriter bw = new System.IO.BinaryWriter(stream);
		// Writes the slot through QuadWriter and always reports success.
		new QuadWriter().WriteTo(bw, sheet.GetSlot());

		return true;
	}
}



internal abstract class EntryProcessor : ForwardingVisitorBase
{
	protected abstract void ApplyEntries(IntPoint[] points, DeviceContext context);

	public override void ProcessNode(FileCacheKey entity, DeviceContext lane)
	{
		var mesh = (ObjectRecord3)((object)entity);

		// Only the first GetId() items are converted, and the array length is set from that value.
		var mt = new IntPoint[(int)mesh.GetId()];
		for (int i = 0; i < mt.Length; i++)
		{
			mt[i] = mesh.GetItems()[i].ToIntPoint();
		}
		// A clip region takes priority: the polygon is added to it and nothing is drawn. Without a
		// clip region, the points go to ApplyEntries only when a pen is set. Otherwise nothing
		// happens.
		if (lane.HasClipRegion())
		{
			lane.GetClipRegion().AddPolygon(mt);

			return;
		}
		if (lane.GetPen() != null)
		{
			this.ApplyEntries(mt, lane);
			return;
		}
	}

	internal override bool TryProcess(FileCacheKey entity, DeviceContext lane)
	{
		// True only when the lane has no clip region.
		bool result = !lane.HasClipRegion();

		return result;
	}
}



internal sealed class ContextOwner : ArcDrawerBase2
{
	private readonly RecordHandlerBase2 target;
	
	public ContextOwner()
	{
		// One RasterOperation2 is created per owner with this owner passed in, and GetTarget
		// returns that same instance each time.
		this.target = new RasterOperation2(this);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override RecordHandlerBase2 GetTarget()
	{
		var result = target;

		return result;
	}
}



internal sealed class ValueWriter7 : DelegatingWriter
{
	internal override void WriteCore(FileCacheKey action, DeviceContext lane)
	{
		var composite = (Composite)((object)action);
		// Replaces the lane's base matrix with the composite's transform.
		lane.SetBaseMatrix(composite.GetTransform().ToMatrix());
	}
}



internal sealed class RecordWriter7 : BinaryPayloadWriter
{
	internal override bool WriteBody(FileCacheKey action, System.IO.BinaryWriter wr)
	{
		// The stream position before the header is saved and passed to every PackedDataWriter, so
		// each item is written with the record's starting offset.
		long positionBeginning = wr.BaseStream.Position;
		BinaryPayloadWriter.WriteHeader(action, wr);
		var entity = (PathRecord2)((object)action);
		new BrushWriter2().WriteTo(wr, entity.GetHeader());

		// Order is header, brush header, format as uint, width, height, flags, then the items.
		wr.Write((uint)entity.GetFormat());
		wr.Write(entity.GetWidth());
		wr.Write(entity.GetHeight());
		wr.Write(entity.GetFlags());

		foreach (TextRecord2 list in entity.GetItems())
		{
			new PackedDataWriter(positionBeginning, true).WriteBinary(wr, list);
		}

		return true;
	}
}



/// <summary>
/// Holds two 16-bit values, width and height, with paired get and set methods.
/// </summary>
internal sealed class SizeRecord2 : ShapeRecord5
{
	private short width;

	private short height;

	internal short Width()
	{
		var result = width;

		return result;
	}

	internal void Width(short value)
	{
		width = value;
	}

	internal short Height()
	{
		var result = height;

		return result;
	}

	internal void Height(short value)
	{
		height = value;
	}
}
