/*
 * Reads and writes pieces of DWG, DXF and DWF data, mostly by moving fields between domain objects
 * and bit-level buffers in a fixed order that the file layout depends on. The sphere-class writer
 * serializes its fields and then emits the handle references gathered earlier by
 * CollectReferences. The MLeader and viewport readers fill domain objects field by field and leave
 * empty virtual hooks that subclasses fill in for version-specific fields. The stream reader
 * builds one shared read context from the upgraded image, and that context feeds the entity
 * factory and the header reader. The remaining types are small factories, converters, a
 * byte-signature probe, a header property bag and a stack-pair operation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Dwf;

/// <summary>
/// Writes one ACSH sphere class object, and builds its handle references in a separate pass before
/// they are written.
/// </summary>
internal class SphereClassEntry : CadObjectRecord3
{
	private readonly CadAcshSphereClass sphereClass;

	/// <summary>
	/// Handle references filled by CollectReferences and written by OnInitialize at the end of
	/// Close; the constructor starts it as an empty list.
	/// </summary>
	private List<HandleEntry> references;

	public SphereClassEntry(BitWriter5 buffer, CadAcshSphereClass sphere, DimensionData context)
		: base(AcDbObjectType.ACSH_SPHERE_CLASS, context)
	{
		SetBuffer(buffer);
		sphereClass = sphere;
		SetReferences(new List<HandleEntry>());
	}

	/// <summary>
	/// The write order below is the record layout, so inserting, dropping or reordering a write
	/// shifts every later field. Close must run after CollectReferences, or OnInitialize finds no
	/// references and writes none.
	/// </summary>
	public override void Close()
	{
		WriteXData(sphereClass.XdataContainer);
		GetObjectReader().__n05a56aa7f81a8afd4dcc3aaa(0);
		WriteInteger(sphereClass.Numreactors);
		GetObjectReader().__n235b4e91d08112807962a08f(true);
		GetObjectReader().__ne7c4a80647f50e22ac669485(sphereClass.StorageFlag);
		WriteInteger(sphereClass.EvalExprParentId);
		WriteInteger(sphereClass.EvalExprMajor);
		WriteInteger(sphereClass.EvalExprMinor);
		WriteSmallInt(sphereClass.EvalExprValueCode);
		WriteInteger(sphereClass.EvalExprNodeId);
		WriteInteger(sphereClass.HistoryNode.Major);
		WriteInteger(sphereClass.HistoryNode.Minor);
		// Every element of the history node's transform matrix is written, so its length decides
		// how many doubles follow.
		double[] transformMatrix = sphereClass.HistoryNode.TransformMatrix;
		foreach (double val in transformMatrix)
		{
			WriteDouble(val);
		}
		WriteColor(sphereClass.HistoryNode.ColorId);
		WriteInteger(sphereClass.HistoryNode.StepId);
		WriteInteger(sphereClass.Major);
		WriteInteger(sphereClass.Minor);
		WriteDouble(sphereClass.Radius);
		// References go last, after all data fields.
		OnInitialize();
	}

	/// <summary>
	/// Parses the hexadecimal handle strings (for example "1A" gives 26); Convert.ToInt64 throws
	/// FormatException on text that is not hexadecimal.
	/// </summary>
	public override void CollectReferences(ItemCollection12 records)
	{
		if (!string.IsNullOrEmpty(sphereClass.SoftOwner))
		{
			long nextHandle = Convert.ToInt64(sphereClass.SoftOwner, 16);
			CadObjectRecord3 ownerRecord = records.Find(nextHandle);
			if (ownerRecord != null)
			{
				HandleEntry entry = new HandleEntry();
				GetReferences().Add(entry);
				// Picks an encoding from the start positions. If this record starts at 100 and the
				// owner at 101, then 100 - 101 + 1 = 0 gives code 6. An owner at 99 gives code 8.
				// Any other position, such as 250, falls through to code 5, which stores the full
				// handle.
				if (GetStartPosition() - ownerRecord.GetStartPosition() + 1 == 0L)
				{
					entry.SetCode(6);
				}
				else if (GetStartPosition() - ownerRecord.GetStartPosition() - 1 == 0L)
				{
					entry.SetCode(8);
				}
				else
				{
					entry.SetCode(5);
					entry.SetIndex(CountSignificantBytes(nextHandle));
					entry.SetHandle(nextHandle);
				}
			}
		}
		// The material handle is always stored as code 5 with its full handle, and it is added
		// even when no record with that handle exists.
		if (!string.IsNullOrEmpty(sphereClass.HistoryNode.MaterialHandle))
		{
			long num = Convert.ToInt64(sphereClass.HistoryNode.MaterialHandle, 16);
			HandleEntry item = new HandleEntry();
			item.SetCode(5);
			item.SetIndex(CountSignificantBytes(num));
			item.SetHandle(num);
			GetReferences().Add(item);
		}
	}

	protected List<HandleEntry> GetReferences()
	{
		return references;
	}

	protected void SetReferences(List<HandleEntry> value)
	{
		references = value;
	}

	/// <summary>
	/// Passes each collected reference, in insertion order, to the base's
	/// __n93c0563273cdad678246dfe8.
	/// </summary>
	protected override void OnInitialize()
	{
		foreach (HandleEntry item in GetReferences())
		{
			__n93c0563273cdad678246dfe8(item);
		}
	}
}
internal class MLeaderContextDataReader : ContextDataReader
{
	private int contextIndex;

	/// <summary>
	/// The base fields are read first; after them comes either the MText block or the block-content
	/// block, selected by HasMText, and both paths end with the shared plane fields.
	/// </summary>
	public override void ReadBody()
	{
		base.ReadBody();
		if (ContextData.HasMText)
		{
			Read3DPointInto(ContextData.TextNormalDirection);
			Read3DPointInto(ContextData.TextLocationPoint);
			Read3DPointInto(ContextData.TextDirectionPoint);
			ContextData.TextRotation = AngleConverter.RadiansToDegrees(ReadDoubleField());
			ContextData.TextWidth = ReadDoubleField();
			ContextData.gkax = ReadDoubleField();
			ContextData.TextLineSpacingFactor = ReadDoubleField();
			ContextData.TextLineSpacingStyle = ReadShort();
			ContextData.TextColor = ReadColorIndex();
			ContextData.TextAttachmentType = ReadShort();
			ContextData.TextFlowDirection = ReadShort();
			ContextData.TextBackgroundColor = ReadColorIndex();
			ContextData.TextBackgroundScaleFactor = ReadDoubleField();
			ContextData.TextBackgroundTransparency = ReadInt();
			ContextData.TextBackgroundColorOn = ReadBit();
			ContextData.TextBackgroundFillOn = ReadBit();
			ContextData.TextColumnType = ReadShort();
			ContextData.UseTextAutoheight = ReadBit();
			ContextData.ColumnWidth = ReadDoubleField();
			ContextData.TextColumnGutterWidth = ReadDoubleField();
			ContextData.TextColumnFlowReversed = ReadBit();
			// The count read here says how many doubles follow. They are appended to the list from
			// fpin without clearing it first, and the first one also becomes TextColumnHeight.
			long num = ReadInt();
			for (int i = 0; i < num; i++)
			{
				ContextData.fpin().Add(ReadDoubleField());
			}
			if (ContextData.fpin().Count > 0)
			{
				ContextData.TextColumnHeight = ContextData.fpin()[0];
			}
			ContextData.TextUseWordBreak = ReadBit();
			// This bit is read only to keep the position aligned; its value is dropped.
			ReadBit();
		}
		else
		{
			ContextData.HasBlock = ReadBit();
			if (ContextData.HasBlock)
			{
				Read3DPointInto(ContextData.BlockContentNormalDirection);
				Read3DPointInto(ContextData.BlockContentPosition);
				Read3DPointInto(ContextData.BlockContentScale);
				ContextData.BlockContentRotation = ReadDoubleField();
				ContextData.BlockContentColor = ReadColorIndex();
				// Cleared first so that exactly 16 matrix values are in the list after each read.
				ContextData.BlockTransformationMatrixList.Clear();
				for (int j = 0; j < 16; j++)
				{
					ContextData.BlockTransformationMatrixList.Add(ReadDoubleField());
				}
			}
		}
		Read3DPointInto(ContextData.PlaneOriginPoint);
		Read3DPointInto(ContextData.PlaneXAxisDirection);
		Read3DPointInto(ContextData.PlaneYAxisDirection);
		ContextData.PlaneNormalReversed = ReadBit();
		// A hook that does nothing here; subclasses read their trailing fields through it after
		// the common ones.
		ReadExtraFields();
	}

	public int GetContextIndex()
	{
		return contextIndex;
	}

	public void SetContextIndex(int index)
	{
		contextIndex = index;
	}

	internal override string ReadText()
	{
		return ReadStringEntry();
	}

	protected virtual void ReadExtraFields()
	{
	}

	public CadMLeaderContextData GetContextData()
	{
		return ContextData;
	}

	public void SetContextData(CadMLeaderContextData data)
	{
		ContextData = data;
	}

	/// <summary>
	/// Returns the string at the current index of the buffer from GetColor and moves the index on
	/// by one, so successive calls yield successive strings. BeginWriting must have set up that
	/// buffer beforehand.
	/// </summary>
	protected string ReadStringEntry()
	{
		string text = GetColor()[GetColorIndex()];
		int num = GetColorIndex();
		SetColorIndex(num + 1);
		return text;
	}

	protected void WriteIndex()
	{
		SetPosition(GetContextIndex());
	}

	/// <summary>
	/// Starts a fresh string buffer at index 0. The stream slot one below the context index is
	/// checked, so a context index of 5 tests entry 4, and the buffer reads its strings only when
	/// that entry is true.
	/// </summary>
	protected void BeginWriting()
	{
		SetColor(new CompressedDataBuffer());
		SetColorIndex(0);
		long num = GetContextIndex() - 1L;
		if (GetStream()[num])
		{
			GetColor().Open(GetStream(), num, GetEncoding());
			GetColor().ReadStrings();
		}
	}
}
internal class ViewportReader : CadEntityHandler2
{
	private CadViewport viewport;

	public ViewportReader(CadViewport viewport, AcDbObjectType objectType, DimensionData context)
		: base(viewport, objectType, context)
	{
		SetViewport(viewport);
	}

	internal CadViewport GetViewport()
	{
		return viewport;
	}

	internal void SetViewport(CadViewport value)
	{
		viewport = value;
	}

	/// <summary>
	/// Reads the centre point, width and height, then calls the hooks in the order the format
	/// needs; here the hooks do nothing, and the method always returns true.
	/// </summary>
	public override bool HasExtendedData()
	{
		Read3DPointInto(GetViewport().CenterPoint);
		GetViewport().Width = ReadDoubleField();
		GetViewport().Height = ReadDoubleField();
		ReadGridSpacing();
		ReadSnapBasePoint();
		ReadViewSettings();
		ReadFrontClipping();
		ReadLensLength();
		return true;
	}

	/// <summary>
	/// Writes the same three leading values through reader, then calls the hooks for the remaining
	/// fields.
	/// </summary>
	protected override bool HasExtraData(BitWriter5 writer)
	{
		reader.WritePoint3D(GetViewport().CenterPoint);
		reader.WriteDouble(GetViewport().Width);
		reader.WriteDouble(GetViewport().Height);
		ReadSnapAngle();
		ReadSnapSpacing();
		ReadViewHeightValue();
		ReadBackClipping();
		ReadCircleSides();
		return true;
	}

	internal override string ReadText()
	{
		return ReadLabel();
	}

	internal override void WriteText(string text)
	{
		WriteLabel(text);
	}

	protected virtual void ReadSnapBasePoint()
	{
	}

	protected virtual void ReadSnapSpacing()
	{
	}

	protected virtual void ReadGridSpacing()
	{
	}

	protected virtual void ReadSnapAngle()
	{
	}

	protected virtual void ReadViewSettings()
	{
	}

	protected virtual void ReadViewHeightValue()
	{
	}

	protected virtual void ReadFrontClipping()
	{
	}

	protected virtual void ReadBackClipping()
	{
	}

	protected virtual void ReadLensLength()
	{
	}

	protected virtual void ReadCircleSides()
	{
	}

	/// <summary>
	/// A viewport whose ViewPortId is 0 takes the id of the first referenced ViewportObject. For
	/// example, with an own id of 0 and a referenced viewport with id 3 that is on, both ViewPortId
	/// and Status become 3. Status falls back to 1 only while the id is still 0.
	/// </summary>
	public override void ReadExtraData(EntityCollection entities)
	{
		base.ReadExtraData(entities);
		foreach (HandleEntry item in GetReferences())
		{
			ViewportObject viewportObject = entities.FindByHandle(item.GetHandle()) as ViewportObject;
			if (viewportObject == null)
			{
				continue;
			}
			if (GetViewport().ViewPortId == 0)
			{
				GetViewport().ViewPortId = viewportObject.Viewport.ViewPortId;
			}
			if (!viewportObject.IsOn())
			{
				continue;
			}
			if (GetViewport().ViewPortId != 0)
			{
				GetViewport().Status = GetViewport().ViewPortId;
			}
			else
			{
				GetViewport().Status = 1L;
			}
		}
	}
}
internal sealed class ObjectRecordHandler2 : PolylineVertexHandler
{
	public override void ReadBody()
	{
		// Clearing before the base read keeps data from a previous record out of this one.
		ClearBuffer();
		base.ReadBody();
	}

	public override void Process(BitWriter5 writer)
	{
		// The base processing sits between StartNewBuffer and CommitBuffer, so everything it
		// writes goes into one buffer that is committed as a unit.
		StartNewBuffer();
		base.Process(writer);
		CommitBuffer();
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	internal override void WriteText(string text)
	{
		WriteString(text);
	}

	protected override void ReadTail()
	{
		// Seeks to the owner handle before the base tail read, so the base starts at the right
		// position.
		SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void WriteFields(BitWriter5 writer)
	{
		ResetHandleBase();
		base.WriteFields(writer);
	}
}
internal sealed class SeqendFactory : ICadEntityProvider
{
	public CadEntityBase GetCadEntity()
	{
		return new CadSeqend();
	}
}
internal sealed class DictionaryVarFactory : IBaseObjectProvider
{
	public CadBaseObject GetBaseObject()
	{
		return new CadDictionaryVar();
	}
}
internal sealed class EnumStringConverter2 : EnumConverterBase<Catalog>
{
	/// <summary>
	/// Maps each of the seven Catalog values to its lowercase name; any other value throws
	/// ArgumentException.
	/// </summary>
	public override string Encode(Catalog value)
	{
		switch (value)
		{
		case Catalog.AacmBlue:
			return "aacm_blue";
		case Catalog.AacmBlue20:
			return "aacm_blue20";
		case Catalog.AacmBlue40:
			return "aacm_blue40";
		case Catalog.AacmBlue50:
			return "aacm_blue50";
		case Catalog.AacmGreen:
			return "aacm_green";
		case Catalog.AacmViolet:
			return "aacm_violet";
		case Catalog.Siemens:
			return "siemens";
		default:
			throw new ArgumentException("Wrong enum value");
		}
	}

	public override bool TryParse(string text, out Catalog value)
	{
		// Matching ignores case, and an unknown name returns false.
		switch (text.ToLower())
		{
		case "aacm_blue":
			value = Catalog.AacmBlue;
			return true;
		case "aacm_blue20":
			value = Catalog.AacmBlue20;
			return true;
		case "aacm_blue40":
			value = Catalog.AacmBlue40;
			return true;
		case "aacm_blue50":
			value = Catalog.AacmBlue50;
			return true;
		case "aacm_green":
			value = Catalog.AacmGreen;
			return true;
		case "aacm_violet":
			value = Catalog.AacmViolet;
			return true;
		case "siemens":
			value = Catalog.Siemens;
			return true;
		default:
			// When the name is not known, value gets the enum default, so check the return value
			// rather than this value.
			value = default(Catalog);
			return false;
		}
	}
}
internal class CadDwgStreamReader : ICloseable
{
	private EldeTix eldeTix;

	protected StreamContainer sourceStream;

	protected StreamContainer wrappedStream;

	protected string acadVersion;

	protected DimensionData readContext;

	public CadDwgStreamReader(Stream stream, StreamContainer source, EldeTix image)
	{
		// The image is upgraded before it is stored, so every later read and the context built
		// below see the upgraded image.
		image = CadVersionUpgrader.Create(image).Upgrade();
		SetEldeTix(image);
		wrappedStream = new StreamContainer(stream);
		sourceStream = source;
		acadVersion = GetEldeTix().Header.AcadVersion.ToString();
		// The shared read context carries the application and maintenance versions, the version
		// string and four style values copied from fnlw. The factory and every header reader get
		// this same instance.
		DimensionData data = new DimensionData();
		data.SetLevel(GetEldeTix().ApplicationVersion);
		data.SetWidth(GetEldeTix().MaintenanceVersion);
		data.SetLabel(acadVersion);
		data.GetStyle().ddsf(image.fnlw().ddse());
		data.GetStyle().ddsj(image.fnlw().ddsi());
		data.GetStyle().ddsh(image.fnlw().ddsg());
		data.GetStyle().ddsl(image.fnlw().ddsk());
		readContext = data;
	}

	public EldeTix GetEldeTix()
	{
		return eldeTix;
	}

	public void SetEldeTix(EldeTix image)
	{
		eldeTix = image;
	}

	/// <summary>
	/// Rewinds the source stream before handing it on, so the factory always reads from the start,
	/// and then calls ThrowUnsupported after initialization.
	/// </summary>
	public virtual void Close()
	{
		sourceStream.Seek(0L, ZenviNor.SeekOrigin.Begin);
		CadEntityFactory factory = CadEntityFactory.CreateByName(acadVersion);
		factory.Initialize(GetEldeTix(), sourceStream, wrappedStream, readContext, acadVersion);
		factory.ThrowUnsupported();
	}

	/// <summary>
	/// Every call creates a new header reader over the wrapped stream that shares one context.
	/// </summary>
	public virtual CadHeaderReader3 CreateReader()
	{
		return new CadHeaderReader4((Stream)wrappedStream, GetEldeTix(), readContext);
	}

	/// <summary>
	/// Builds a new factory from the version string on every call.
	/// </summary>
	protected CadEntityFactory GetVersionHandler()
	{
		return CadEntityFactory.CreateByName(acadVersion);
	}
}
internal abstract class DwfImageLoader : IImageLoader
{
	private string formatString;

	private IImageExporter2 exporter;

	protected DwfImageLoader(string format, IImageExporter2 imageExporter)
	{
		if (string.IsNullOrEmpty(format))
		{
			throw new ArgumentNullException("dwfFormatString");
		}
		if (imageExporter == null)
		{
			throw new ArgumentNullException("imageLoader");
		}
		formatString = format;
		exporter = imageExporter;
	}

	/// <summary>
	/// A null stream throws ArgumentNullException. If the exporter fails its capability check, a
	/// general Exception is thrown; otherwise the result is a DwfImage built from the exporter and
	/// the load options.
	/// </summary>
	public Image Load(Stream stream, LoadOptions loadOptions)
	{
		if (stream == null)
		{
			throw new ArgumentNullException("stream");
		}
		if (!exporter.__naca47927176e28280ee3549f())
		{
			throw new Exception("We do not support this type of DWF, DWFX, DWFZ file");
		}
		return new DwfImage(exporter, loadOptions);
	}
}
internal sealed class SentinelMarkerReader : CodecBase3
{
	internal override bool TryRead()
	{
		return false;
	}

	/// <summary>
	/// Probes for a three-byte signature. An empty stream gives a FailureResponse with false; a
	/// full match logs success and gives a FailureResponse with true. Otherwise the bytes consumed
	/// go to a ControlCodeParser so it can process them again.
	/// </summary>
	public override void Serialize(BufferedStream stream)
	{
		byte[] signature = new byte[3] { 0, 1, 185 };
		List<byte> list = new List<byte>();
		// Byte 13 is always placed first in the bytes handed to the parser. For a stream 0, 7 the
		// parser gets {13, 0, 7} with index left at 1.
		list.Add(13);
		List<byte> readBytes = list;
		int value = stream.ReadByte();
		if (value == -1)
		{
			GetHandle().femg(new FailureResponse(GetHandle(), false));
			return;
		}
		int index;
		// index reaches the signature length only when all three bytes match; a mismatch or a
		// stream that ends early stops it short, so the short prefix is not accepted.
		for (index = 0; value != -1 && index < signature.Length; index++, value = (index < signature.Length) ? stream.ReadByte() : value)
		{
			readBytes.Add((byte)value);
			if (value != signature[index])
			{
				break;
			}
		}
		if (index == signature.Length)
		{
			GetHandle().fema("DXF Signature understood.");
			GetHandle().femg(new FailureResponse(GetHandle(), true));
		}
		else
		{
			GetHandle().femg(new ControlCodeParser(GetHandle(), readBytes.ToArray()));
		}
	}
}
internal sealed class DictionaryEntryBuilder : PropertyBag2
{
	/// <summary>
	/// A null or empty name throws. "$tdcreate", matched in any case, goes through SetUsuValue, and
	/// every other name goes to the base setter.
	/// </summary>
	public override void SetText(string name, string value)
	{
		if (string.IsNullOrEmpty(name))
		{
			throw new ArgumentNullException("tagName", "Null dxfObjectProperty given in setting the Template Directory value.");
		}
		if (name.ToLower() == "$tdcreate")
		{
			SetUsuValue(name, value);
		}
		else
		{
			base.SetText(name, value);
		}
	}

	/// <summary>
	/// The setters below store their value under a fixed header key with SetRaw, each in its own
	/// wrapper type.
	/// </summary>
	public void SetLabel(string value)
	{
		SetRaw("$ACADVER", new NameHolder(value));
	}

	public void SetTitle(string value)
	{
		SetRaw("$INSBASE", new NameHolder(value));
	}

	public void SetLink(string value)
	{
		SetRaw("$DIMBLK", new XmpValueObject(value));
	}

	public void SetEnabled(bool value)
	{
		SetRaw("$tdcreate", new BoolFlag(value));
	}
}
internal sealed class PairSwapHandler : NamedReference
{
	/// <summary>
	/// A null reader is ignored. With fewer than two items it throws; otherwise the first item
	/// popped becomes dest and the second becomes source before both go to SetInScopes.
	/// </summary>
	internal override void Accept(DocumentReader3 reader)
	{
		if (reader == null)
		{
			return;
		}
		if (reader.GetItemCount() < 2)
		{
			throw new Exception("Too few coordinates");
		}
		TypedValue dest = reader.PopItem();
		TypedValue source = reader.PopItem();
		reader.SetInScopes(source, dest);
	}
}
/// <summary>
/// Each instance holds its own fresh serializer state and object index.
/// </summary>
internal sealed class ContextHolder9
{
	internal ToneCurve serializerState = new ToneCurve();

	internal ByteIdentityTable objectIndex = new ByteIdentityTable();
}
internal sealed class MatrixFactory : IVectorFactory
{
	/// <summary>
	/// The arguments are swapped: x goes into the second constructor slot and y into the first.
	/// </summary>
	public ToleranceValue CreateVector(float x, float y)
	{
		return new ToleranceValue(y, x);
	}

	/// <summary>
	/// Starts from a transform that negates both axes, then passes 270.0 to ayoi before returning
	/// it.
	/// </summary>
	public Transform2 GetBounds()
	{
		Transform2 transform = new Transform2(-1.0, 0.0, 0.0, -1.0, 0.0, 0.0);
		transform.ayoi(270.0);
		return transform;
	}
}
internal sealed class NamedReference4 : IVisitorTarget, IStringProperty, IKeyedNode, ILabelledText
{
	private string value;

	private string key;

	private string label;

	/// <summary>
	/// keyText is stored as key; GetValue35 returns it and SetValue11 sets it.
	/// </summary>
	internal NamedReference4(string labelText, string keyText, string valueText)
	{
		SetLabel(labelText);
		SetValue11(keyText);
		SetValue(valueText);
	}

	/// <summary>
	/// Despite its name, this checks only the label, so it returns true for a null or empty label.
	/// </summary>
	public bool IsThirdTextEmpty()
	{
		return string.IsNullOrEmpty(GetLabel());
	}

	public string GetValue()
	{
		return value;
	}

	public void SetValue(string text)
	{
		value = text;
	}

	public string GetValue35()
	{
		return key;
	}

	public void SetValue11(string text)
	{
		key = text;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string text)
	{
		label = text;
	}

	/// <summary>
	/// A null visitor is ignored. Otherwise the object hands itself to the visitor in a fixed
	/// order, once for each of the interface views used.
	/// </summary>
	public void AcceptVisitor(IStreamSource2 visitor)
	{
		if (visitor == null)
		{
			return;
		}
		visitor.AddSource((IVisitorTarget)this);
		visitor.AddSource((ILabelledText)this);
		visitor.Visit17(this);
		visitor.Visit31(this);
	}

	public void AcceptVisitor(EntryStream visitor)
	{
		if (visitor == null)
		{
			return;
		}
		visitor.__n79e61607574be3fae39f3acf((IKeyedNode)this);
		visitor.__n79e61607574be3fae39f3acf((ILabelledText)this);
		visitor.__n79e61607574be3fae39f3acf((IStringProperty)this);
	}
}
