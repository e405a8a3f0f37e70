/*
 * Several independent readers, writers and state holders for different image and metafile formats.
 * A text record sizes and writes its Unicode string payload, and a block reader checks an
 * eight-byte big-endian signature before it reads a length-prefixed payload. A codec decodes a
 * versioned header, a unit and an array of big-endian doubles. Two EMF handlers read and write
 * polyline and named-escape records, and a predictor rebuilds 16-bit TIFF samples from running
 * sums. A DjVu directory chunk reads its component table lazily, and the remaining classes
 * validate an option, create an entity and hold decoder state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SelneNo;
using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Djvu.DataChunks.Enums;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Wmf.Consts;

[Configuration((FormatKind)1)]
[Label]
internal sealed class TextChunk : BinaryRecord {
	private string text;

	[DefaultConstructor]
	public TextChunk() {
		SetFlags(1045);
	}

	/// <summary>
	/// The variable part is measured from the current Text, so it matches what WriteData emits only
	/// if Text is not changed between sizing and writing.
	/// </summary>
	public override int GetDataLength() {
		return PsdStrings.GetUnicodeStringSize(this.Text);
	}

	public override int GetFixedLength() {
		return 5;
	}

	[Serialized]
	public string Text{
		get {
			return this.text;
		}

		set {
			this.text = value;
		}
	}

	protected override void WriteData(StreamContainer stream) {
		PsdStrings.WriteUnicodeString(stream, this.Text);
	}
}

[Label]
internal sealed class SignedBlockReader : ImageLoaderBase {
	public SignedBlockReader() {
	}

	/// <summary>
	/// Reads eight bytes from the current position and compares them as two big-endian integers; a
	/// short read leaves the result false. The stream position moves either way.
	/// </summary>
	public bool CheckSignature(StreamContainer stream, int unused) {
		bool matches = false;
		byte[] signature = new byte[8];
		if (stream.Read(signature) == 8) {
			int first = BigEndianConverter.ReadBigEndianInt32(signature, 0);
			int second = BigEndianConverter.ReadBigEndianInt32(signature, 4);
			matches = first == 943868237 && 1819177842 == second;
		}

		return matches;
	}

	public ImageHeaderBase ReadPayload(StreamContainer stream, int unused) {
		// The seek is absolute, so the payload is found even if CheckSignature moved the stream
		// elsewhere.
		stream.Seek(8L, SelneNo.SeekOrigin.Begin);
		int length = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
		// The length must fit in what remains. For example, in a 100-byte stream the position is
		// 12 after the length field, so at most 88 is accepted.
		if (length < 0 || length > stream.Length - stream.Position) {
			throw new InvalidDataException();
		}

		return new SignatureBlock(PsdStrings.ReadBytes(stream, length));
	}
}

[Label]
internal sealed class SignedRecordCodec : ChunkReaderBase {
	public SignedRecordCodec() {
	}

	public override bool CanDecode(StreamContainer stream) {
		return ChunkReaderBase.MatchSignature(stream, 1433290348);
	}

	public override WmfObjectBase Decode(StreamContainer stream) {
		int i;
		byte[] buffer;
		int count;
		double[] values;
		PrefixedValue header = ChunkReaderBase.ReadVersionedHeader(stream, typeof(NumericArrayBlock), 1433290348);
		buffer = PsdStrings.ReadBytes(stream, 8L);
		LengthUnit unit = (LengthUnit)BigEndianConverter.ReadBigEndianInt32(buffer, 0);
		count = BigEndianConverter.ReadBigEndianInt32(buffer, 4);
		// The checks keep count * 8 within int and within the remaining bytes. For example, 20
		// remaining bytes allow at most 2 values, because 20 / 8 rounds down to 2.
		if (count < 0 || count > int.MaxValue / 8 || count > (stream.Length - stream.Position) / 8) {
			throw new InvalidDataException();
		}

		values = new double[count];
		buffer = PsdStrings.ReadBytes(stream, count * 8);
		for (i = 0; i < count; i++) {
			// Each double takes eight bytes, so value i starts at byte i * 8 of the buffer.
			values[i] = BigEndianConverter.ReadBigEndianDouble(buffer, i * 8);
		}

		return new NumericArrayBlock(header, unit, values);
	}
}

internal sealed class Polyline16Handler : EmfRecordHandler2 {
	public Polyline16Handler() {
	}

	public override bool TryReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state) {
		EmfPolyline16 polyline = new EmfPolyline16(record);
		polyline.Bounds = RectangleSerializer.ReadRectangle(reader);
		int count = reader.ReadInt32();
		// The stored count is capped by how many four-byte points fit in the record's Size beyond
		// 28 bytes. For example, a Size of 44 allows at most (44 - 28) / 4 = 4 points, even if the
		// stream says 10.
		int maxCount = (polyline.Size - 28) / 4;
		count = Math.Min(count, maxCount);
		polyline.APoints = PointSerializer.ReadPoints(count, reader);
		record = polyline;
		return true;
	}

	public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context) {
		EmfPolyline16 polyline = record as EmfPolyline16;
		RectangleSerializer.WriteRectangle(writer, polyline.Bounds);
		// The count written comes from the array length, so a count clamped on read is what gets
		// written back.
		writer.Write(polyline.APoints.Length);
		PointSerializer.WritePoints(writer, polyline.APoints);
	}
}

internal sealed class NamedEscapeHandler : EmfRecordHandler2 {
	public NamedEscapeHandler() {
	}

	/// <summary>
	/// Both byte counts come before both byte blocks, so the two ReadInt32 calls for CjDriver and
	/// CjIn must stay ahead of the two ReadBytes calls.
	/// </summary>
	public override bool TryReadEscape(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state) {
		EmfNamedEscape escape = new EmfNamedEscape(record);
		escape.IEscape = (WmfMetafileEscapes)reader.ReadInt32();
		escape.CjDriver = reader.ReadInt32();
		escape.CjIn = reader.ReadInt32();
		byte[] driverName = reader.ReadBytes(escape.CjDriver);
		// The driver name bytes are decoded as UTF-16 little-endian, two bytes per character.
		escape.DriverName = Encoding.Unicode.GetString(driverName);
		escape.Data = reader.ReadBytes(escape.CjIn);
		record = escape;
		return true;
	}
}

/// <summary>
/// Replaces each 16-bit sample with the running sum of the samples so far in its row, wrapping at
/// 65536. The accumulator carries across the segments of a row and is cleared by OnRowStart.
/// </summary>
internal sealed class Horizontal16Predictor : ScanlineBitReader {
	private readonly bool isLittleEndian;
	private ushort accumulator;

	public Horizontal16Predictor(int bitsPerPixel, int samplesPerPixel, int rowStride, Rectangle bounds, TiffByteOrder byteOrder) : base(bitsPerPixel, samplesPerPixel, rowStride, bounds) {
		this.isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
	}

	protected override void WriteSegment(ref int position, byte[] data, int offset, int start, int count) {
		ushort sum = this.accumulator;
		if (this.isLittleEndian) {
			for (int i = 0; i < count; i++) {
				// With accumulator 0, little-endian bytes 10 00 05 00 become sums 16 and 21, so 15
				// 00 is written back for the second sample. 0xFFFF plus 2 wraps to 1 through the
				// ushort cast.
				sum = (ushort)(sum + (data[offset] | (data[offset + 1] << 8)));
				data[offset] = (byte)sum;
				data[offset + 1] = (byte)(sum >> 8);
				offset += 2;
			}
		} else {
			for (int i = 0; i < count; i++) {
				// Big-endian samples store the high byte first, so the two byte roles are swapped
				// compared with the branch above.
				sum = (ushort)(sum + (data[offset + 1] | (data[offset] << 8)));
				data[offset + 1] = (byte)sum;
				data[offset] = (byte)(sum >> 8);
				offset += 2;
			}
		}

		// count is in samples, each two bytes, while offset moves by bytes.
		position = position + count;
		this.accumulator = sum;
	}

	protected override void OnRowStart() {
		this.accumulator = 0;
	}

	/// <summary>
	/// Advances the running sum over this segment without changing data, so later segments of the
	/// same row still get correct sums.
	/// </summary>
	protected override void OnRowSegment(byte[] data, int offset, int start, int count) {
		ushort sum = this.accumulator;
		for (int i = 0; i < count; i++) {
			sum = (ushort)(sum + (this.isLittleEndian
				? data[offset] | (data[offset + 1] << 8)
				: data[offset + 1] | (data[offset] << 8)));
			offset += 2;
		}

		this.accumulator = sum;
	}
}

[Configuration((FormatKind)1)]
internal sealed class DjvuDirectory : DjvuChunk {
	[Serialized]
	private bool isLoaded;
	[Serialized]
	private long componentsOffset;
	[Serialized]
	private int componentsLength;
	[Serialized]
	private bool isHidden;
	[Serialized]
	private int revision;
	[Serialized]
	private FormatAttributes[] components;

	[DefaultConstructor]
	private protected DjvuDirectory() {
	}

	public DjvuDirectory(ChunkReader reader, DjvuChunk parent, DjvuImage image) : base(reader, parent, image) {
	}

	public override ChunkTypes GetChunkType() {
		return ChunkTypes.Dirm;
	}

	public bool IsHidden() {
		return this.isHidden;
	}

	private void SetHidden(bool value) {
		if (this.IsHidden() != value) {
			this.isHidden = value;
		}
	}

	public int Revision() {
		return this.revision;
	}

	private void SetRevision(int value) {
		if (this.Revision() != value) {
			this.revision = value;
		}
	}

	/// <summary>
	/// Component details are read on the first call after ParseContent, which must already have set
	/// components and componentsOffset. isLoaded becomes true only after a full read, so a failed
	/// read is tried again on the next call.
	/// </summary>
	public FormatAttributes[] Components() {
		if (!this.isLoaded) {
			using (ChunkReader reader = this.GetReader().bqny(this.componentsOffset, this.GetFlags())) {
				this.ReadComponentInfo(reader, this.components.Length, this.componentsLength);
			}
		}

		return this.components;
	}

	protected override void ParseContent(ChunkReader reader) {
		sbyte flags = reader.ReadSByte();
		// Bit 7 gives the hidden flag and the low seven bits give the revision. For example, byte
		// 0x81 is read as -127: the shift sign-extends, but & 1 still gives 1, so hidden is true,
		// and -127 & 127 gives revision 1.
		this.SetHidden(((flags >> 7) & 1) == 1);
		this.SetRevision(flags & 127);
		int count = reader.bqnp();
		this.ReadComponentOffsets(reader, count);
	}

	private void ReadComponentOffsets(ChunkReader reader, int count) {
		List<FormatAttributes> list = new List<FormatAttributes>();
		for (int i = 0; i < count; i++) {
			int offset = reader.bqnq();
			list.Add(new FormatAttributes(offset));
		}

		this.componentsOffset = reader.bqng();
		this.isLoaded = false;
		// The result is GetFlags() minus (bqng() minus GetDataLength() minus 12). bqnh is then
		// given bqng() plus that length.
		this.componentsLength = (int)(this.GetFlags() - (reader.bqng() - this.GetDataLength() - 12));
		reader.bqnh(reader.bqng() + this.componentsLength);
		this.components = list.ToArray();
	}

	/// <summary>
	/// Fields are stored column by column: every index, then every flag byte, then the strings. The
	/// flag pass must run before the string pass, because GetFlagHigh and GetFlagSecond decide
	/// whether a subtitle or a description is present.
	/// </summary>
	private void ReadComponentInfo(ChunkReader reader, int count, int length) {
		ChunkReader data = reader.bqnj(length);
		for (int i = 0; i < count; i++) {
			this.components[i].SetIndex(data.bqnm());
		}

		for (int i = 0; i < count; i++) {
			this.components[i].ApplyFlags(data.ReadSByte());
		}

		for (int i = 0; i < count; i++) {
			this.components[i].SetTitle(data.bqnk());
			if (this.components[i].GetFlagHigh()) {
				this.components[i].SetSubtitle(data.bqnk());
			}

			if (this.components[i].GetFlagSecond()) {
				this.components[i].SetDescription(data.bqnk());
			}
		}

		this.isLoaded = true;
	}
}

internal sealed class InvalidOptionException : NamedObject2 {
	private readonly string optionName;
	private readonly object optionValue;

	/// <summary>
	/// optionName must be non-empty and optionValue non-null, or construction throws before any
	/// field is set.
	/// </summary>
	public InvalidOptionException(string name, string optionName, object optionValue) : base(name) {
		if (string.IsNullOrEmpty(optionName)) {
			throw new ArgumentException(StringTable.GetString(1522696376));
		}

		if (optionValue == null) {
			throw new ArgumentNullException(StringTable.GetString(1522696361));
		}

		this.optionName = optionName;
		this.optionValue = optionValue;
	}

	public override string ToString() {
		// The value is formatted through dabb rather than its own ToString.
		return string.Format(StringTable.GetString(1522696338), this.GetName(), this.optionName, dabb(this.optionValue));
	}
}

[Label]
internal sealed class CodecFactory : IPageSource {
	public CodecFactory() {
	}

	/// <summary>
	/// Returns a new instance on every call.
	/// </summary>
	public CadEntity8 GetPage() {
		return new ObjectPointerEntity();
	}
}

internal sealed class DecoderContext {
	public int FrameCount;
	public bool IsInterlaced;
	public readonly int[] counters = new int[2];
	public readonly IndexRange Statistics = new IndexRange();
	private DecoderState4 cursor;
	public MacroblockState Probability = new MacroblockState();
	public PendingItem Histogram = new PendingItem();
	public PaletteInfo Scanner = new PaletteInfo();
	private ParserState2 decoder = new ParserState2();
	public RenderState8 Sequence = new RenderState8();
	public DictionaryState Dictionary = new DictionaryState();
	public RenderState4 Lookup = new RenderState4();
	private int level;
	private int[][][] coefficients;
	private int[][] buckets;
	public CellInfo Mixer = new CellInfo();
	public ProcessingState2 Filter = new ProcessingState2();
	public Range2 Range = new Range2();
	public uint Checksum;
	public byte ColorType;
	public byte BitDepth;
	public bool HasAlpha;
	private ColorSet contextModel = new ColorSet();
	public Palette2 PrimaryPalette;
	public Palette2 SecondaryPalette;
	public ContextData Context;
	private bool isReady;
	private int offset;
	private int limit;
	private int phase;
	private int[] table;

	public DecoderContext() {
		// Only buckets is allocated here, as a 2 by 2 grid of zeros. coefficients, table, cursor
		// and the two palettes stay null until they are set.
		this.SetBuckets(new int[2][]);
		for (int i = 0; i < 2; i++) {
			this.Buckets()[i] = new int[2];
		}
	}

	public DecoderState4 Cursor() {
		return this.cursor;
	}

	public void SetCursor(DecoderState4 value) {
		this.cursor = value;
	}

	public ParserState2 Decoder() {
		return this.decoder;
	}

	public void SetDecoder(ParserState2 value) {
		this.decoder = value;
	}

	public int Level() {
		return this.level;
	}

	public void SetLevel(int value) {
		this.level = value;
	}

	public int[][][] Coefficients() {
		return this.coefficients;
	}

	/// <summary>
	/// The array reference is stored as given, so later changes by the caller show through
	/// Coefficients().
	/// </summary>
	public void SetCoefficients(int[][][] value) {
		this.coefficients = value;
	}

	public int[][] Buckets() {
		return this.buckets;
	}

	public void SetBuckets(int[][] value) {
		this.buckets = value;
	}

	public ColorSet ContextModel() {
		return this.contextModel;
	}

	public void SetContextModel(ColorSet value) {
		this.contextModel = value;
	}

	public bool IsReady() {
		return this.isReady;
	}

	public void SetReady(bool value) {
		this.isReady = value;
	}

	public int Offset() {
		return this.offset;
	}

	public void SetOffset(int value) {
		this.offset = value;
	}

	public int Limit() {
		return this.limit;
	}

	public void SetLimit(int value) {
		this.limit = value;
	}

	public int Phase() {
		return this.phase;
	}

	public void SetPhase(int value) {
		this.phase = value;
	}

	public int[] Table() {
		return this.table;
	}

	public void SetTable(int[] value) {
		this.table = value;
	}
}
