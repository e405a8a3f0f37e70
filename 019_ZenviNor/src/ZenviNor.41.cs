/*
 * Holds a set of small internal helpers for image export, CAD/DWG reading, scene building and
 * binary records. ViewportRenderer creates a tile writer on the first page and sends each later
 * canvas to it as a block. HeaderReader2 decodes a fixed header block, then decompresses it or
 * copies it raw before reading offsets into DwgHeaderVariables. CadFieldObject reads a field
 * object in strict stream order and keeps trailing object references so ReadExtraData can resolve
 * them once all objects are loaded. Other types parse space-separated style specs, read
 * fixed-layout style records, generate sequential GUID strings and read array payloads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using ZenviNor;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Field;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.ImageOptions;

/// <summary>
/// Export that cannot write directly or merge; it grows a running bounds rectangle and streams
/// canvases through a TileWriter.
/// </summary>
internal sealed class ViewportRenderer : ImageExporter2
{
	private TileWriter tileWriter;

	/// <summary>
	/// Starts as the area given to BeginExport and only grows in ExportImage.
	/// </summary>
	private Rectangle bounds;

	[SpecialName]
	protected override string GetFormatName()
	{
		return ResourceStrings2.GetString(-923693741);
	}

	protected override bool CanExportDirectly(CadRasterImage2 rasterImage, ImageBase image)
	{
		return false;
	}

	protected override bool IsMergedExport()
	{
		return false;
	}

	protected override void ExportDirectly(CadRasterImage2 rasterImage, Stream stream, ImageBase image, Rectangle area)
	{
		throw new NotSupportedException();
	}

	protected override void BeginExport(CadRasterImage2 rasterImage, Stream stream, ImageBase image, ImageExporter4.PageInfo page, Rectangle area, bool merged)
	{
		bounds = area;
	}

	protected override void EndExport(bool merged, ImageExporter4.PageInfo page)
	{
		tileWriter.Finish();
	}

	/// <summary>
	/// The writer is created only when the page slot is 0, so every later call depends on that
	/// first call having run. For example, bounds (0,0,100,100) and a shifted area from (50,50) of
	/// size 80x80 give Right and Bottom of 130, so bounds becomes (0,0) with size 130x130 before
	/// the writer is made.
	/// </summary>
	protected override void ExportImage(ImageExporter4.PageInfo page, RasterCanvas canvas, Stream stream, ImageBase image, Rectangle area)
	{
		if (page.GetSlot() == 0)
		{
			if (canvas is ITextStyleProvider provider)
			{
				// Canvases that provide text style data shift the area by their width and Y value
				// before the bounds check.
				area = new Rectangle(area.Left + provider.GetWidth(), area.Top + provider.GetY(), area.Width, area.Height);
			}
			if (area.Right > bounds.Right || area.Bottom > bounds.Bottom)
			{
				bounds = new Rectangle(bounds.Location, new Size(Math.Max(area.Right, bounds.Right) - bounds.Left, Math.Max(area.Bottom, bounds.Bottom) - bounds.Top));
			}
			// Uses the DICOM options on the image if present; otherwise EnsureOptions supplies
			// them.
			DicomExport options = DicomCompressionDefaults.EnsureOptions(image as DicomExport);
			tileWriter = new TileWriter(stream, bounds, GetSource().GetMemoryStrategy(), options, page.GetDepth(), null);
			tileWriter.Write();
		}
		tileWriter.WriteBlock(canvas);
	}
}
/// <summary>
/// Holds a record index that IndexOf parses from text, Accept applies to the document style and
/// ToString writes back out.
/// </summary>
internal sealed class IndexedRecord2 : NumericFormatBase
{
	private int recordIndex;

	[SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922797217);
	}

	public int GetRecordIndex()
	{
		return recordIndex;
	}

	public void SetRecordIndex(int value)
	{
		recordIndex = value;
	}

	/// <summary>
	/// Drops the first two characters and the last one and parses the rest as an int; "xx42y" gives
	/// Substring(2, 2) = "42". Text shorter than three characters or a non-numeric middle throws.
	/// The return value is always 0.
	/// </summary>
	public override int IndexOf(string text)
	{
		recordIndex = int.Parse(text.Substring(2, text.Length - 1 - 2));
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		// An index of -1 or less leaves the document style untouched.
		if (recordIndex <= -1)
		{
			return;
		}
		IImageData style = state.GetStyle();
		style.SetIndex(recordIndex);
	}

	public override string ToString()
	{
		// The index text replaces a placeholder in a resource template, and the result follows the
		// base separator.
		return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922797275).Replace(ResourceStrings2.GetString(-923331296), recordIndex.ToString());
	}
}
/// <summary>
/// Turns a transformer into one new node in a GLB scene, then passes that node on to the
/// transformer's own node visitor.
/// </summary>
internal readonly struct SceneNodeBuilder : SceneConverter.INodeVisitor<ZenviNor.FileFormats.GLB.Scene>
{
	private readonly ZenviNor.FileFormats.GLB.Scenes.FixedTransformer transformer;

	public SceneNodeBuilder(ZenviNor.FileFormats.GLB.Scenes.FixedTransformer transformer)
	{
		this.transformer = transformer;
	}

	private string GetName()
	{
		ZenviNor.FileFormats.GLB.Scenes.FixedTransformer fixedTransformer = transformer;
		if (fixedTransformer != null)
		{
			string name = fixedTransformer.Name;
			if (name != null)
			{
				return name;
			}
		}
		return ResourceStrings2.GetString(-923336345);
	}

	void SceneConverter.INodeVisitor<ZenviNor.FileFormats.GLB.Scene>.Visit(ZenviNor.FileFormats.GLB.Scene scene, SceneConverter converter)
	{
		// The transformer must supply a visitor for nodes; otherwise there is nothing to pass the
		// new node to, so this throws.
		if (!(transformer.GetNodeVisitor() is SceneConverter.INodeVisitor<ZenviNor.FileFormats.GLB.Node> visitor))
		{
			throw new InvalidOperationException(ResourceStrings2.GetString(-923343157));
		}
		ZenviNor.FileFormats.GLB.Node node = scene.CreateNode((string)null);
		node.Name = transformer.Name;
		ZenviNor.FileFormats.GLB.IO.JsonContent extras = transformer.Extras;
		// The node gets the clone returned by DeepClone, not the transformer's Extras object
		// itself.
		node.Extras = extras.DeepClone();
		node.LocalTransform = transformer.ChildTransform;
		visitor.Visit(node, converter);
	}
}
/// <summary>
/// Reads a table of slots, one per item reported by the reader context, each an unsigned 64-bit
/// value followed by an unsigned 32-bit value.
/// </summary>
internal sealed class EntryTable : AppInfoWriterBase
{
	public sealed class Slot
	{
		private int index;

		private ulong offset;

		private uint flags;

		public int GetIndex()
		{
			return index;
		}

		public void SetIndex(int value)
		{
			index = value;
		}

		public ulong GetOffset()
		{
			return offset;
		}

		public void SetOffset(ulong value)
		{
			offset = value;
		}

		public uint GetFlags()
		{
			return flags;
		}

		public void SetFlags(uint value)
		{
			flags = value;
		}

		/// <summary>
		/// Adds the 32-bit value to the 64-bit offset; an offset of 1000 with flags 24 gives 1024.
		/// </summary>
		public ulong ComputeEnd()
		{
			ulong num = GetOffset();
			return num + GetFlags();
		}
	}

	private EntryTable.Slot[] entries;

	[SpecialName]
	public override EntityCode GetAppInfoData()
	{
		return default(EntityCode);
	}

	public EntryTable.Slot[] GetEntries()
	{
		return entries;
	}

	private void SetEntries(EntryTable.Slot[] value)
	{
		entries = value;
	}

	/// <summary>
	/// Each slot takes 12 bytes: 8 for the offset, then 4 for the flags. Slots keep their position
	/// in the table as their index.
	/// </summary>
	public override void Visit(ByteStreamReader2 reader, ReferenceReader2.ReaderContext context)
	{
		int num = context.GetSource().GetCount();
		EntryTable.Slot[] array = new Slot[num];
		for (int i = 0; i < num; i++)
		{
			ulong startOffsetApplication = reader.ReadUInt64();
			uint fileSize = reader.ReadUInt32();
			array[i] = new EntryTable.Slot();
			array[i].SetIndex(i);
			array[i].SetOffset(startOffsetApplication);
			array[i].SetFlags(fileSize);
		}
		SetEntries(array);
	}
}
/// <summary>
/// Runs extra steps before the base reader: the buffer is cleared before the body is read, and the
/// stream seeks to the owner handle before the tail is read.
/// </summary>
internal sealed class FinalizingPass : BlockReferenceReader
{
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}
}
/// <summary>
/// Reads a DWG field object into a CadField, collects its trailing handle references, and later
/// resolves them against the loaded objects.
/// </summary>
internal class CadFieldObject : DwgObjectReader
{
	private readonly CadField field;

	private List<HandleEntry> handles;

	public CadFieldObject(CadField field, AcDbObjectType objectType, DimensionData data)
		: base(field, objectType, data)
	{
		this.field = field;
		SetHandles(new System.Collections.Generic.List<HandleEntry>());
	}

	/// <summary>
	/// The read order must match the stream layout exactly, because every read advances the same
	/// position. The main data record is read before the data-set loop but added after it, so it
	/// ends up last in CadFieldData.
	/// </summary>
	public override void ReadBody()
	{
		CadField cadField = field;
		long handle = GetHandle2();
		cadField.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
		ReadExtendedData(field.XdataContainer);
		GetHelpReader().ReadHeaderBits();
		field.Numreactors = ReadInt();
		GetHelpReader().ReadReactorBits();
		GetHelpReader().ReadDictionaryBits();
		field.EvaluatorId = ReadText();
		field.FieldCodeString = ReadText();
		field.ChildFieldsNumber = ReadInt();
		field.ObjectIDsNumber = ReadInt();
		field.Attribute91 = ReadInt();
		field.Attribute92 = ReadInt();
		field.Attribute94 = ReadInt();
		field.Attribute95 = ReadInt();
		field.Attribute96 = ReadInt();
		field.Attribute300 = ReadText();
		CadFieldData cadFieldData = new CadFieldData();
		ReadVersionSpecificData(cadFieldData);
		ReadFieldValue(cadFieldData);
		ReadTrailingData(cadFieldData);
		field.FormatString = ReadText();
		field.FormatStringLength = ReadInt();
		field.DataSetInTheField = ReadInt();
		// Each keyed data set is read with the same three steps as the main record, after first
		// reading its key string.
		for (int i = 0; i < field.DataSetInTheField; i++)
		{
			CadFieldData cadFieldData2 = new CadFieldData();
			cadFieldData2.FieldDataKeyString = ReadText();
			ReadVersionSpecificData(cadFieldData2);
			ReadFieldValue(cadFieldData2);
			ReadTrailingData(cadFieldData2);
			field.CadFieldData.Add(cadFieldData2);
		}
		field.CadFieldData.Add(cadFieldData);
		ReadTail();
	}

	/// <summary>
	/// While IsSoftOwnerSet is false, each handle is stored as SoftOwner in the same string format
	/// as ObjectHandle. Once it is true, only references with code 3 that resolve to another
	/// CadFieldObject add that object's handle to ChildFieldIds.
	/// </summary>
	public override void ReadExtraData(EntityCollection objects)
	{
		foreach (HandleEntry item in GetHandles())
		{
			long handle = ComputeRelativeHandle(item);
			if (!field.IsSoftOwnerSet)
			{
				field.SoftOwner = handle.ToString(ResourceStrings2.GetString(-923316904));
				continue;
			}
			CadFieldObject child = objects.FindByHandle(item.GetHandle()) as CadFieldObject;
			if (item.GetCode() == 3 && child != null)
			{
				field.ChildFieldIds.Add(child.GetHandle2().ToString(ResourceStrings2.GetString(-923316904)));
			}
		}
	}

	public override void ReadCommonData(CadDocument2 document)
	{
		CadObjectList objectList = document.GetObjectTable();
		objectList.Add(field);
	}

	private System.Collections.Generic.List<HandleEntry> GetHandles()
	{
		return handles;
	}

	private void SetHandles(System.Collections.Generic.List<HandleEntry> value)
	{
		handles = value;
	}

	/// <summary>
	/// Hook for subclasses; the base version reads nothing.
	/// </summary>
	protected virtual void ReadVersionSpecificData(CadFieldData data)
	{
	}

	/// <summary>
	/// Reads a type code, then one value chosen by it: 1 reads an int, 2 reads a double, 4 reads a
	/// format string. Any other code reads no value.
	/// </summary>
	private void ReadFieldValue(CadFieldData data)
	{
		data.FieldValueDataType = ReadInt();
		switch (data.FieldValueDataType)
		{
		case 4:
			data.Attribute001 = ReadFormatString();
			break;
		case 1:
			data.LongValue = ReadInt();
			break;
		case 2:
			data.DoubleValue = ReadDoubleField();
			break;
		}
	}

	protected virtual void ReadTrailingData(CadFieldData data)
	{
	}

	/// <summary>
	/// In the base class this consumes no bytes, so a type-4 value stays empty unless a subclass
	/// overrides it.
	/// </summary>
	protected virtual string ReadFormatString()
	{
		return string.Empty;
	}

	/// <summary>
	/// Reads object references until the position comes within 24 bytes of the stream end. Those
	/// references are held for ReadExtraData.
	/// </summary>
	protected override void ReadTail()
	{
		while (GetPosition() < GetStream().GetLength() - 24)
		{
			GetHandles().Add(ReadObjectRef());
		}
	}
}
internal class HandlerBase
{
	public virtual void ReadBody()
	{
	}

	/// <summary>
	/// Types that support writing must override this; the base version throws and includes the
	/// runtime type name in the message.
	/// </summary>
	public virtual void Process(BitWriter5 writer)
	{
		string text = ResourceStrings2.GetString(-923293099);
		Type type = GetType();
		throw new NotImplementedException(text + type.Name);
	}
}
internal static class VertexLocationHelper
{
	/// <summary>
	/// Returns the LocationPoint of a 2D or 3D vertex and null for any other entity.
	/// </summary>
	internal static Cad2DPoint GetLocationPoint(CadEntityBase entity)
	{
		Cad2DPoint result = (!(entity is Cad2DVertex)) ? ((entity is Cad3DVertex) ? (entity as Cad3DVertex).LocationPoint : null) : (entity as Cad2DVertex).LocationPoint;
		return result;
	}
}
internal sealed class HeaderReader2
{
	private Stream stream;

	private DwgHeaderVariables headerVariables;

	public HeaderReader2(Stream stream, DwgHeaderVariables headerVariables)
	{
		this.stream = stream;
		this.headerVariables = headerVariables;
	}

	/// <summary>
	/// Reads a fixed-size block at the header offset, decodes it, then reads a signed length. A
	/// non-negative length means that many compressed bytes to decompress into a ChunkSize buffer.
	/// A negative length means that many raw bytes to copy as they are. The header values are then
	/// read from fixed positions in that buffer.
	/// </summary>
	public void ReadHeaderVariables()
	{
		stream.Position = FormatOffsets.HeaderOffset;
		byte[] array = new byte[FormatOffsets.TrailerSize];
		int read = 0;
		// Stream.Read may return fewer bytes than asked for, so this loops until the block is full
		// and throws if the stream ends first.
		while (read < FormatOffsets.TrailerSize)
		{
			int count = stream.Read(array, read, FormatOffsets.TrailerSize - read);
			if (count <= 0)
			{
				throw new EndOfStreamException();
			}
			read += count;
		}
		DataCodec codec = new DataCodec();
		byte[] array2 = codec.Decode(array, 3);
		byte[] array3 = new byte[FormatOffsets.ChunkSize];
		int num = ByteConverter.ReadInt32At(array2, FormatOffsets.HeaderSize);
		int available = array2.Length - FormatOffsets.DataOffset;
		if (num >= 0)
		{
			if (available < 0 || num > available)
			{
				throw new InvalidDataException();
			}
			byte[] array4 = new byte[num];
			Array.Copy(array2, FormatOffsets.DataOffset, array4, 0, num);
			LzDecompressor2 decompressor = new LzDecompressor2(array4, array3);
			decompressor.TryDecompress();
		}
		else
		{
			// Negating int.MinValue would overflow, so it is rejected. For example, -40 copies 40
			// raw bytes only if at least 40 decoded bytes follow the data offset and the chunk
			// buffer holds 40.
			if (num == int.MinValue || available < 0 || -num > available || -num > array3.Length)
			{
				throw new InvalidDataException();
			}
			Array.Copy(array2, FormatOffsets.DataOffset, array3, 0, -num);
		}
		headerVariables.SetRevision((int)ByteConverter.ReadInt64At(array3, FormatOffsets.EntrySize));
		// Some stored offsets get FrameSize added and one below has 1 subtracted; the others are
		// stored as read.
		headerVariables.SetOffset1(ByteConverter.ReadInt64At(array3, FormatOffsets.IndexSize) + FormatOffsets.FrameSize);
		headerVariables.SetOffset2(ByteConverter.ReadInt64At(array3, FormatOffsets.SlotSize));
		headerVariables.SetOffset3(ByteConverter.ReadInt64At(array3, FormatOffsets.CellSize) + FormatOffsets.FrameSize);
		headerVariables.SetOffset4(ByteConverter.ReadInt64At(array3, FormatOffsets.PageSize));
		headerVariables.SetOffset5(ByteConverter.ReadInt64At(array3, FormatOffsets.TileSize) + FormatOffsets.FrameSize);
		headerVariables.SetOffset6(ByteConverter.ReadInt64At(array3, FormatOffsets.StripSize));
		headerVariables.SetOffset7(ByteConverter.ReadInt64At(array3, FormatOffsets.MarkerSize));
		headerVariables.SetOffset8(ByteConverter.ReadInt64At(array3, FormatOffsets.GroupSize));
		headerVariables.SetOffset9(ByteConverter.ReadInt64At(array3, FormatOffsets.BankSize));
		headerVariables.SetOffset10(ByteConverter.ReadInt64At(array3, FormatOffsets.SectionSize) - 1);
		headerVariables.SetOffset11(ByteConverter.ReadInt64At(array3, FormatOffsets.LabelSize));
		headerVariables.SetOffset12(ByteConverter.ReadInt64At(array3, FormatOffsets.RecordSize));
		headerVariables.SetOffset13(ByteConverter.ReadInt64At(array3, FormatOffsets.KeySize));
		headerVariables.SetOffset14(ByteConverter.ReadInt64At(array3, FormatOffsets.ValueSize));
		headerVariables.SetOffset15(ByteConverter.ReadInt64At(array3, FormatOffsets.FooterSize));
	}

	public void Finish()
	{
	}
}
/// <summary>
/// Holds two element holders, chosen by their payload, and writes them followed by a marker byte.
/// </summary>
internal sealed class DataSourceInfo : RecordBase4
{
	private ElementHolder2 sourceType;

	private ElementHolder2 dataOrg;

	public override System.Collections.Generic.IList<IBinaryRecord> AsList()
	{
		return null;
	}

	[SpecialName]
	public override string GetName()
	{
		// Returns the hex form of the same value that WriteMarker writes as its last byte.
		return ToHexString(72);
	}

	public override void WriteMarker(ExtendedBinaryWriter writer)
	{
		WriteObject(sourceType, writer);
		WriteObject(dataOrg, writer);
		writer.WriteByte(72);
	}

	/// <summary>
	/// Holders whose payload matches neither known command are ignored.
	/// </summary>
	protected internal override void WriteValue(ElementHolder2 value)
	{
		if (value.GetPayload() == PrintCommand.SourceType)
		{
			sourceType = value;
		}
		else if (value.GetPayload() == PrintCommand.DataOrg)
		{
			dataOrg = value;
		}
	}

	public ElementHolder2 GetSourceType()
	{
		return sourceType;
	}

	public void SetSourceType(ElementHolder2 value)
	{
		sourceType = value;
	}

	public ElementHolder2 GetDataOrg()
	{
		return dataOrg;
	}

	public void SetDataOrg(ElementHolder2 value)
	{
		dataOrg = value;
	}
}
internal sealed class VectorRasterizationPolicy : PdfImageFormatBase
{
	/// <summary>
	/// Allows export only when the base policy allows it and content is not to be rasterized as a
	/// bitmap.
	/// </summary>
	public override bool CanExport2(Image image, ImageOptionsBase options)
	{
		if (base.CanExport2(image, options))
		{
			return !options.VectorRasterizationOptions.ContentAsBitmap;
		}
		return false;
	}

	public override IImageExporter Export2(Image image, ImageOptionsBase options)
	{
		return new VectorRasterizer();
	}
}
/// <summary>
/// Splits a space-separated spec into prefixed indices, numbers and other words, and builds a
/// registered value node from it.
/// </summary>
internal abstract class TextStyleParser
{
	protected static ValueNode CreateFromSpec(string spec)
	{
		List<int> layers = ParseIndices(spec);
		return CreateFromSpec(spec, layers, ParseNumbers(spec), ParseStrings(spec));
	}

	protected static ValueNode CreateFromSpec(string fileName, List<int> layers, List<float> matrix, List<string> strMatrix)
	{
		// The whole spec is passed as the lookup keyword; if no provider matches, null is returned
		// without initializing anything.
		ValueNode result = EditorProviderRegistry.GetInstance().CreateByKeyword(fileName, null);
		if (result != null)
		{
			result.Initialize(fileName, layers, matrix, strMatrix);
		}
		return result;
	}

	/// <summary>
	/// Looks at every token, including the first. A token that starts with the prefix loses its
	/// first character and is parsed as an int, so a non-numeric rest throws. Only positive values
	/// are kept.
	/// </summary>
	protected static List<int> ParseIndices(string spec)
	{
		string[] array = spec.Split(' ');
		List<int> list = new List<int>();
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i].StartsWith(ResourceStrings2.GetString(-923331288)))
			{
				array[i] = array[i].Remove(0, 1);
				int num = int.Parse(array[i]);
				if (num > 0)
				{
					list.Add(num);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Skips the first token. A token that parses as a float is kept, unless its value text matches
	/// one of two resource strings while the previous token has the prefix and the token is either
	/// last or followed by a prefixed token.
	/// </summary>
	protected static List<float> ParseNumbers(string spec)
	{
		string[] array = spec.Split(' ');
		List<float> list = new List<float>();
		NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
		numberFormatInfo.NumberDecimalSeparator = ResourceStrings2.GetString(-923333581);
		for (int i = 1; i < array.Length; i++)
		{
			if (float.TryParse(array[i], NumberStyles.Float, numberFormatInfo, out var result) && ((!(result.ToString() == ResourceStrings2.GetString(-923326256)) && !(result.ToString() == ResourceStrings2.GetString(-923332216))) || (!array[i - 1].StartsWith(ResourceStrings2.GetString(-923331288)) || (i + 1 != array.Length && !array[i + 1].StartsWith(ResourceStrings2.GetString(-923331288))))))
			{
				list.Add(result);
			}
		}
		return list;
	}

	/// <summary>
	/// Skips the first token and keeps every later token that does not parse as a float with the
	/// same decimal separator.
	/// </summary>
	protected static List<string> ParseStrings(string spec)
	{
		string[] array = spec.Split(' ');
		List<string> list = new List<string>();
		NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
		numberFormatInfo.NumberDecimalSeparator = ResourceStrings2.GetString(-923333581);
		for (int i = 1; i < array.Length; i++)
		{
			if (!float.TryParse(array[i], NumberStyles.Float, numberFormatInfo, out var _))
			{
				list.Add(array[i]);
			}
		}
		return list;
	}
}
internal struct StyleRecord
{
	public ushort KindCode;

	public ushort Flags;

	public int Id;

	public double Weight;

	public StyleKind Kind;

	public MeasureUnit2 Unit;

	public string Name;

	public string Description;

	public ushort RecordSize;

	public ushort NameLength;

	public ushort DescriptionLength;

	public ushort Reserved1;

	public ushort Reserved2;

	public ushort UnitCode;

	public uint Reserved3;

	public uint Extra1;

	public uint Extra2;

	public ushort Extra3;

	public ushort Extra4;

	/// <summary>
	/// The fixed header is 32 bytes, ending with Reserved3. The name and description lengths are
	/// halved before being passed to ReadChars, so NameLength 8 reads 4 characters. Optional extras
	/// are read only while the record still has bytes left. The whole record is then re-read as raw
	/// bytes and stored under a key made from the last loaded file name, Id and Name.
	/// </summary>
	public void ReadRecord(BinaryReader reader, ResourceStore store)
	{
		long position = reader.BaseStream.Position;
		KindCode = reader.ReadUInt16();
		Kind = (StyleKind)KindCode;
		Flags = reader.ReadUInt16();
		Id = reader.ReadInt32();
		Weight = reader.ReadDouble();
		RecordSize = reader.ReadUInt16();
		NameLength = reader.ReadUInt16();
		DescriptionLength = reader.ReadUInt16();
		Reserved1 = reader.ReadUInt16();
		Reserved2 = reader.ReadUInt16();
		UnitCode = reader.ReadUInt16();
		Unit = (MeasureUnit2)UnitCode;
		Reserved3 = reader.ReadUInt32();
		Name = new string(reader.ReadChars(NameLength / 2));
		Description = new string(reader.ReadChars(DescriptionLength / 2));
		// If any byte of the record remains, this reads 10 bytes of extras; Extra4 is read only if
		// bytes still remain after that.
		if (position + RecordSize > reader.BaseStream.Position)
		{
			Extra1 = reader.ReadUInt32();
			Extra2 = reader.ReadUInt32();
			Extra3 = reader.ReadUInt16();
		}
		if (position + RecordSize > reader.BaseStream.Position)
		{
			Extra4 = reader.ReadUInt16();
		}
		reader.BaseStream.Seek(position, SeekOrigin.Begin);
		byte[] writeBuffer = reader.ReadBytes(RecordSize);
		store.Add(Path.GetFileNameWithoutExtension(DgnTreeLoader.Document.Files[DgnTreeLoader.Document.FileCount - 1].FileName) + ResourceStrings2.GetString(-923315047) + Id + ResourceStrings2.GetString(-923315047) + Name + ResourceStrings2.GetString(-923277002), writeBuffer);
		// Seeking to start plus RecordSize puts the reader at the next record, however many bytes
		// the parsing above consumed.
		reader.BaseStream.Seek(position + RecordSize, SeekOrigin.Begin);
	}
}
internal sealed class ReferenceHolder2
{
	private Bounds2 document;

	internal Bounds2 GetDocument()
	{
		return document;
	}

	internal void SetDocument(Bounds2 value)
	{
		document = value;
	}
}
internal sealed class CarriageReturnSymbol : NamedEntry2
{
	[SpecialName]
	internal override byte GetKind()
	{
		return Convert.ToByte((char)13);
	}
}
/// <summary>
/// Produces sequential GUID strings by incrementing bytes in the order given by incrementOrder.
/// </summary>
internal sealed class UniqueIdentifier
{
	private System.Guid current;

	private static readonly int[] incrementOrder;

	internal UniqueIdentifier(Guid? initial = null)
	{
		// With no initial value, it starts one step after Guid.Empty.
		current = initial.HasValue ? initial.Value : Increment(System.Guid.Empty);
	}

	internal string FormatAsString()
	{
		return current.ToString().ToUpperInvariant();
	}

	/// <summary>
	/// Adds one to the byte at each position in incrementOrder, stopping once no carry remains. A
	/// byte at 0xFF wraps to 0x00, and because the new byte is smaller than the old one, the carry
	/// moves to the next position.
	/// </summary>
	private static Guid Increment(Guid value)
	{
		byte[] array = value.ToByteArray();
		bool carry = true;
		for (int i = 0; i < incrementOrder.Length && carry; i++)
		{
			int index = incrementOrder[i];
			byte previous = array[index];
			array[index] = (byte)(previous + 1);
			carry = previous > array[index];
		}
		return new Guid(array);
	}

	private void Advance()
	{
		current = Increment(current);
	}

	/// <summary>
	/// Advances before formatting, so the first identifier returned is one step past the starting
	/// value.
	/// </summary>
	internal string GetNewIdentifier()
	{
		Advance();
		return FormatAsString();
	}
}
internal sealed class ArrayPayloadSerializer : CodecBase4
{
	internal override StyledElement CreateElement()
	{
		return new ArrayPayload();
	}

	/// <summary>
	/// Reads a count, then that many indices, then that many offsets, all as ints from the header.
	/// Any exception, including the one from a negative count in the array allocation, makes this
	/// return false.
	/// </summary>
	internal override bool ReadEntity(IRenderState2 state, StyledElement element)
	{
		if (state == null)
		{
			return false;
		}
		if (!(element is ArrayPayload payload))
		{
			return false;
		}
		if (state.GetHeader() == null)
		{
			return false;
		}
		try
		{
			payload.SetCount(state.GetHeader().ReadInt());
			payload.SetIndices(new int[payload.GetCount()]);
			payload.SetOffsets(new long[payload.GetCount()]);
			for (int i = 0; i < payload.GetCount(); i++)
			{
				payload.GetIndices()[i] = state.GetHeader().ReadInt();
			}
			for (int j = 0; j < payload.GetCount(); j++)
			{
				payload.GetOffsets()[j] = state.GetHeader().ReadInt();
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// If an element is already open on the stack, the payload becomes its child before base
	/// processing runs.
	/// </summary>
	internal override bool ProcessEntity(IRenderState2 state, StyledElement element)
	{
		if (state == null)
		{
			return false;
		}
		if (!(element is ArrayPayload item))
		{
			return false;
		}
		if (state.GetStack().Count > 0)
		{
			state.GetStack().Peek().GetChildren().Add(item);
		}
		return base.ProcessEntity(state, item);
	}
}
