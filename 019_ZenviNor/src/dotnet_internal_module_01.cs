/*
 * Reads and writes records for CAD and Collada data. Small binary readers build result objects
 * from fixed-size fields. Writer classes emit entity and object fields through a CadFileWriter as
 * coded attributes, and EldeTixWriter drives entity output by looking up a handler for each entity
 * in a CadEntityHandlerMap. The DWG-style object classes read or write handles, reactors and owner
 * references in a fixed sequence. Several classes only hold settings or parsed state behind get
 * and set pairs. Most classes override single steps of a base class, so they depend on the base
 * class calling those steps at the right point in the stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Collada.FileParser;
using ZenviNor.FileFormats.Collada.FileParser.Elements;

/// <summary>
/// Reads a fixed layout: a 32-bit handle value, a 32-bit flags word, then an array of records that
/// is parsed according to those flags.
/// </summary>
internal sealed class ObjectDataReader3 : RecordParserBase
{
	internal override KindedBase ReadPayload(BinaryReader reader)
	{
		ItemGroup2 result = new ItemGroup2();
		result.SetHandle((PaletteFlags)reader.ReadUInt32());
		result.SetFlags(reader.ReadUInt32());
		// The array reader is given the flags stored on the line above, so the flags must be read
		// before the array.
		result.SetItems(RecordArrayReaders.ReadRecordArray(result.GetFlags(), reader));
		return result;
	}
}

internal sealed class EntityReader5 : RecordParserBase
{
	/// <summary>
	/// Total byte size of the record, including the two 4-byte header fields read first.
	/// </summary>
	private readonly int recordSize;

	internal EntityReader5(int size)
	{
		recordSize = size;
	}

	internal override KindedBase ReadPayload(BinaryReader reader)
	{
		int payloadLength = default(int);
		CompositeKey8 key = new CompositeKey8();
		key.SetFirstPart((BrushDataFlags)reader.ReadUInt32());
		// The value is read as a signed int and converted to uint before the enum cast, so
		// negative values keep their bit pattern.
		key.SetSecondPart((WrapMode4)(uint)reader.ReadInt32());
		// The two 32-bit header fields take 8 bytes and the rest of the record is payload, so a
		// 40-byte record gives the extended reader 32 bytes. A recordSize below 8 yields a
		// negative length.
		payloadLength = recordSize - 8;
		// The extended reader is given the first part as its kind, so it must be set before this
		// line.
		key.SetThirdPart((ResourcePair)new ExtendedRecordReader(key.GetFirstPart(), payloadLength).ReadPayload(reader));
		return key;
	}
}

/// <summary>
/// Maps the six mzn values 0 to 5 to resource strings and back. Encode and TryParse use the same
/// string key for each value, so a name that Encode produced parses back to the same value.
/// </summary>
internal sealed class ModeNameConverter4 : EnumConverterBase<mzn>
{
	public override string Encode(mzn mode)
	{
		switch (mode)
		{
		case (mzn)0:
			return ResourceStrings2.GetString(-923525110);
		case (mzn)1:
			return ResourceStrings2.GetString(-923525095);
		case (mzn)2:
			return ResourceStrings2.GetString(-923304159);
		case (mzn)3:
			return ResourceStrings2.GetString(-923524630);
		case (mzn)4:
			return ResourceStrings2.GetString(-923524666);
		case (mzn)5:
			return ResourceStrings2.GetString(-923524653);
		// Any value outside 0 to 5 has no name and throws.
		default:
			throw new ArgumentException(ResourceStrings2.GetString(-923334613));
		}
	}

	public override bool TryParse(string text, out mzn mode)
	{
		// Input is lowercased before comparing, so matching ignores case only as far as the
		// resource strings are lowercase. A null text throws here.
		string lower = text.ToLower();
		if (lower == ResourceStrings2.GetString(-923525110))
		{
			mode = (mzn)0;
			return true;
		}
		if (lower == ResourceStrings2.GetString(-923525095))
		{
			mode = (mzn)1;
			return true;
		}
		if (lower == ResourceStrings2.GetString(-923304159))
		{
			mode = (mzn)2;
			return true;
		}
		if (lower == ResourceStrings2.GetString(-923524630))
		{
			mode = (mzn)3;
			return true;
		}
		if (lower == ResourceStrings2.GetString(-923524666))
		{
			mode = (mzn)4;
			return true;
		}
		if (lower == ResourceStrings2.GetString(-923524653))
		{
			mode = (mzn)5;
			return true;
		}
		// An unknown name returns false and leaves mode at its default value.
		mode = default(mzn);
		return false;
	}
}

/// <summary>
/// Holds mutable settings behind public get and set pairs with no validation.
/// </summary>
internal sealed class ViewportSettings2
{
	private bool enabled;

	private bool locked;

	private IStringCodec options;

	private LengthUnit palette;

	private bool snap;

	private bool smooth;

	private float tolerance;

	private float scale;

	private float threshold;

	private PaintMode camera;

	private bool showGrid;

	private bool showAxes;

	private FormatTarget renderer;

	private bool animate;

	public ViewportSettings2()
	{
		// Defaults: tolerance 2500, scale 1 and threshold 0.25. Every other field keeps its type
		// default.
		tolerance = 2500f;
		scale = 1f;
		threshold = 0.25f;
	}

	/// <summary>
	/// Sets the same three float defaults as the parameterless constructor and then applies the
	/// given values, so a change to a default must be made in both constructors.
	/// </summary>
	public ViewportSettings2(bool isEnabled, bool isLocked, IStringCodec codec)
	{
		tolerance = 2500f;
		scale = 1f;
		threshold = 0.25f;
		enabled = isEnabled;
		locked = isLocked;
		options = codec;
	}

	public FormatTarget Renderer
	{
		get { return renderer; }
		set { renderer = value; }
	}

	public bool ShowGrid
	{
		get { return showGrid; }
		set { showGrid = value; }
	}

	public bool ShowAxes
	{
		get { return showAxes; }
		set { showAxes = value; }
	}

	public bool Enabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	public bool Locked
	{
		get { return locked; }
		set { locked = value; }
	}

	public IStringCodec Options
	{
		get { return options; }
		set { options = value; }
	}

	public LengthUnit Palette
	{
		get { return palette; }
		set { palette = value; }
	}

	public bool Snap
	{
		get { return snap; }
		set { snap = value; }
	}

	public bool Smooth
	{
		get { return smooth; }
		set { smooth = value; }
	}

	public float Tolerance
	{
		get { return tolerance; }
		set { tolerance = value; }
	}

	public float Scale
	{
		get { return scale; }
		set { scale = value; }
	}

	public float Threshold
	{
		get { return threshold; }
		set { threshold = value; }
	}

	public PaintMode Camera
	{
		get { return camera; }
		set { camera = value; }
	}

	public bool Animate
	{
		get { return animate; }
		set { animate = value; }
	}
}

internal sealed class EldeTixWriter : IEldeTixRenderer
{
	private CadEntityHandlerMap handlerMap = new CadEntityHandlerMap();

	public EldeTixWriter()
	{
	}

	/// <summary>
	/// Writes an opening and a closing attribute around the entities. The image's own entity list
	/// comes first, then the entities of each attached document in enumeration order. A null
	/// document collection is skipped.
	/// </summary>
	public void Render(EldeTix image, CadFileWriter writer)
	{
		writer.WriteAttribute(0, ResourceStrings2.GetString(-923320075));
		writer.WriteAttribute(2, ResourceStrings2.GetString(-923315488));
		WriteEntities(image.fnkw, writer);
		if (image.fnla != null)
		{
			using (IEnumerator<ICadDocument> enumerator = image.fnla.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// Each document is asked for its entities with a default EntityContext.
					List<CadEntityBase> value = enumerator.Current.GetEntities(default(EntityContext));
					WriteEntities(value, writer);
				}
			}
		}
		writer.WriteAttribute(0, ResourceStrings2.GetString(-923320121));
	}

	public void WriteEntities(IEnumerable<CadEntityBase> entities, CadFileWriter writer)
	{
		CadEntityBase cadEntityBase = default(CadEntityBase);
		foreach (CadEntityBase item in entities)
		{
			cadEntityBase = item;
			WriteEntity(cadEntityBase, writer);
		}
	}

	private void WriteEntity(CadEntityBase entity, CadFileWriter writer)
	{
		// Output is dispatched by handler lookup, so a new entity type needs an entry in
		// CadEntityHandlerMap.
		handlerMap.FindEntityHandler(entity).Render(entity, writer);
	}
}

/// <summary>
/// Writes the sun fields after the common base fields and a code 100 marker. The cast throws
/// InvalidCastException for any entity that is not a CadSun.
/// </summary>
internal sealed class CadSunWriter : EntityWriterBase2
{
	protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
	{
		CadSun sun = (CadSun)entity;
		base.WriteCommonFields(entity, writer);
		writer.WriteAttribute(100, ResourceStrings2.GetString(-923318418));
		writer.WriteAttribute(CadEntityAttribute.Cad090, sun.VersionNumber);
		writer.WriteAttribute(CadEntityAttribute.Cad290, sun.Status);
		writer.WriteAttribute(CadEntityAttribute.Cad063, sun.Color);
		writer.WriteAttribute(CadEntityAttribute.Cad040, sun.Intensity, false);
		writer.WriteAttribute(CadEntityAttribute.Cad291, sun.Shadows);
		writer.WriteAttribute(CadEntityAttribute.Cad091, sun.JulianDay);
		writer.WriteAttribute(CadEntityAttribute.Cad092, sun.Time);
		writer.WriteAttribute(CadEntityAttribute.Cad292, sun.DaylightSavings);
		writer.WriteAttribute(CadEntityAttribute.Cad070, sun.ShadowType);
		writer.WriteAttribute(CadEntityAttribute.Cad071, sun.ShadowMapSize);
		writer.WriteAttribute(CadEntityAttribute.Cad280, sun.ShadowSoftness);
	}
}

/// <summary>
/// Writes the subclass data of an environment object after the base data. The cast through object
/// throws at run time for any CadBaseObject that is not a RapidRenderEnvironment.
/// </summary>
internal sealed class CadBaseObjectWriter : CadObjectWriter2
{
	[SpecialName]
	protected override string __nccee5204db7a81a8c7f43a5f()
	{
		return ResourceStrings2.GetString(-923312282);
	}

	protected override void WriteSubclassData(CadBaseObject cadObject, CadFileWriter writer)
	{
		base.WriteSubclassData(cadObject, writer);
		RapidRenderEnvironment environment = (RapidRenderEnvironment)(object)cadObject;
		writer.WriteAttribute(CadEntityAttribute.Cad090, environment.Version);
		// Code 290 is written twice, first for the optional flag and then for the enabled state at
		// 322, so the two values are told apart only by their position.
		writer.WriteAttribute(CadEntityAttribute.Cad290, environment.GetOptionalFlag());
		writer.WriteAttribute(CadEntityAttribute.Cad001, environment.BackgroundName);
		writer.WriteAttribute(CadEntityAttribute.Cad040, environment.Rotation, false);
		writer.WriteAttribute(CadEntityAttribute.Cad290, environment.IsEnabled());
		writer.WriteAttribute(CadEntityAttribute.Cad340, environment.FilePath);
	}
}

/// <summary>
/// Holds the parsed parts of a shell element behind plain get and set pairs. The parsing itself is
/// handed to the walker that CreateHandler returns.
/// </summary>
internal sealed class ShellElementParser : ElementHolder, IPayloadHolder, IBindMaterialHolder, CurveSet, ISurfaceHolder, IDepthTracker, IOrientationSource
{
	private Matrix4 content;

	private BindMaterial bindMaterial;

	private Curves curves;

	private Surfaces surfaces;

	private int depth;

	private OrientationTypes orientation;

	[SpecialName]
	public Matrix4 GetContent()
	{
		return content;
	}

	[SpecialName]
	public void SetContent(Matrix4 value)
	{
		content = value;
	}

	[SpecialName]
	public BindMaterial GetBindMaterial()
	{
		return bindMaterial;
	}

	[SpecialName]
	public void SetBindMaterial(BindMaterial value)
	{
		bindMaterial = value;
	}

	[SpecialName]
	public Curves GetCurves()
	{
		return curves;
	}

	[SpecialName]
	public void SetCurves(Curves value)
	{
		curves = value;
	}

	[SpecialName]
	public Surfaces GetSurfaces()
	{
		return surfaces;
	}

	[SpecialName]
	public void SetSurfaces(Surfaces value)
	{
		surfaces = value;
	}

	[SpecialName]
	public int GetDepth()
	{
		return depth;
	}

	[SpecialName]
	public void SetDepth(int value)
	{
		depth = value;
	}

	[SpecialName]
	public OrientationTypes GetOrientation()
	{
		return orientation;
	}

	[SpecialName]
	public void SetOrientation(OrientationTypes value)
	{
		orientation = value;
	}

	internal ShellElementParser(Shells shells)
		: base(shells)
	{
		// Depth starts at -1 rather than the int default of 0.
		SetDepth(-1);
	}

	internal override ColladaReaderBase CreateHandler()
	{
		return new ColladaShapeWalker();
	}
}

/// <summary>
/// Adds a step before each base step: the buffer is cleared before the body is read, and the reader
/// is moved to the owner handle before the tail is read.
/// </summary>
internal sealed class ProcessingStep : RadDimLargeHandler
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

internal sealed class MLeaderStyleSetup : MLeaderStyleHandler2
{
	protected override void __n81d43fe4c8ecdd1608eea7fe()
	{
		// Reads a single bit from the stream and stores it as the style's block update setting.
		GetStyleObject().EnableBlockUpdate = ReadBit();
	}
}

internal sealed class ShortFieldCodec : ExtendedRecord4
{
	public override short ReadFlags()
	{
		// Reads a short from bmul at the current offset, then stores the accessor's advanced
		// offset in bmum so the next read continues after it.
		ShortStreamAccessor accessor = new ShortStreamAccessor(bmul, GetOffset());
		short flags = accessor.ReadShort();
		bmum = accessor.GetOffset();
		SetFlags(flags);
		return flags;
	}

	public override void WriteFlags(short flags)
	{
		// Writing goes through a new accessor built on the owner, not through the offset-based one
		// used for reading.
		new ShortStreamAccessor(GetOwner()).WriteShort(flags, true);
	}
}

internal class PolylineDeltaCalculator : LwPolylineWriter
{
	protected override void OnWriteTail()
	{
		// An empty polyline writes nothing.
		if (GetLwPolyline().Coordinates.Count <= 0)
		{
			return;
		}
		// The first point is written as full values and each later point is written relative to
		// the one before it. For points (1,2) and (4,6), the values 4 and 6 are written paired
		// with 1 and 2.
		Cad2DPoint cad2DPoint = GetLwPolyline().Coordinates[0];
		WriteReal(cad2DPoint.X);
		WriteReal(cad2DPoint.Y);
		for (int i = 1; i < GetLwPolyline().Coordinates.Count; i++)
		{
			Cad2DPoint cad2DPoint2 = GetLwPolyline().Coordinates[i];
			WriteDouble2D(cad2DPoint2.X, cad2DPoint.X);
			WriteDouble2D(cad2DPoint2.Y, cad2DPoint.Y);
			// Each point becomes the reference for the next one, so the deltas chain from point to
			// point rather than from the first point.
			cad2DPoint = cad2DPoint2;
		}
	}
}

internal class PolygonMeshEntry : EntityHandlerBase
{
	private readonly CadPolygonMesh polygonMesh;

	public PolygonMeshEntry(BitWriter5 writer, CadPolygonMesh mesh, DimensionData data)
		: base(writer, mesh, AcDbObjectType.POLYLINE_MESH, data)
	{
		polygonMesh = mesh;
	}

	public override void CollectReferences(ItemCollection12 collection)
	{
		base.CollectReferences(collection);
		// Adds one handle entry with code 3 for each child object, after the base references.
		foreach (CadEntityBase childObject in polygonMesh.ChildObjects)
		{
			// Object handles are stored as hexadecimal text, so "1A" becomes 26.
			int handle = Convert.ToInt32(childObject.ObjectHandle, 16);
			HandleEntry item = new HandleEntry();
			item.SetCode(3);
			item.SetIndex(CountSignificantBytes(handle));
			item.SetHandle(handle);
			clix.Add(item);
		}
	}

	public override void WriteString(string value)
	{
		WriteStringField(value);
	}

	private int CountVertices()
	{
		int num = 0;
		// Only children that are vertices are counted; any other child entity is skipped.
		foreach (CadEntityBase childObject in polygonMesh.ChildObjects)
		{
			if (childObject is CadVertexBase)
			{
				num++;
			}
		}
		return num;
	}
}

internal class RasterVariablesObject : CadObjectRecord3
{
	private readonly CadRasterVariablesObject rasterVariables;

	private List<HandleEntry> handles;

	public RasterVariablesObject(BitWriter5 writer, CadRasterVariablesObject variables, DimensionData data)
		: base(AcDbObjectType.RASTERVARIABLES, data)
	{
		SetBuffer(writer);
		rasterVariables = variables;
		SetHandles(new List<HandleEntry>());
	}

	/// <summary>
	/// Writes the extended data, the reactor count and fixed flags, then the four raster values,
	/// and finally the collected handles through OnInitialize. Handles appear in the output only if
	/// CollectReferences ran before Close.
	/// </summary>
	public override void Close()
	{
		WriteXData(rasterVariables.XdataContainer);
		GetObjectReader().__n05a56aa7f81a8afd4dcc3aaa(0);
		WriteInteger(rasterVariables.Numreactors);
		GetObjectReader().__n235b4e91d08112807962a08f(true);
		GetObjectReader().__ne7c4a80647f50e22ac669485(false);
		WriteInteger(rasterVariables.ClassVersion);
		WriteInteger(rasterVariables.DisplayFlags);
		WriteInteger(rasterVariables.ImageQuality);
		WriteInteger(rasterVariables.UnitsCode);
		OnInitialize();
	}

	public override void CollectReferences(ItemCollection12 collection)
	{
		// Without a soft owner, no handle is collected.
		if (!string.IsNullOrEmpty(rasterVariables.SoftOwner))
		{
			// The soft owner is parsed as hexadecimal, so "2F" gives 47.
			long num = Convert.ToInt64(rasterVariables.SoftOwner, 16);
			HandleEntry item = new HandleEntry();
			item.SetCode(4);
			item.SetIndex(CountSignificantBytes(num));
			item.SetHandle(num);
			GetHandles().Add(item);
			// Any positive reactor count adds the same entry once more, giving two entries
			// whatever the count is.
			if (rasterVariables.Numreactors > 0)
			{
				GetHandles().Add(item);
			}
		}
	}

	private List<HandleEntry> GetHandles()
	{
		return handles;
	}

	private void SetHandles(List<HandleEntry> value)
	{
		handles = value;
	}

	protected override void OnInitialize()
	{
		HandleEntry entry = default(HandleEntry);
		foreach (HandleEntry item in GetHandles())
		{
			entry = item;
			__n93c0563273cdad678246dfe8(entry);
		}
	}
}

internal sealed class PayloadReader6 : Cad160HeaderSpec
{
	protected override void ReadHeaderBody()
	{
		byte[] headerData = GetHeaderData();
		// The payload length is a 32-bit value at byte offset 16, and the payload itself starts at
		// offset 24.
		int length = ByteConverter.ReadInt32At(headerData, 16);
		// Rejects a negative length, a header shorter than 24 bytes, or a length that would run
		// past the end. With a 100-byte header, the largest accepted length is 76.
		if (length < 0 || headerData.Length < 24 || length > headerData.Length - 24)
		{
			throw new InvalidDataException("Header payload length is out of range.");
		}
		byte[] array = new byte[length];
		Array.Copy(headerData, 24, array, 0, length);
		SetStream(ByteConverter.BitVectorFromBytes(array, 0, null));
	}
}

internal class PlotSettingsObject2 : DwgObjectReader
{
	protected CadPlotSettings plotSettings;

	protected bool hardOwnerFlag;

	public PlotSettingsObject2(CadPlotSettings settings, AcDbObjectType objectType, DimensionData data)
		: base(settings, objectType, data)
	{
		plotSettings = settings;
	}

	/// <summary>
	/// Reads fields strictly in stream order. The three empty virtual hooks let subclasses read
	/// extra fields at fixed points without changing the rest of the sequence.
	/// </summary>
	public override void ReadBody()
	{
		long num = GetHandle2();
		// The handle is stored as text formatted with a resource format string. Every handle in
		// this class uses the same format.
		plotSettings.ObjectHandle = num.ToString(ResourceStrings2.GetString(-923316904));
		ReadExtendedData(plotSettings.XdataContainer);
		GetHelpReader().__na8c07b4a13cb67cb80e58eac();
		plotSettings.Numreactors = ReadInt();
		// The flag is kept so that ReadOwners later knows whether a hard owner handle follows.
		hardOwnerFlag = GetHelpReader().__nafba8b74e603200b51aadd67();
		plotSettings.StorageFlag = GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
		ReadPlotFlags();
		plotSettings.PageSetupName = ReadText();
		plotSettings.PrinterOrConfigurationFileName = ReadText();
		plotSettings.PlotLayoutFlag = (CadPlotLayoutFlag)ReadShort();
		plotSettings.LeftSideSize = ReadDoubleField();
		plotSettings.BottomSize = ReadDoubleField();
		plotSettings.RightSideSize = ReadDoubleField();
		plotSettings.TopSize = ReadDoubleField();
		plotSettings.PlotPaperSize.Width = ReadDoubleField();
		plotSettings.PlotPaperSize.Height = ReadDoubleField();
		plotSettings.PaperSize = ReadText();
		// PlotOrigin is replaced with a new point before it is read. The window area points and
		// the image origin are read into the existing objects.
		plotSettings.PlotOrigin = new Cad2DPoint();
		ReadDoubleBitPoint2D(plotSettings.PlotOrigin);
		plotSettings.PlotPaperUnits = (CadPlotPaperUnits)ReadShort();
		plotSettings.PlotRotation = (CadPlotRotation)ReadShort();
		plotSettings.PlotType = (CadPlotType)ReadShort();
		ReadDoubleBitPoint2D(plotSettings.PlotWindowArea1);
		ReadDoubleBitPoint2D(plotSettings.PlotWindowArea2);
		ReadScaleSettings();
		plotSettings.CustomPrintScaleNumerator = ReadDoubleField();
		plotSettings.CustomPrintScaleDenominator = ReadDoubleField();
		plotSettings.CurrentStyleSheet = ReadText();
		plotSettings.StandardScaleType = (CadPlotStandardScaleType)ReadShort();
		plotSettings.StandardScaleTypeFactor = ReadDoubleField();
		ReadDoubleBitPoint2D(plotSettings.PaperImageOrigin);
		ReadTrailing();
		ReadTail();
	}

	public override void ReadCommonData(CadDocument2 document)
	{
		document.GetObjectTable().Add(plotSettings);
	}

	/// <summary>
	/// Reads the soft owner, then Numreactors reactor handles, then a hard owner only when the flag
	/// is false. Numreactors and the flag must already have been read by ReadBody, and a zero or
	/// negative count reads no reactors.
	/// </summary>
	protected void ReadOwners()
	{
		long num = default(long);
		plotSettings.SoftOwner = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
		int num2 = 0;
		while (num2 < plotSettings.Numreactors)
		{
			List<string> reactors = plotSettings.Reactors;
			num = ComputeRelativeHandle(ReadObjectRef());
			reactors.Add(num.ToString(ResourceStrings2.GetString(-923316904)));
			num2++;
		}
		if (!hardOwnerFlag)
		{
			CadPlotSettings obj = plotSettings;
			num = ComputeRelativeHandle(ReadObjectRef());
			obj.HardOwner = num.ToString(ResourceStrings2.GetString(-923316904));
		}
	}

	protected virtual void ReadPlotFlags()
	{
	}

	protected virtual void ReadScaleSettings()
	{
	}

	protected virtual void ReadTrailing()
	{
	}
}

/// <summary>
/// Holds an index array and a three-level jagged array of elements, with nothing tying their sizes
/// together.
/// </summary>
internal sealed class GridData : LabeledItem
{
	private int[] indices;

	private Element2[][][] blocks;

	internal int[] Indices
	{
		get { return indices; }
		set { indices = value; }
	}

	internal Element2[][][] Blocks
	{
		get { return blocks; }
		set { blocks = value; }
	}
}
