/*
 * Holds several unrelated CAD, print, style and encoding classes. There is a render-settings
 * record with plain accessors and a reader that fills a dimension style from a bit stream in a
 * fixed order. Several thin wrappers call hooks around a base call, and a keyword table maps
 * font-variant-caps names. RectangleCodec scans a strip header, and an adaptive range encoder
 * packs its output into 32-bit words. Every typed write on the encoder is split into bytes, low
 * byte first, and each byte goes through EncodeSymbol under context 0. The writes that take a
 * context try that context's model first and fall back to a raw write after an escape.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.CadEntities;
using ZenviNor;
using System.Data;
using System.Text;

/// <summary>
/// Plain value holder: the setters store any value unchecked, and the type name is fixed when the
/// object is constructed.
/// </summary>
sealed class RapidRtRenderSettings : CadBaseObject
{
	private int sampleCount;

	private string outputFolder;

	private bool enableShadows;

	private bool enableReflections;

	private bool enableRefraction;

	private bool useGlobalIllumination;

	private string background;

	private string environment;

	private int maxBounces;

	private bool enableDenoise;

	private int quality;

	private short shadowMode;

	private int threadCount;

	private int toneMapping;

	private short filterType;

	private short displayMode;

	private double gamma;

	private double brightness;

	public RapidRtRenderSettings()
	{
		SetTypeName(CadConsts.CadObjectTypeName.RAPIDRTRENDERSETTINGS);
	}

	public int GetSampleCount()
	{
		return sampleCount;
	}

	public void SetSampleCount(int value)
	{
		sampleCount = value;
	}

	public string GetOutputFolder()
	{
		return outputFolder;
	}

	public void SetOutputFolder(string value)
	{
		outputFolder = value;
	}

	public bool GetEnableShadows()
	{
		return enableShadows;
	}

	public void SetEnableShadows(bool value)
	{
		enableShadows = value;
	}

	public bool GetEnableReflections()
	{
		return enableReflections;
	}

	public void SetEnableReflections(bool value)
	{
		enableReflections = value;
	}

	public bool GetEnableRefraction()
	{
		return enableRefraction;
	}

	public void SetEnableRefraction(bool value)
	{
		enableRefraction = value;
	}

	public bool GetUseGlobalIllumination()
	{
		return useGlobalIllumination;
	}

	public void SetUseGlobalIllumination(bool value)
	{
		useGlobalIllumination = value;
	}

	public string GetBackground()
	{
		return background;
	}

	public void SetBackground(string value)
	{
		background = value;
	}

	public string GetEnvironment()
	{
		return environment;
	}

	public void SetEnvironment(string value)
	{
		environment = value;
	}

	public int GetMaxBounces()
	{
		return maxBounces;
	}

	public void SetMaxBounces(int value)
	{
		maxBounces = value;
	}

	public bool GetEnableDenoise()
	{
		return enableDenoise;
	}

	public void SetEnableDenoise(bool value)
	{
		enableDenoise = value;
	}

	public int GetQuality()
	{
		return quality;
	}

	public void SetQuality(int value)
	{
		quality = value;
	}

	public short GetShadowMode()
	{
		return shadowMode;
	}

	public void SetShadowMode(short value)
	{
		shadowMode = value;
	}

	public int GetThreadCount()
	{
		return threadCount;
	}

	public void SetThreadCount(int value)
	{
		threadCount = value;
	}

	public int GetToneMapping()
	{
		return toneMapping;
	}

	public void SetToneMapping(int value)
	{
		toneMapping = value;
	}

	public short GetFilterType()
	{
		return filterType;
	}

	public void SetFilterType(short value)
	{
		filterType = value;
	}

	public short GetDisplayMode()
	{
		return displayMode;
	}

	public void SetDisplayMode(short value)
	{
		displayMode = value;
	}

	public double GetGamma()
	{
		return gamma;
	}

	public void SetGamma(double value)
	{
		gamma = value;
	}

	public double GetBrightness()
	{
		return brightness;
	}

	public void SetBrightness(double value)
	{
		brightness = value;
	}

	[SpecialName]
	internal override AcDbObjectType GetObjectType()
	{
		return AcDbObjectType.RAPIDRTRENDERSETTINGS;
	}

	/// <summary>
	/// Double dispatch: hands this object to the visitor's overload for its concrete type.
	/// </summary>
	internal override void AcceptVisitor(ICadEntityVisitor visitor)
	{
		visitor.Visit(this);
	}
}

sealed class DimStyleObjectAdapter : CadAssocGeomDependencyObject
{
	/// <summary>
	/// The buffer is loaded and cleared before the base body read, so the base reader starts from
	/// that prepared state.
	/// </summary>
	public override void ReadBody()
	{
		LoadBuffer();
		ClearBuffer();
		base.ReadBody();
	}

	/// <summary>
	/// Reads the object reference as a handle and converts it to a HandleEntry.
	/// </summary>
	internal override HandleEntry ReadObjectRef()
	{
		return GetHandle().ToEntry();
	}

	internal override string ReadText()
	{
		return ReadString();
	}
}

sealed class DimensionStyleApplier : DimensionStyleRecord
{
	/// <summary>
	/// Each read consumes the next field from the stream, so the order of these assignments must
	/// match the stored layout exactly. Flag bits become 0 or 1 stored as short, and byte, short
	/// and double fields follow in sequence. The block names are read as text.
	/// </summary>
	protected override void ReadSegment1()
	{
		GetDimensionStyle().Dimtol = (short)(ReadBit() ? 1 : 0);
		GetDimensionStyle().Dimlim = (short)(ReadBit() ? 1 : 0);
		GetDimensionStyle().Dimtih = (short)(ReadBit() ? 1 : 0);
		GetDimensionStyle().Dimtoh = (short)(ReadBit() ? 1 : 0);
		GetDimensionStyle().Dimse1 = (short)(ReadBit() ? 1 : 0);
		GetDimensionStyle().Dimse2 = (short)(ReadBit() ? 1 : 0);
		GetDimensionStyle().Dimalt = (short)(ReadBit() ? 1 : 0);
		GetDimensionStyle().Dimtofl = (short)(ReadBit() ? 1 : 0);
		GetDimensionStyle().Dimsah = (short)(ReadBit() ? 1 : 0);
		GetDimensionStyle().Dimtix = (short)(ReadBit() ? 1 : 0);
		GetDimensionStyle().Dimsoxd = (short)(ReadBit() ? 1 : 0);
		GetDimensionStyle().Dimaltd = ReadByteValue();
		GetDimensionStyle().Dimzin = ReadByteValue();
		GetDimensionStyle().Dimsd1 = (short)(ReadBit() ? 1 : 0);
		GetDimensionStyle().Dimsd2 = (short)(ReadBit() ? 1 : 0);
		GetDimensionStyle().Dimtolj = ReadByteValue();
		GetDimensionStyle().Dimjust = ReadByteValue();
		GetDimensionStyle().Dimfit = ReadByteValue();
		GetDimensionStyle().Dimupt = (short)(ReadBit() ? 1 : 0);
		GetDimensionStyle().Dimtzin = ReadByteValue();
		GetDimensionStyle().Dimaltz = ReadByteValue();
		GetDimensionStyle().Dimalttz = ReadByteValue();
		GetDimensionStyle().Dimtad = ReadByteValue();
		GetDimensionStyle().Dimunit = ReadShort();
		GetDimensionStyle().Dimaunit = ReadShort();
		GetDimensionStyle().Dimdec = ReadShort();
		GetDimensionStyle().Dimtdec = ReadShort();
		GetDimensionStyle().Dimaltu = ReadShort();
		GetDimensionStyle().Dimalttd = ReadShort();
		GetDimensionStyle().Dimscale = ReadDoubleField();
		GetDimensionStyle().Dimasz = ReadDoubleField();
		GetDimensionStyle().Dimexo = ReadDoubleField();
		GetDimensionStyle().Dimdli = ReadDoubleField();
		GetDimensionStyle().Dimexe = ReadDoubleField();
		GetDimensionStyle().Dimrnd = ReadDoubleField();
		GetDimensionStyle().Dimdle = ReadDoubleField();
		GetDimensionStyle().Dimtp = ReadDoubleField();
		GetDimensionStyle().Dimtm = ReadDoubleField();
		GetDimensionStyle().Dimtxt = ReadDoubleField();
		GetDimensionStyle().Dimcen = ReadDoubleField();
		GetDimensionStyle().Dimtsz = ReadDoubleField();
		GetDimensionStyle().Dimaltf = ReadDoubleField();
		GetDimensionStyle().Dimlfac = ReadDoubleField();
		GetDimensionStyle().Dimtvp = ReadDoubleField();
		GetDimensionStyle().Dimtfac = ReadDoubleField();
		GetDimensionStyle().Dimgap = ReadDoubleField();
		GetDimensionStyle().Dimpost = ReadText();
		GetDimensionStyle().Dimapost = ReadText();
		GetDimensionStyle().DimblkHandle = ReadText();
		GetDimensionStyle().Dimblk1Handle = ReadText();
		GetDimensionStyle().Dimblk2Handle = ReadText();
		GetDimensionStyle().Dimclrd = ReadShort();
		GetDimensionStyle().Dimclre = ReadShort();
		GetDimensionStyle().Dimclrt = ReadShort();
	}
}

sealed class DefaultInitializer : SplineEntityLoader
{
	/// <summary>
	/// Overrides the hook with an empty body, so nothing runs after a spline is written.
	/// </summary>
	protected override void OnSplineWritten()
	{
	}
}

class TextEntryBase : PltEnableStateCommand
{
	/// <summary>
	/// The data list is initialised before the base refresh, and the context state is synced only
	/// after it.
	/// </summary>
	public override void Refresh()
	{
		InitializeDataList();
		base.Refresh();
		SyncContextState();
	}

	public override void ApplyText(string text)
	{
		// Each call appends the text as a further string value; it does not replace earlier ones.
		AddStringValue(text);
	}

	protected override void ResetState()
	{
		// OnUpdate runs before the base reset.
		OnUpdate();
		base.ResetState();
	}
}

sealed class TextEntry2 : VloVlObjectRecord
{
	/// <summary>
	/// Same ordering as TextEntryBase.Refresh: the list is initialised before the base close and
	/// the state is synced after it.
	/// </summary>
	public override void Close()
	{
		InitializeDataList();
		base.Close();
		SyncContextState();
	}

	public override void WriteString(string text)
	{
		AddStringValue(text);
	}

	protected override void OnInitialize()
	{
		OnUpdate();
		base.OnInitialize();
	}
}

sealed class IndexMaskHelper
{
	/// <summary>
	/// ANDs each element with its own index in place. For example, values[5] = 7 becomes 7 &amp; 5
	/// = 5, and element 0 always becomes 0.
	/// </summary>
	public static void MaskElementsByIndex(int[] values)
	{
		for (int index = 0; index < values.Length; index++)
		{
			values[index] &= index;
		}
	}

	/// <summary>
	/// The index is cast to byte, so masks repeat every 256 elements; for example, index 257 masks
	/// with 1.
	/// </summary>
	public static void MaskElementsByIndex(byte[] values)
	{
		for (int index = 0; index < values.Length; index++)
		{
			values[index] &= (byte)index;
		}
	}
}

sealed class CaptionProvider : NumericFormatBase
{
	private string text;

	[SpecialName]
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922800849);
	}

	/// <summary>
	/// Stores the value for later use by ToString and returns 0 for every input.
	/// </summary>
	public override int IndexOf(string value)
	{
		text = value;
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
	}

	/// <summary>
	/// Formats the template string with the stored text, or with the same string GetName returns
	/// when no text was set or it is empty.
	/// </summary>
	public override string ToString()
	{
		string result = ResourceStrings2.GetString(-922801591);
		object arg;
		if (!string.IsNullOrEmpty(text))
		{
			arg = text;
		}
		else
		{
			arg = ResourceStrings2.GetString(-922800849);
		}
		return string.Format(result, arg);
	}
}

sealed class WeightHolder : ConvertedEntity
{
	private double weight;

	public double GetWeight()
	{
		return weight;
	}

	public void SetWeight(double value)
	{
		weight = value;
	}
}

/// <summary>
/// The table is static, so it is built once per process and shared by every instance; it holds
/// seven keyword-to-value pairs.
/// </summary>
sealed class FontVariantCapsHandler : NamedValueReader2
{
	private static Registry2<CodedValue> lookupTable;

	static FontVariantCapsHandler()
	{
		lookupTable = new Registry2<CodedValue>();
		lookupTable.Add(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.Normal);
		lookupTable.Add(ResourceStrings2.GetString(-923518637), StyleCatalog.Primitives2.SmallCaps);
		lookupTable.Add(ResourceStrings2.GetString(-923518686), StyleCatalog.Primitives2.AllSmallCaps);
		lookupTable.Add(ResourceStrings2.GetString(-923518659), StyleCatalog.Primitives2.PetiteCaps);
		lookupTable.Add(ResourceStrings2.GetString(-923518709), StyleCatalog.Primitives2.AllPetiteCaps);
		lookupTable.Add(ResourceStrings2.GetString(-923518222), StyleCatalog.Primitives2.Unicase);
		lookupTable.Add(ResourceStrings2.GetString(-923518235), StyleCatalog.Primitives2.TitlingCaps);
	}

	[SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923511882);
	}

	[SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.FontVariantCaps;
	}

	[SpecialName]
	public override bool IsConstant()
	{
		return true;
	}

	/// <summary>
	/// Normal serves as the default value and is also one of the table entries.
	/// </summary>
	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.Normal;
	}

	public override Registry2<CodedValue> GetLookupTable()
	{
		return lookupTable;
	}
}

/// <summary>
/// The left edge comes from the bounds passed to the constructor and is compared against each
/// rectangle encoded later.
/// </summary>
abstract class RectangleCodec : RasterLayerBase
{
	private readonly int left;

	private bool isAtLeftEdge;

	protected abstract void FinishRead();

	protected RectangleCodec(TiffStripReader2 reader, IBitState bitState, EntityAppearance appearance, Rectangle bounds)
		: base(reader, bitState, appearance)
	{
		left = bounds.Left;
	}

	/// <summary>
	/// Records whether this rectangle starts at the stored left edge before encoding, because
	/// TryConsumeFlag reads that flag. The bit state must be a RunLengthBitWriter, or the cast
	/// throws InvalidCastException.
	/// </summary>
	public byte[] EncodeRectangle(Rectangle rectangle)
	{
		isAtLeftEdge = left == rectangle.Left;
		byte[] result = ((RunLengthBitWriter)GetBitState()).Encode(rectangle);
		FinishRead();
		return result;
	}

	/// <summary>
	/// Scans in three stages. First, 11-bit entries are tried, dropping one bit each time the
	/// result is Pending and the next 11 bits are not zero. When those 11 bits are zero, it tries
	/// 8-bit entries and drops whole zero bytes. It then skips zero bits up to and including the
	/// first one bit. A Complete entry returns its name at once, and any status other than Pending
	/// ends the scan with an empty result.
	/// </summary>
	protected static OptionalText ReadDataHeader(TiffStripReader2 reader)
	{
		bool searching = true;
		OptionalText result = default(OptionalText);
		result.IsEmpty = true;
		while (true)
		{
			ParsedEntry entry = reader.ReadBits(11, false);
			if (entry.Status == ChunkStatus.Complete)
			{
				result.Value = entry.Name;
				result.IsEmpty = false;
				return result;
			}
			if (entry.Status != ChunkStatus.Pending)
			{
				searching = false;
				break;
			}
			// Zero 11 bits while Pending moves the scan on to the 8-bit stage instead of sliding
			// forward one bit.
			if (reader.PeekBits(11) == 0)
			{
				break;
			}
			reader.Consume(1);
		}
		if (searching)
		{
			while (true)
			{
				ParsedEntry entry2 = reader.ReadBits(8, false);
				if (entry2.Status == ChunkStatus.Complete)
				{
					result.Value = entry2.Name;
					result.IsEmpty = false;
					return result;
				}
				if (entry2.Status != ChunkStatus.Pending)
				{
					searching = false;
					break;
				}
				if (reader.PeekBits(8) != 0)
				{
					break;
				}
				reader.Consume(8);
			}
			// Reached only when the 8-bit stage stopped on a non-zero byte. Here the zero bits
			// before the first one bit are dropped, and that one bit is dropped too.
			if (searching)
			{
				while (reader.PeekBits(1) == 0)
				{
					reader.Consume(1);
				}
				reader.Consume(1);
			}
		}
		return result;
	}

	protected bool TryConsumeFlag()
	{
		bool result = false;
		// The && short-circuits, so canvas.ReadNext is called only for rectangles at the left
		// edge. The strip is advanced by the width only when the read value equals that width.
		if (isAtLeftEdge && canvas.ReadNext() == GetBitState().GetWidth())
		{
			int num = GetBitState().GetWidth();
			canvas.SeekStrip(num);
			result = true;
		}
		return result;
	}
}

sealed class BoundingBoxEntity : RecordBase4
{
	private ElementHolder2 boundingBox;

	/// <summary>
	/// Adds nothing unless a bounding-box holder was captured by WriteValue.
	/// </summary>
	public override void Accept(IDocumentState state)
	{
		if (boundingBox != null)
		{
			FloatRect rect = FitRectangle(GetFloatQuad(boundingBox), state.GetBody());
			((IPathBuilder)state.GetBody()).AddRegion(rect, false);
		}
	}

	[SpecialName]
	public override string GetName()
	{
		return ToHexString(152);
	}

	/// <summary>
	/// The holder is written first and the marker byte after it; this byte is the same 152 that
	/// GetName formats.
	/// </summary>
	public override void WriteMarker(ExtendedBinaryWriter writer)
	{
		WriteObject(boundingBox, writer);
		writer.WriteByte(152);
	}

	/// <summary>
	/// Keeps only holders whose payload is the bounding-box command. Any other holder is ignored,
	/// and a previously captured one stays in place.
	/// </summary>
	protected internal override void WriteValue(ElementHolder2 holder)
	{
		if (holder.GetPayload() == PrintCommand.BoundingBox)
		{
			boundingBox = holder;
		}
	}

	public ElementHolder2 GetBoundingBox()
	{
		return boundingBox;
	}

	public void SetBoundingBox(ElementHolder2 value)
	{
		boundingBox = value;
	}
}

sealed class PumpWorker : ProcessingContextBase
{
	internal PumpWorker()
	{
		SetHost(new DocumentEditor(this));
	}

	public PumpWorker(ItemsSource source)
		: this()
	{
		SetErrorLog(source);
	}

	/// <summary>
	/// Applies records until the host rejects one. A newly taken record that reports IsValid ends
	/// the loop without being applied. Interruption and IOException are swallowed, and Commit in
	/// the finally block runs on every exit path.
	/// </summary>
	public override void Reset2()
	{
		try
		{
			IBinaryRecord record = GetErrorLog().GetItems().Take();
			while (GetHost().TryApply(record))
			{
				record = GetErrorLog().GetItems().Take();
				if (record.IsValid())
				{
					break;
				}
			}
		}
		catch (ThreadInterruptedException)
		{
		}
		catch (IOException)
		{
		}
		finally
		{
			GetHost().Commit();
		}
	}

	internal override void OnError(Exception error)
	{
	}
}

sealed class RangeEncoder : IValueWriter
{
	private IBitOps frequencies;

	/// <summary>
	/// A 16-bit coding interval: high starts at 65535 and low at 0.
	/// </summary>
	private uint high;

	private uint low;

	/// <summary>
	/// Counts deferred opposite bits owed after interval straddles near the middle. They are
	/// emitted after the next settled top bit.
	/// </summary>
	private uint pendingBits;

	/// <summary>
	/// Set by any context write so that ReadValue appends a zero 32-bit terminator.
	/// </summary>
	private bool usedContext;

	private uint[] buffer;

	private int wordIndex;

	private uint currentWord;

	private uint nextWord;

	private int bitPosition;

	public RangeEncoder()
	{
		frequencies = new FrequencyTable();
		high = 65535u;
		buffer = new uint[9208];
		usedContext = false;
	}

	/// <summary>
	/// Maps the byte through ReverseByte and codes it under context 0; the escape result is not
	/// used here.
	/// </summary>
	public void WriteByte(byte value)
	{
		uint symbol = value;
		ReverseByte(ref symbol);
		bool escaped = false;
		EncodeSymbol(0u, symbol, out escaped);
	}

	/// <summary>
	/// Splits the value into bytes, low byte first; the wider writes split the same way down to
	/// bytes.
	/// </summary>
	public void WriteUInt16(ushort value)
	{
		WriteByte((byte)(0xFFu & value));
		WriteByte((byte)(0xFFu & (value >> 8)));
	}

	public void WriteUInt32(uint value)
	{
		WriteUInt16((ushort)(0xFFFFu & value));
		WriteUInt16((ushort)(0xFFFFu & (value >> 16)));
	}

	public void WriteUInt64(ulong value)
	{
		WriteUInt32((uint)(0xFFFFFFFFu & value));
		WriteUInt32((uint)(0xFFFFFFFFu & (value >> 32)));
	}

	public void WriteInt32(int value)
	{
		WriteUInt32((uint)value);
	}

	public void WriteSingle(float value)
	{
		uint bits = BitConverter.ToUInt32(BitConverter.GetBytes(value), 0);
		WriteUInt32(bits);
	}

	public void WriteDouble(double value)
	{
		ulong bits = BitConverter.ToUInt64(BitConverter.GetBytes(value), 0);
		WriteUInt64(bits);
	}

	/// <summary>
	/// The length prefix is the char count cut to 16 bits, not the UTF-8 byte count. For example,
	/// "é" writes a length of 1 followed by two bytes.
	/// </summary>
	public void WriteString(string value)
	{
		WriteUInt16((ushort)value.Length);
		foreach (byte item in Encoding.UTF8.GetBytes(value))
		{
			WriteByte(item);
		}
	}

	/// <summary>
	/// Context 0 and contexts of 17407 or more bypass the model and write the value raw. Otherwise,
	/// an escape makes the raw value follow and registers value + 1 for the context with
	/// frequencies.Assign.
	/// </summary>
	public void WriteUInt32Pair(uint context, uint value)
	{
		usedContext = true;
		bool escaped = false;
		if (context != 0)
		{
			if (context < 17407)
			{
				EncodeSymbol(context, value, out escaped);
				if (escaped)
				{
					WriteUInt32(value);
					frequencies.Assign(context, value + 1);
				}
			}
			else
			{
				WriteUInt32(value);
			}
		}
		else
		{
			WriteUInt32(value);
		}
	}

	public void WriteUInt32UInt16(uint context, ushort value)
	{
		usedContext = true;
		bool escaped = false;
		if (context != 0)
		{
			if (context < 17407)
			{
				EncodeSymbol(context, value, out escaped);
				if (escaped)
				{
					WriteUInt16(value);
					frequencies.Assign(context, value + 1u);
				}
			}
			else
			{
				WriteUInt16(value);
			}
		}
		else
		{
			WriteUInt16(value);
		}
	}

	public void WriteUInt32Byte(uint context, byte value)
	{
		usedContext = true;
		bool escaped = false;
		if (context != 0)
		{
			if (context < 17407)
			{
				EncodeSymbol(context, value, out escaped);
				if (escaped)
				{
					WriteByte(value);
					frequencies.Assign(context, value + 1u);
				}
			}
			else
			{
				WriteByte(value);
			}
		}
		else
		{
			WriteByte(value);
		}
	}

	/// <summary>
	/// Appends the terminator if needed and pads to a byte boundary. It then measures the length in
	/// bytes, for example wordIndex 3 and bitPosition 16 give 12 + 2 = 14. The live words are
	/// flushed to the buffer and copied into the new BitBuffer2.
	/// </summary>
	public void ReadValue(out IUnsignedValues values)
	{
		if (usedContext)
		{
			WriteUInt32(0u);
		}
		BeginWrite();
		uint byteCount = (uint)((wordIndex << 2) + (bitPosition >> 3));
		values = new BitBuffer2();
		StoreWords();
		values.SetMinValue(byteCount);
		uint[] array = values.GetValues();
		Array.Copy(buffer, array, array.Length);
		values.SetValues(array);
	}

	/// <summary>
	/// Rounds the total bit count up to a multiple of 8. For example, 109 bits gives 109 &amp; 7 =
	/// 5, then (8 - 5) &amp; 7 = 3 padding bits, for 112.
	/// </summary>
	public void BeginWrite()
	{
		int num = 0;
		GetBitCount(ref num);
		num = (8 - (num & 7)) & 7;
		bitPosition += num;
		if (bitPosition >= 32)
		{
			bitPosition -= 32;
			AdvanceWord();
		}
	}

	public void FlushPartialWord()
	{
		if (bitPosition > 0)
		{
			bitPosition = 0;
			AdvanceWord();
		}
	}

	/// <summary>
	/// The symbol is shifted up by one so that 0 can act as the escape. If the symbol has zero
	/// frequency under the context, symbol 0 is coded instead and escaped is set. BitNot, BitOr and
	/// BitAnd give the total, the cumulative start and the frequency used to narrow the interval.
	/// </summary>
	private void EncodeSymbol(uint context, uint symbol, out bool escaped)
	{
		symbol++;
		escaped = false;
		uint total = 0u;
		uint cumulative = 0u;
		uint frequency = 0u;
		total = frequencies.BitNot(context);
		cumulative = frequencies.BitOr(context, symbol);
		frequency = frequencies.BitAnd(context, symbol);
		if (frequency == 0)
		{
			symbol = 0u;
			cumulative = frequencies.BitOr(context, symbol);
			frequency = frequencies.BitAnd(context, symbol);
		}
		if (symbol == 0)
		{
			escaped = true;
		}
		uint range = high + 1 - low;
		// For example, with low 0, high 65535, cumulative 10, frequency 5 and total 100, the range
		// is 65536. High becomes 65536 * 15 / 100 - 1 = 9829 (low - 1 wraps as a uint and the
		// addition brings it back), and low becomes 6553.
		high = low - 1 + range * (cumulative + frequency) / total;
		low += range * cumulative / total;
		frequencies.Assign(context, symbol);
		uint bit = low >> 15;
		// While bit 15 of high and low agree, that bit is settled. It is output, followed by any
		// pending opposite bits, and both bounds are shifted left with bit 15 cleared first
		// (4294934527 clears only bit 15). High shifts in a 1 and low shifts in a 0.
		while ((high & 0x8000) == (low & 0x8000))
		{
			high &= 4294934527u;
			high += high + 1;
			WriteBit(bit);
			while (pendingBits > 0)
			{
				pendingBits--;
				WriteBit((~bit) & 1u);
			}
			low &= 4294934527u;
			low += low;
			bit = low >> 15;
		}
		// Near-middle straddle: high's bit 14 is 0 and low's bit 14 is 1. The interval is widened
		// without output, high keeps bit 15 set, low keeps it clear, and one pending bit is
		// recorded.
		while ((high & 0x4000) == 0 && 16384 == (low & 0x4000))
		{
			high &= 4294934527u;
			high <<= 1;
			low <<= 1;
			high |= 32768u;
			high |= 1u;
			low &= 4294934527u;
			pendingBits++;
		}
	}

	private void ReverseByte(ref uint value)
	{
		// Looks up each nibble in Crc32Tables.Entries and swaps their places. The low nibble's
		// entry is shifted into the high four bits and the high nibble's entry fills the low bits.
		uint reversedLow = Crc32Tables.Entries[value & 0xF] << 4;
		value = reversedLow | Crc32Tables.Entries[value >> 4];
	}

	/// <summary>
	/// Packs bits least-significant first. The target bit in currentWord is cleared and then set,
	/// and at 32 bits the word is moved to the buffer.
	/// </summary>
	private void WriteBit(uint bit)
	{
		uint mask = 1u;
		bit &= mask;
		mask = ~(mask << bitPosition);
		currentWord &= mask;
		currentWord |= bit << bitPosition;
		bitPosition++;
		if (bitPosition >= 32)
		{
			bitPosition -= 32;
			AdvanceWord();
		}
	}

	/// <summary>
	/// Grows the buffer before indexing so that wordIndex + 1 is always a valid index. The finished
	/// word is stored at wordIndex - 1 and the word after it is preloaded.
	/// </summary>
	private void AdvanceWord()
	{
		wordIndex++;
		EnsureCapacity();
		buffer[wordIndex - 1] = currentWord;
		currentWord = nextWord;
		nextWord = buffer[wordIndex + 1];
	}

	private void StoreWords()
	{
		buffer[wordIndex] = currentWord;
		buffer[wordIndex + 1] = nextWord;
	}

	private void EnsureCapacity()
	{
		// Grows by the needed size plus another 9208 words, so resizes stay rare. Resize keeps all
		// old elements.
		if (wordIndex + 2 > buffer.Length)
		{
			Resize(wordIndex + 2 + 9208);
		}
	}

	private void Resize(int size)
	{
		if (buffer != null)
		{
			uint[] old = buffer;
			buffer = new uint[size];
			for (int index = 0; index < old.Length; index++)
			{
				buffer[index] = old[index];
			}
			return;
		}
		buffer = new uint[size];
	}

	private void GetBitCount(ref int count)
	{
		count = (wordIndex << 5) + bitPosition;
	}
}
