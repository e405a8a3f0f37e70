/*
 * Groups several small, separate helpers for image export and CAD object input and output.
 * PsdImageOptions holds PSD export settings and a list of resource records, and it merges an XMP
 * packet into that list when one is set. ArgbPixelLoaderAdapter passes pixel values through an
 * index mask before handing them to an inner loader. ConnectionRecorder records index pairs for
 * endpoints that pass its checks. The CAD classes read or write their objects' fields in a fixed
 * order through base-class buffer calls, and they collect handle entries that are written last.
 */
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Psd;
using System;
using System.Collections.Generic;

/// <summary>
/// Export settings for PSD output. The defaults are RLE compression, RGB, 8 bits per channel, 4
/// channels, a merged image, and the PSD version. The resource records live in a list that this
/// object owns.
/// </summary>
internal sealed class PsdImageOptions : ImageBase
{
	private bool useCompression;
	private ModeHolder2 colorProfile;
	/// <summary>
	/// Readonly, so SetLayers refills this same list instead of replacing it, and arrays taken from
	/// ToLayerArray are snapshots.
	/// </summary>
	private readonly List<BinaryRecord> layers = new List<BinaryRecord>();
	private int rowAlignment = 6;
	private CompressionType3 compressionMethod = CompressionType3.RLE;
	private ColorModes colorMode = ColorModes.Rgb;
	private short bitsPerChannel = 8;
	private short channelCount = 4;
	private bool writeMergedImage = true;
	private PsdVersion psdVersion = PsdVersion.Psd;

	public PsdImageOptions()
	{
	}

	/// <summary>
	/// The base constructor copies the ImageBase state, then CopyFrom copies every PSD field,
	/// including the XMP packet reference.
	/// </summary>
	public PsdImageOptions(PsdImageOptions options)
		: base((ImageBase)options)
	{
		CopyFrom(options);
	}

	internal PsdImageOptions(PsdImage2 image)
		: base((CadRasterImage2)image)
	{
		layers = new List<BinaryRecord>();
		rowAlignment = 6;
		compressionMethod = CompressionType3.RLE;
		colorMode = ColorModes.Rgb;
		bitsPerChannel = 8;
		channelCount = 4;
		writeMergedImage = true;
		psdVersion = PsdVersion.Psd;
		// The image's export info supplies the real settings, and CopyFrom overwrites each default
		// assigned above; CopyFrom dereferences its source, so a null result here throws.
		PsdImageOptions exportOptions = image.CreateExportInfo();
		CopyFrom(exportOptions);
	}

	public override ZenviNor.XmpPacketWrapper GetXmpPacket()
	{
		return auis;
	}

	/// <summary>
	/// A non-null packet is wrapped as a clone in a TextRecord3 and merged into the current
	/// records. Setting null only clears the stored packet and leaves any record merged earlier in
	/// the list.
	/// </summary>
	public override void SetXmpPacket(ZenviNor.XmpPacketWrapper value)
	{
		auis = value;
		if (auis != null)
		{
			TextRecord3 record = new TextRecord3();
			record.SetPayload(auis.Clone());
			SetLayers(PsdImage2.MergeResourceBlocks(ToLayerArray(), record, true));
		}
	}

	internal BinaryRecord[] ToLayerArray()
	{
		return layers.ToArray();
	}

	/// <summary>
	/// Clear runs before AddRange, so passing this object's own ToLayerArray() result still works,
	/// since that array was copied first. A null value leaves the list empty.
	/// </summary>
	internal void SetLayers(BinaryRecord[] value)
	{
		layers.Clear();
		if (value != null)
		{
			layers.AddRange(value);
		}
	}

	public int GetRowAlignment()
	{
		return rowAlignment;
	}

	public void SetRowAlignment(int value)
	{
		rowAlignment = value;
	}

	public CompressionType3 GetCompressionMethod()
	{
		return compressionMethod;
	}

	public void SetCompressionMethod(CompressionType3 value)
	{
		compressionMethod = value;
	}

	public PsdVersion GetPsdVersion()
	{
		return psdVersion;
	}

	/// <summary>
	/// Only Psd and Psb are accepted; any other value, such as an out-of-range cast, throws
	/// PsdImageException and keeps the old version.
	/// </summary>
	public void SetPsdVersion(PsdVersion value)
	{
		if (value != PsdVersion.Psb && value != PsdVersion.Psd)
		{
			throw new PsdImageException(ResourceStrings2.GetString(-923754251));
		}
		psdVersion = value;
	}

	public ColorModes GetColorMode()
	{
		return colorMode;
	}

	public void SetColorMode(ColorModes value)
	{
		colorMode = value;
	}

	public short GetBitsPerChannel()
	{
		return bitsPerChannel;
	}

	public void SetBitsPerChannel(short value)
	{
		bitsPerChannel = value;
	}

	public short GetChannelCount()
	{
		return channelCount;
	}

	public void SetChannelCount(short value)
	{
		channelCount = value;
	}

	public bool GetUseCompression()
	{
		return useCompression;
	}

	public void SetUseCompression(bool value)
	{
		useCompression = value;
	}

	public bool GetWriteMergedImage()
	{
		return writeMergedImage;
	}

	public void SetWriteMergedImage(bool value)
	{
		writeMergedImage = value;
	}

	public ModeHolder2 GetColorProfile()
	{
		return colorProfile;
	}

	public void SetColorProfile(ModeHolder2 value)
	{
		colorProfile = value;
	}

	/// <summary>
	/// Copies all eleven fields. SetLayers gives this object its own list holding the source's
	/// record references, while the XMP wrapper and color profile are shared by reference.
	/// SetXmpPacket is not called, so no second merge happens; the copied records already hold any
	/// merged packet. SetPsdVersion still validates the source's version.
	/// </summary>
	private void CopyFrom(PsdImageOptions source)
	{
		bitsPerChannel = source.bitsPerChannel;
		SetChannelCount(source.channelCount);
		SetColorMode(source.GetColorMode());
		SetRowAlignment(source.GetRowAlignment());
		SetPsdVersion(source.GetPsdVersion());
		SetCompressionMethod(source.compressionMethod);
		SetLayers(source.ToLayerArray());
		useCompression = source.useCompression;
		writeMergedImage = source.writeMergedImage;
		colorProfile = source.colorProfile;
		auis = source.auis;
	}
}
/// <summary>
/// Wraps another loader: every Process call first runs IndexMaskHelper.MaskElementsByIndex on the
/// values array, and the inner loader then receives that same array with the other arguments
/// unchanged.
/// </summary>
internal sealed class ArgbPixelLoaderAdapter : ZenviNor.IPartialArgb32PixelLoader
{
	private readonly ZenviNor.IPartialArgb32PixelLoader innerLoader;

	public ArgbPixelLoaderAdapter(ZenviNor.IPartialArgb32PixelLoader loader)
	{
		innerLoader = loader;
	}

	public void Process(ZenviNor.Rectangle rect, int[] values, ZenviNor.Point point, ZenviNor.Point point2)
	{
		IndexMaskHelper.MaskElementsByIndex(values);
		innerLoader.Process(rect, values, point, point2);
	}
}
/// <summary>
/// The base is built from box.donl().feld(), and CreateCursor returns that same stored component on
/// every call instead of a new one.
/// </summary>
internal sealed class WrappedSourceBlock : EntryCollection10
{
	private ComponentBase component;

	public WrappedSourceBlock(ComponentBase box)
		: base(box.donl().feld())
	{
		component = box;
	}

	public override ComponentBase CreateCursor()
	{
		return component;
	}
}
/// <summary>
/// Plain holder for an unsigned 32-bit offset and length plus four flag bytes; the setters accept
/// any value without checks.
/// </summary>
internal sealed class PixelHeaderInfo
{
	private uint dataOffset;
	private uint dataLength;
	private byte flagsA;
	private byte flagsB;
	private byte flagsC;
	private byte flagsD;

	public uint GetDataOffset()
	{
		return dataOffset;
	}

	public void SetDataOffset(uint value)
	{
		dataOffset = value;
	}

	public uint GetDataLength()
	{
		return dataLength;
	}

	public void SetDataLength(uint value)
	{
		dataLength = value;
	}

	public byte GetFlagsA()
	{
		return flagsA;
	}

	public void SetFlagsA(byte value)
	{
		flagsA = value;
	}

	public byte GetFlagsB()
	{
		return flagsB;
	}

	public void SetFlagsB(byte value)
	{
		flagsB = value;
	}

	public byte GetFlagsC()
	{
		return flagsC;
	}

	public void SetFlagsC(byte value)
	{
		flagsC = value;
	}

	public byte GetFlagsD()
	{
		return flagsD;
	}

	public void SetFlagsD(byte value)
	{
		flagsD = value;
	}
}
internal sealed class ConnectionRecorder<T0, T1, T2, T3> : ConnectionNodeBase<T0, T1, T2, T3>
	where T1 : struct, IVectorTransform
	where T2 : struct, IVertexBuffer
	where T3 : struct, ISkinWeights
{
	private readonly List<IndexPair3> connections = new List<IndexPair3>();

	internal ConnectionRecorder(ConnectionGraph<T0, T1, T2, T3> palette, T0 key)
		: base(palette, key)
	{
	}

	/// <summary>
	/// Child nodes start with a copy of the parent's pairs in a separate list, so pairs recorded
	/// later on either node stay out of the other.
	/// </summary>
	private ConnectionRecorder(ConnectionGraph<T0, T1, T2, T3> palette, ConnectionRecorder<T0, T1, T2, T3> source, T0 key)
		: base(palette, (ConnectionNodeBase<T0, T1, T2, T3>)source, key)
	{
		connections.AddRange(source.connections);
	}

	internal override ConnectionNodeBase<T0, T1, T2, T3> CreateChild(ConnectionGraph<T0, T1, T2, T3> palette, T0 key)
	{
		return new ConnectionRecorder<T0, T1, T2, T3>(palette, this, key);
	}

	public override int Arity()
	{
		return 2;
	}

	/// <summary>
	/// Returns the live list itself, so callers see pairs added after the call.
	/// </summary>
	public override IReadOnlyList<IndexPair3> get_Connections()
	{
		return connections;
	}

	/// <summary>
	/// Returns (-1, -1) and records nothing when a check rejects either endpoint or both give the
	/// same axtc() value. Otherwise chqr maps each endpoint to an index, and the pair is stored and
	/// returned; for example, indices 3 and 7 store and return (3, 7).
	/// </summary>
	public override IndexPair3 RecordConnection(Change<T1, T2, T3> startColor, Change<T1, T2, T3> endColor)
	{
		// The dcbo check takes the endpoints by ref, so it can change them before chqr runs; when
		// aljr() is null, no check runs.
		if (chqm().aljr() != null)
		{
			if (!chqm().aljr().dcbo(ref startColor))
			{
				return new IndexPair3(-1, -1);
			}
			if (!chqm().aljr().dcbo(ref endColor))
			{
				return new IndexPair3(-1, -1);
			}
		}
		if (startColor.axtc() == endColor.axtc())
		{
			return new IndexPair3(-1, -1);
		}
		int num = chqr(in startColor);
		int num2 = chqr(in endColor);
		connections.Add(new IndexPair3(num, num2));
		return new IndexPair3(num, num2);
	}
}
internal sealed class CadBlockRecordObject : CadLayerTableReader
{
	public override void ReadBody()
	{
		ClearReadBuffer();
		base.ReadBody();
	}

	/// <summary>
	/// Base writing runs between StartNewBuffer and CommitBuffer, so the fields go into a fresh
	/// buffer that is committed at the end.
	/// </summary>
	public override void Process(BitWriter5 baseProxy)
	{
		BeginWriteBuffer();
		base.Process(baseProxy);
		CommitBuffer();
	}

	/// <summary>
	/// Reads a short, then explodability, then scalability. WriteZeroReactors writes the matching
	/// small int, bit and byte in the same order, and the two must stay in step.
	/// </summary>
	protected override void ReadReactorCount()
	{
		GetTableObject().frsp(ReadShort());
		GetTableObject().BlockExplodability = ReadByteField();
		GetTableObject().BlockScalability = ReadByteValue();
	}

	protected override void WriteZeroReactors()
	{
		reader.WriteSmallInt(GetTableObject().frso());
		reader.WriteBit(GetTableObject().BlockExplodability);
		reader.WriteByte((byte)GetTableObject().BlockScalability);
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	/// <summary>
	/// The reader is moved to the owner handle before the base tail is read.
	/// </summary>
	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void WriteFields(BitWriter5 baseProxy)
	{
		ResetHandleBase();
		base.WriteFields(baseProxy);
	}

	/// <summary>
	/// This object has no flags field: nothing is read and the result is always 0.
	/// </summary>
	protected override short ReadFlags()
	{
		return 0;
	}

	internal override void WriteText(string entityClassName)
	{
		WriteString(entityClassName);
	}

	private void ClearReadBuffer()
	{
		ClearBuffer();
	}

	private void BeginWriteBuffer()
	{
		StartNewBuffer();
	}
}
internal sealed class LayoutObjectFactory : IBaseObjectProvider
{
	public CadBaseObject GetBaseObject()
	{
		// Each call gives a new CadLayout.
		return new CadLayout();
	}
}
internal sealed class ResetVisibilityEntity : TextObjectBase
{
	protected override void ResetVisibility()
	{
		// Writes a single false flag.
		WriteFlag(false);
	}
}
internal class SolidBackgroundObject : CadObjectRecord3
{
	private readonly ZenviNor.FileFormats.Cad.CadObjects.Background.CadSolidBackground background;

	private List<HandleEntry> reactors;

	public SolidBackgroundObject(BitWriter5 proxyFlags, ZenviNor.FileFormats.Cad.CadObjects.Background.CadSolidBackground csb, DimensionData outCadStream)
		: base(AcDbObjectType.SOLID_BACKGROUND, outCadStream)
	{
		SetBuffer(proxyFlags);
		background = csb;
		SetReactors(new List<HandleEntry>());
	}

	/// <summary>
	/// Fixed write order: xdata, a 0 value, the reactor count, two flag calls, color index, color
	/// value, then the handle entries. Those entries come from CollectReferences, so it must run
	/// before Close or none are written.
	/// </summary>
	public override void Close()
	{
		WriteXData(background.XdataContainer);
		GetObjectReader().__n05a56aa7f81a8afd4dcc3aaa(0);
		WriteInteger(background.Numreactors);
		GetObjectReader().__n235b4e91d08112807962a08f(true);
		GetObjectReader().__ne7c4a80647f50e22ac669485(false);
		WriteInteger(background.GetColorIndex());
		WriteInteger(background.ColorValue);
		OnInitialize();
	}

	public override void CollectReferences(ItemCollection12 aggregateData)
	{
		if (!string.IsNullOrEmpty(background.SoftOwner))
		{
			// SoftOwner is parsed as hexadecimal, so "1F" gives 31; text that is not hexadecimal
			// makes Convert.ToInt64 throw FormatException.
			long value = Convert.ToInt64(background.SoftOwner, 16);
			HandleEntry item = new HandleEntry();
			item.SetCode(4);
			item.SetIndex(CountSignificantBytes(value));
			item.SetHandle(value);
			GetReactors().Add(item);
			// With a positive reactor count, the same entry is added a second time, so its handle
			// is written twice.
			if (background.Numreactors > 0)
			{
				GetReactors().Add(item);
			}
		}
	}

	protected List<HandleEntry> GetReactors()
	{
		return reactors;
	}

	protected void SetReactors(List<HandleEntry> value)
	{
		reactors = value;
	}

	/// <summary>
	/// Hands each collected entry to the writer in list order; an empty list writes nothing.
	/// </summary>
	protected override void OnInitialize()
	{
		HandleEntry current = default(HandleEntry);
		foreach (HandleEntry item in GetReactors())
		{
			current = item;
			__n93c0563273cdad678246dfe8(current);
		}
	}
}
internal class TextEntityWriter : AttDefEntity
{
	/// <summary>
	/// Each set bit in b marks a field holding its default, and that field is then left out of the
	/// stream. For example, rotation 0 and X scale 1 with all else non-default gives 1|8|0x10 =
	/// 0x19, so the oblique angle is written and rotation and scale are skipped.
	/// </summary>
	protected override void WriteMiddle()
	{
		byte b = 0;
		// Bit 0 is always set, and no field below depends on it.
		b = (byte)(b | 1u);

		if (dhra.SecondAlignment.X == 0.0 && dhra.SecondAlignment.Y == 0.0)
		{
			b = (byte)(b | 2u);
		}

		if (dhra.ObliqueAngle == 0.0)
		{
			b = (byte)(b | 4u);
		}

		if (dhra.RotationAngle == 0.0)
		{
			b = (byte)(b | 8u);
		}

		if (dhra.ScaleX == 1.0)
		{
			b = (byte)(b | 0x10u);
		}

		if (dhra.GenerationFlag == 0)
		{
			b = (byte)(b | 0x20u);
		}

		if (dhra.HorizontalAlignment == 0)
		{
			b = (byte)(b | 0x40u);
		}

		if (dhra.VerticalJustification == 0)
		{
			b = (byte)(b | 0x80u);
		}

		WriteByte(b);
		WriteReal(dhra.FirstAlignment.X);
		WriteReal(dhra.FirstAlignment.Y);
		if ((b & 2u) == 0)
		{
			// Each second-alignment coordinate is written with the matching first-alignment
			// coordinate passed as the second argument.
			WriteDouble2D(dhra.SecondAlignment.X, dhra.FirstAlignment.X);
			WriteDouble2D(dhra.SecondAlignment.Y, dhra.FirstAlignment.Y);
		}

		// The extrusion is always a new Cad3DPoint and is not taken from the entity.
		WriteExtrusion(new Cad3DPoint());
		WriteThickness(dhra.Thickness);
		if ((b & 4u) == 0)
		{
			WriteReal(dhra.ObliqueAngle);
		}

		if ((b & 8u) == 0)
		{
			// Rotation is held in degrees and written in radians; testing for zero on degrees
			// matches, since 0° is 0 rad.
			WriteReal(AngleConverter.DegreesToRadians(dhra.RotationAngle));
		}

		WriteReal(dhra.TextHeight);
		if ((b & 0x10u) == 0)
		{
			WriteReal(dhra.ScaleX);
		}

		WriteString(dhra.DefaultString);
		if ((b & 0x20u) == 0)
		{
			WriteSmallInt(dhra.GenerationFlag);
		}

		if ((b & 0x40u) == 0)
		{
			WriteSmallInt(dhra.HorizontalAlignment);
		}

		if ((b & 0x80u) == 0)
		{
			WriteSmallInt(dhra.VerticalJustification);
		}
	}
}
internal class TextObjectBase : FlaggedObjectTemplate
{
	/// <summary>
	/// Base field writing runs between InitializeDataList and SyncContextState, and SetText adds
	/// strings through AddStringValue instead of writing them straight away.
	/// </summary>
	public override void WriteFields()
	{
		InitializeDataList();
		base.WriteFields();
		SyncContextState();
	}

	public override void SetText(string entityClassName)
	{
		AddStringValue(entityClassName);
	}

	protected override void WriteExtra()
	{
		OnUpdate();
		base.WriteExtra();
	}
}
internal sealed class AttributeEntityBase : PolyFaceMeshEntity
{
	/// <summary>
	/// Same sequence as TextObjectBase: the data list is set up before the base Close, and the
	/// context state is synced after it.
	/// </summary>
	public override void Close()
	{
		InitializeDataList();
		base.Close();
		SyncContextState();
	}

	public override void WriteString(string entityClassName)
	{
		AddStringValue(entityClassName);
	}

	protected override void OnInitialize()
	{
		OnUpdate();
		base.OnInitialize();
	}
}
internal sealed class EmptyEntityStub : SplineEntity
{
	/// <summary>
	/// Both overrides are empty, so these steps read nothing for this entity.
	/// </summary>
	protected override void __n4b53198535b91482add9c0d8()
	{
	}

	protected override void ReadKnots()
	{
	}
}
internal sealed class EntityBlockWriter : AcshBoxClassReader
{
	/// <summary>
	/// The buffer is cleared before the base body is read, and the tail read seeks to the owner
	/// handle first, as in CadBlockRecordObject.
	/// </summary>
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}
}
internal class LeaderEntityWriter : SectionViewStyleRecord
{
	/// <summary>
	/// Wraps the base Close with InitializeDataList and SyncContextState, and OnUpdate runs before
	/// the base OnInitialize.
	/// </summary>
	public override void Close()
	{
		InitializeDataList();
		base.Close();
		SyncContextState();
	}

	public override void WriteString(string entityClassName)
	{
		AddStringValue(entityClassName);
	}

	protected override void OnInitialize()
	{
		OnUpdate();
		base.OnInitialize();
	}
}
internal class AcshPyramidObject : CadObjectRecord3
{
	private readonly CadAcshPyramidClass pyramid;

	private List<HandleEntry> reactors;

	public AcshPyramidObject(BitWriter5 proxyFlags, CadAcshPyramidClass csb, DimensionData outCadStream)
		: base(AcDbObjectType.ACSH_PYRAMID_CLASS, outCadStream)
	{
		SetBuffer(proxyFlags);
		pyramid = csb;
		SetReactors(new List<HandleEntry>());
	}

	/// <summary>
	/// After the header values, the evaluation data, history node, transform matrix values in
	/// enumeration order, color and step are written, followed by the pyramid size values. Handle
	/// entries come last from OnInitialize.
	/// </summary>
	public override void Close()
	{
		WriteXData(pyramid.XdataContainer);
		GetObjectReader().__n05a56aa7f81a8afd4dcc3aaa(0);
		WriteInteger(pyramid.Numreactors);
		GetObjectReader().__n235b4e91d08112807962a08f(true);
		GetObjectReader().__ne7c4a80647f50e22ac669485(pyramid.StorageFlag);
		WriteInteger(pyramid.EvalExprParentId);
		WriteInteger(pyramid.EvalExprMajor);
		WriteInteger(pyramid.EvalExprMinor);
		WriteSmallInt(pyramid.EvalExprValueCode);
		WriteInteger(pyramid.EvalExprNodeId);
		WriteInteger(pyramid.HistoryNode.Major);
		WriteInteger(pyramid.HistoryNode.Minor);
		foreach (double item in pyramid.HistoryNode.TransformMatrix)
		{
			WriteDouble(item);
		}

		WriteColor(pyramid.HistoryNode.ColorId);
		WriteInteger(pyramid.HistoryNode.StepId);
		WriteInteger(pyramid.Major);
		WriteInteger(pyramid.Minor);
		WriteDouble(pyramid.Height);
		WriteInteger(pyramid.Sides);
		WriteDouble(pyramid.Radius);
		WriteDouble(pyramid.TopRadius);
		OnInitialize();
	}

	/// <summary>
	/// A soft owner adds an entry only if aggregateData finds it. The code depends on start
	/// positions: with the owner at 10, a start of 9 gives code 6, 11 gives code 8, and any other
	/// start gives code 5 with the full handle.
	/// </summary>
	public override void CollectReferences(ItemCollection12 aggregateData)
	{
		if (!string.IsNullOrEmpty(pyramid.SoftOwner))
		{
			long id = Convert.ToInt64(pyramid.SoftOwner, 16);
			CadObjectRecord3 owner = aggregateData.Find(id);
			if (owner != null)
			{
				HandleEntry entry = new HandleEntry();
				GetReactors().Add(entry);
				if (GetStartPosition() - owner.GetStartPosition() + 1 == 0L)
				{
					entry.SetCode(6);
				}
				else if (GetStartPosition() - owner.GetStartPosition() - 1 == 0L)
				{
					entry.SetCode(8);
				}
				else
				{
					entry.SetCode(5);
					entry.SetIndex(CountSignificantBytes(id));
					entry.SetHandle(id);
				}
			}
		}

		// A material handle is always added as code 5 with its full handle, after any owner entry.
		if (!string.IsNullOrEmpty(pyramid.HistoryNode.MaterialHandle))
		{
			long value = Convert.ToInt64(pyramid.HistoryNode.MaterialHandle, 16);
			HandleEntry item = new HandleEntry();
			item.SetCode(5);
			item.SetIndex(CountSignificantBytes(value));
			item.SetHandle(value);
			GetReactors().Add(item);
		}
	}

	protected List<HandleEntry> GetReactors()
	{
		return reactors;
	}

	protected void SetReactors(List<HandleEntry> value)
	{
		reactors = value;
	}

	protected override void OnInitialize()
	{
		HandleEntry current = default(HandleEntry);
		foreach (HandleEntry item in GetReactors())
		{
			current = item;
			__n93c0563273cdad678246dfe8(current);
		}
	}
}
internal sealed class ShapeEntityWriter : InsertEntityConverter
{
	/// <summary>
	/// The base result is ignored and the array settings are always read, so this always reports
	/// extra data.
	/// </summary>
	protected override bool HasExtraData()
	{
		base.HasExtraData();
		ReadArraySettings();
		return true;
	}

	public override void WriteString(string entityClassName)
	{
		// Strings go through WriteStringField.
		WriteStringField(entityClassName);
	}
}
