/*
 * Holds low-level binary and text helpers for file-format readers and writers. It covers array and
 * UTF-16 string I/O with stream-length checks and alignment padding, handlers for line-drawing,
 * byte, chunk and escape records, a big-endian table header parser, and a keyword converter for
 * break values. A collector hands over its gathered disposables as a single object. Most readers
 * take a count, check it against the bytes left in a seekable stream, then allocate and read in
 * order. A request log entry is a plain property bag, and a resource loader forwards each call
 * with its arguments to a shared script engine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using SelneNo;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.FileFormats.Wmf.Objects.EscapeRecords;
using Aspose.Css.Model.Type;

/// <summary>
/// Stateless read and write routines shared by the record serializers; the writers emit no counts,
/// so callers must write any length prefix the matching reader expects.
/// </summary>
internal static class BinaryHelpers {
	/// <summary>
	/// Rejects a count before allocation when the stream can seek and too few bytes remain.
	/// Dividing the remaining bytes by the element size avoids multiplying count and overflowing:
	/// with 10 bytes left and elementSize 4 the limit is 2, so count 3 throws. Non-seekable streams
	/// skip the check and fail later during the reads.
	/// </summary>
	private static void EnsureAvailable(int count, int elementSize, BinaryReader reader) {
		Stream stream = reader.BaseStream;
		if (stream.CanSeek && count > (stream.Length - stream.Position) / elementSize) {
			throw new EndOfStreamException();
		}
	}

	/// <summary>
	/// Reads param0 16-bit values in BinaryReader's little-endian order; a count of 0 returns an
	/// empty array.
	/// </summary>
	public static short[] ReadShortArray(int param0, BinaryReader param1) {
		EnsureAvailable(param0, 2, param1);
		short[] array = new short[param0];
		for (int i = 0; i < array.Length; i++) {
			array[i] = param1.ReadInt16();
		}
		return array;
	}

	/// <summary>
	/// Writes the values back to back with no count, mirroring the loop in ReadShortArray.
	/// </summary>
	public static void WriteShortArray(short[] param0, BinaryWriter param1) {
		for (int i = 0; i < param0.Length; i++) {
			param1.Write(param0[i]);
		}
	}

	/// <summary>
	/// Same pattern as ReadShortArray with 4-byte elements, so the availability check uses 4.
	/// </summary>
	public static int[] ReadIntArray(int param0, BinaryReader param1) {
		EnsureAvailable(param0, 4, param1);
		int[] array = new int[param0];
		for (int i = 0; i < array.Length; i++) {
			array[i] = param1.ReadInt32();
		}
		return array;
	}

	/// <summary>
	/// Sums the inner array lengths, for example [[a,b],[c]] gives 3; a null inner array throws
	/// NullReferenceException.
	/// </summary>
	public static int CountPoints(Point[][] param0) {
		int num = 0;
		for (int i = 0; i < param0.Length; i++) {
			num += param0[i].Length;
		}
		return num;
	}

	/// <summary>
	/// Writes one 32-bit length per inner array in order, not the points themselves, so a reader
	/// can rebuild the jagged shape.
	/// </summary>
	public static void WritePointCounts(BinaryWriter param0, Point[][] param1) {
		for (int i = 0; i < param1.Length; i++) {
			param0.Write(param1[i].Length);
		}
	}

	/// <summary>
	/// Seeks forward to the next multiple of param1 and does nothing when already aligned. At
	/// position 10 with param1 4, the remainder is 2, so it skips 2 bytes to 12. A param1 of 0
	/// throws DivideByZeroException.
	/// </summary>
	public static void AlignReader(BinaryReader param0, int param1) {
		long position = param0.BaseStream.Position;
		if ((int)(position % param1) > 0) {
			position = param1 - (int)(position % param1);
			param0.BaseStream.Seek(position, SeekOrigin.Current);
		}
	}

	/// <summary>
	/// Uses the same arithmetic as AlignReader but writes zero bytes instead of seeking, so a
	/// writer and reader using the same alignment stay at matching offsets.
	/// </summary>
	public static void AlignWriter(BinaryWriter param0, int param1) {
		long position = param0.BaseStream.Position;
		if ((int)(position % param1) > 0) {
			position = param1 - (int)(position % param1);
			param0.Write(new byte[position]);
		}
	}

	/// <summary>
	/// A zero or negative count writes nothing.
	/// </summary>
	public static void WritePadding(BinaryWriter param0, int param1) {
		if (param1 > 0) {
			param0.Write(new byte[param1]);
		}
	}

	/// <summary>
	/// Returns, without writing, how many bytes would make position + param1 a multiple of param2.
	/// At position 6 with param1 3 and param2 4, 9 % 4 is 1, so it returns 3. At position 5, 8 % 4
	/// is 0, so it returns 0.
	/// </summary>
	public static int GetPaddingAt(BinaryWriter param0, int param1, int param2) {
		int num = (int)((param0.BaseStream.Position + param1) % param2);
		if (num != 0) {
			num = param2 - num;
		}
		return num;
	}

	/// <summary>
	/// Pads param0 up to a multiple of param1: 13 and 4 give 3, and 12 gives 0.
	/// </summary>
	public static int GetPadding(int param0, int param1) {
		int num = param0 % param1;
		if (num != 0) {
			num = param1 - num;
		}
		return num;
	}

	/// <summary>
	/// Reads param0 4-byte floats after the same availability check as ReadIntArray.
	/// </summary>
	public static float[] ReadFloatArray(int param0, BinaryReader param1) {
		EnsureAvailable(param0, 4, param1);
		float[] array = new float[param0];
		for (int i = 0; i < array.Length; i++) {
			array[i] = param1.ReadSingle();
		}
		return array;
	}

	public static void WriteFloatArray(float[] param0, BinaryWriter param1) {
		for (int i = 0; i < param0.Length; i++) {
			param1.Write(param0[i]);
		}
	}

	/// <summary>
	/// param0 counts UTF-16 code units, so shifting left by one gives the byte count. ReadBytes may
	/// return fewer bytes at end of stream, which yields a shorter string instead of throwing.
	/// </summary>
	public static string ReadUnicodeString(int param0, BinaryReader param1) {
		byte[] bytes = param1.ReadBytes(param0 << 1);
		return Encoding.Unicode.GetString(bytes);
	}

	/// <summary>
	/// Emits raw UTF-16 bytes with no length prefix or terminator; the reader must already know the
	/// length.
	/// </summary>
	public static void WriteUnicodeString(string param0, BinaryWriter param1) {
		byte[] bytes = Encoding.Unicode.GetBytes(param0);
		param1.Write(bytes, 0, bytes.Length);
	}

	/// <summary>
	/// Same UTF-16 encoding as WriteUnicodeString, returned instead of written, so callers can
	/// measure or pad it first.
	/// </summary>
	public static byte[] GetUnicodeBytes(string param0) {
		return Encoding.Unicode.GetBytes(param0);
	}

	/// <summary>
	/// Scans even offsets for a two-byte zero and decodes only the bytes before it: 'A',0,0,0 stops
	/// at offset 2 and gives "A". With no terminator found, the decoded length is one less than the
	/// array length.
	/// </summary>
	public static string DecodeUnicodeUntilNull(byte[] param0) {
		int num = param0.Length - 1;
		for (int i = 0; i < param0.Length - 1; i += 2) {
			if (param0[i] == 0 && param0[i + 1] == 0) {
				num = i;
				break;
			}
		}
		return Encoding.Unicode.GetString(param0, 0, num);
	}

	/// <summary>
	/// Encodes into a zeroed 64-byte buffer, which holds 32 UTF-16 units with the rest left zero. A
	/// longer string makes GetBytes throw ArgumentException because the buffer is too small.
	/// </summary>
	public static byte[] ToFixedUnicodeBuffer(string param0) {
		byte[] array = new byte[64];
		Encoding.Unicode.GetBytes(param0, 0, param0.Length, array, 0);
		return array;
	}
}

/// <summary>
/// Converts a prefixed string to bytes. It throws ArgumentNullException for null or empty input and
/// returns null, not an exception, when the string-table prefix is absent.
/// </summary>
internal static class PrefixedBytesDecoder {
	public static byte[] Decode(string param0) {
		if (string.IsNullOrEmpty(param0)) {
			throw new ArgumentNullException(StringTable.GetString(1522702546));
		}
		if (!param0.StartsWith(StringTable.GetString(1522702571))) {
			return null;
		}
		return ByteConverter2.ToBytes(param0);
	}
}

/// <summary>
/// Collects disposables and hands them all over at once, leaving itself empty for the next batch.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class DisposableCollector : IDisposableProvider {
	[Serialized]
	private List<IDisposable> disposables;

	public DisposableCollector() {
		this.disposables = new List<IDisposable>();
	}

	/// <summary>
	/// Returns null for none, the single item itself for one, or a DisposableList wrapping all
	/// items for two or more. The caller then owns disposal of the result.
	/// </summary>
	public IDisposable CreateDisposable() {
		int count = this.disposables.Count;
		IDisposable result;
		if (count != 0) {
			if (count != 1) {
				DisposableCollector.DisposableList val = new DisposableCollector.DisposableList(this.disposables);
				result = val;
			} else {
				result = this.disposables[0];
			}
		} else {
			result = null;
		}
		// Safe to clear here because the List constructor in DisposableList copied the items, so
		// the returned group keeps them.
		this.disposables.Clear();
		return result;
	}

	[Configuration(FormatKind.Binary)]
	private sealed class TempFileSerializer : IDisposable {
		[Serialized]
		private string filePath;
		[Serialized]
		private FileStream fileStream;
		[Serialized]
		private RangeStream rangeStream;
		[Serialized]
		private BinaryWriter writer;
		[Serialized]
		private BinaryReader reader;

		/// <summary>
		/// File.Create replaces any existing file at that path.
		/// </summary>
		public TempFileSerializer(string filePath) {
			this.filePath = filePath;
			this.fileStream = File.Create(this.filePath);
			this.rangeStream = new RangeStream(this.fileStream, (object)null);
			this.writer = new BinaryWriter(this.rangeStream);
			this.reader = new BinaryReader(this.rangeStream);
		}

		/// <summary>
		/// Leaves every field null; the serialization framework is expected to fill them.
		/// </summary>
		[DefaultConstructor]
		private TempFileSerializer() {
		}

		/// <summary>
		/// Picks the serializer by the runtime type of value, not T, so a null value throws at
		/// GetType. It remembers the position, writes, rewinds to that position and deserializes,
		/// returning a copy produced by a full serialize and deserialize cycle. Without the rewind
		/// the reader would start after the data just written.
		/// </summary>
		public T RoundTrip<T>(T value) {
			ISerializer serializer = SerializerRegistry2.ResolveSerializer(value.GetType());
			long position = this.rangeStream.Position;
			serializer.Serialize(value, this.writer);
			this.rangeStream.Position = position;
			return (T)serializer.Deserialize(this.reader);
		}

		/// <summary>
		/// Closes the streams before deleting, since the file must no longer be open when
		/// File.Delete runs.
		/// </summary>
		public void Dispose() {
			this.rangeStream.Dispose();
			this.fileStream.Dispose();
			File.Delete(this.filePath);
		}
	}

	/// <summary>
	/// A list that is itself disposable, used when more than one item is handed over.
	/// </summary>
	private sealed class DisposableList : List<IDisposable>, IDisposable {
		public DisposableList(IEnumerable<IDisposable> collection)
			: base(collection) {
		}

		/// <summary>
		/// Disposes items in list order, then clears, so a second Dispose call does nothing. If one
		/// item throws, the later items are not disposed and the list is not cleared.
		/// </summary>
		public void Dispose() {
			using (List<IDisposable>.Enumerator enumerator = GetEnumerator()) {
				while (enumerator.MoveNext()) {
					IDisposable current = enumerator.Current;
					current.Dispose();
				}
			}
			Clear();
		}
	}
}

/// <summary>
/// Base for converters that turn a string into a single char; subclasses define parsing and failure
/// behaviour.
/// </summary>
internal abstract class CharParser {
	public abstract char ParseChar(string strValue);

	protected CharParser() {
	}
}

/// <summary>
/// Reads and writes the point payload of a draw-lines record in one of three encodings chosen by
/// the record's flags.
/// </summary>
internal sealed class EmfPlusDrawLinesHandler : EmfPlusRecordSerializer {
	public EmfPlusDrawLinesHandler() {
	}

	public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState context) {
		EmfPlusDrawLines val = new EmfPlusDrawLines(record);
		int num = reader.ReadInt32();
		// Bytes per point for the length check: 2 when relative, 4 when compressed, and 8 for
		// float pairs. Relative takes precedence over compressed. A count of 100 float points
		// needs 800 bytes left.
		int pointSize = val.Relative ? 2 : (val.Compressed ? 4 : 8);
		Stream stream = reader.BaseStream;
		if (stream.CanSeek && num > (stream.Length - stream.Position) / pointSize) {
			throw new EndOfStreamException();
		}
		if (val.Relative) {
			val.PointData = RelativePointSerializer.ReadPoints(num, reader);
		} else if (val.Compressed) {
			val.PointData = PointArraySerializer.ReadPoints(num, reader);
		} else {
			val.PointData = PointFSerializer.ReadPointFArray(num, reader);
		}
		// Replaces the caller's generic record through the ref parameter with the typed one that
		// holds the points.
		record = val;
		return true;
	}

	/// <summary>
	/// Writes the point count, then the points, using the same precedence of relative over
	/// compressed as ReadRecord so the data reads back the same way. The flags themselves are not
	/// written here.
	/// </summary>
	public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext context) {
		EmfPlusDrawLines val = record as EmfPlusDrawLines;
		writer.Write(val.PointData.Length);
		if (val.Relative) {
			RelativePointSerializer.WritePoints(val.PointData, writer);
		} else if (val.Compressed) {
			PointArraySerializer.WritePoints(val.PointData, writer);
		} else {
			PointFSerializer.WritePointFArray(val.PointData, writer);
		}
	}
}

/// <summary>
/// Chunk reader that keeps a single byte.
/// </summary>
[Label]
internal sealed class ByteRecordFactory : IChunkReader2 {
	public ByteRecordFactory() {
	}

	[SpecialName]
	public int GetCount() {
		return 1041;
	}

	/// <summary>
	/// Needs at least one byte and keeps only data[0], ignoring the rest. The exception carries the
	/// record built so far.
	/// </summary>
	public BinaryRecord ReadChunk(byte[] data) {
		ByteRecord val = new ByteRecord();
		if (data.Length < 1) {
			throw new PsdFormatException(StringTable.GetString(1522749402), val);
		}
		val.Value = data[0];
		return val;
	}
}

/// <summary>
/// Chunk reader that keeps a whole payload of at least 112 bytes.
/// </summary>
[Label]
internal sealed class LargeRecordFactory : IChunkReader2 {
	public LargeRecordFactory() {
	}

	[SpecialName]
	public int GetCount() {
		return 1016;
	}

	/// <summary>
	/// Shorter input throws with the empty record attached; otherwise the full array becomes the
	/// payload.
	/// </summary>
	public BinaryRecord ReadChunk(byte[] data) {
		DataRecord val = new DataRecord();
		if (data.Length < 112) {
			throw new PsdFormatException(StringTable.GetString(1522748477), val);
		}
		val.Payload = data;
		return val;
	}
}

/// <summary>
/// Handles escape records whose body is an opaque byte block; the methods are virtual so specific
/// escape kinds can override them.
/// </summary>
internal class WmfEscapeHandler2 {
	public WmfEscapeHandler2() {
	}

	/// <summary>
	/// Reads a 16-bit byte count, then exactly that many bytes.
	/// </summary>
	public virtual WmfEscapeRecordBase ReadRecord(BinaryStreamReader valueReader, WmfRecord record) {
		WmfEscapeRecordBase val = new WmfEscapeRecordBase() {
			ByteCount = valueReader.ReadUInt16()
		};
		val.Data = valueReader.ReadBytes(val.ByteCount);
		return val;
	}

	/// <summary>
	/// Writes the actual Data length rather than ByteCount, so the stored count is recomputed from
	/// the bytes on output.
	/// </summary>
	public virtual void WriteRecord(WmfEscapeRecordBase escapeRecord, WmfWriter writer) {
		writer.WriteWord(escapeRecord.Data.Length);
		writer.WriteBytes(escapeRecord.Data);
	}
}

/// <summary>
/// Plain holder for two scales, a rotation, flags and a brush; the accessors store values without
/// validation.
/// </summary>
internal sealed class DrawingState4 : SizedFilter {
	private float horizontalScale;
	private float verticalScale;
	private float rotation;
	private int flags;
	private EffectBase2 brush;

	public DrawingState4() {
	}

	public float GetHorizontalScale() {
		return horizontalScale;
	}

	public void SetHorizontalScale(float param0) {
		horizontalScale = param0;
	}

	public float GetVerticalScale() {
		return verticalScale;
	}

	public void SetVerticalScale(float param0) {
		verticalScale = param0;
	}

	public float GetRotation() {
		return rotation;
	}

	public void SetRotation(float param0) {
		rotation = param0;
	}

	public int GetFlags() {
		return flags;
	}

	public void SetFlags(int param0) {
		flags = param0;
	}

	public EffectBase2 GetBrush() {
		return brush;
	}

	public void SetBrush(EffectBase2 param0) {
		brush = param0;
	}
}

internal sealed class ReservedHandler {
	public ReservedHandler() {
	}
}

/// <summary>
/// Builds one child rule per child record of the rule context.
/// </summary>
internal sealed class ItemArrayInitializer2 : FlaggedFilterBase {
	internal ItemArrayInitializer2(RecordBase2 container, RuleOptions data)
		: base(container, data) {
	}

	/// <summary>
	/// Sizes the array from the child count, then wraps each child in a FrameOffsetAdjuster at the
	/// same index. Every child must be a TaggedChunkRecord; the first one that is not throws
	/// PipelineException, with the context flags in the message, and leaves later slots null.
	/// </summary>
	protected override void BuildChildRules() {
		childRules = new GlyphStep[ruleContext.GetChildren().Count];
		for (int i = 0; i < ruleContext.GetChildren().Count; i++) {
			TaggedChunkRecord item = (object)ruleContext.GetChildren()[i] as TaggedChunkRecord;
			if (item == null) {
				throw new PipelineException(string.Format(StringTable.GetString(1522872191), ruleContext.GetFlags()));
			}
			childRules[i] = new FrameOffsetAdjuster(item, ruleContext);
		}
	}
}

/// <summary>
/// Exception type with the four standard constructors, each forwarding to the base, including the
/// serialization constructor.
/// </summary>
internal class ParseFailedException : ProcessingException3 {
	public ParseFailedException() {
	}

	public ParseFailedException(string message)
		: base(message) {
	}

	public ParseFailedException(string message, Exception inner)
		: base(message, inner) {
	}

	public ParseFailedException(SerializationInfo info, StreamingContext context)
		: base(info, context) {
	}
}

/// <summary>
/// Parses a big-endian table directory: a 32-bit version, four 16-bit fields, then EntryCount
/// entries of four 32-bit values each (tag, offset, length, flags).
/// </summary>
internal sealed class RecordTableHeader {
	public uint Version;
	public ushort EntryCount;
	public ushort SearchRange;
	public ushort Stride;
	public ushort Padding;
	public HeaderRecord4[] Entries;

	public RecordTableHeader(byte[] data) {
		BigEndianReader4 val = new BigEndianReader4(data);
		this.Version = val.ReadUInt32();
		this.EntryCount = val.ReadUInt16();
		this.SearchRange = val.ReadUInt16();
		this.Stride = val.ReadUInt16();
		this.Padding = val.ReadUInt16();
		List<HeaderRecord4> list = new List<HeaderRecord4>(this.EntryCount);
		for (int i = 0; i < this.EntryCount; i++) {
			HeaderRecord4 val2 = new HeaderRecord4();
			val2.Label = FourCharCode.UIntToFourCc(val.ReadUInt32());
			val2.Offset = val.ReadUInt32();
			val2.Length = val.ReadUInt32();
			val2.Flags = val.ReadUInt32();
			// Entries whose tag equals Tag25 are dropped. EntryCount is then rewritten to the kept
			// count, so 5 entries with one such tag give EntryCount 4 and four Entries, no longer
			// matching the value in the data.
			if (val2.Label != FourCharCode.Tag25) {
				list.Add(val2);
			}
		}
		this.EntryCount = (ushort)list.Count;
		this.Entries = list.ToArray();
	}
}

/// <summary>
/// Reads a binary header and its indexes to build a numeric table; it supports reading only.
/// </summary>
internal sealed class BinaryDocumentReader2 : BinarySerializable {
	private IndexReader parser;
	private readonly HuffmanTable topIndex;
	private readonly NumericTableWrapper table;

	/// <summary>
	/// Order matters because each read advances the shared parser: first the header, then an index
	/// that is read and discarded, then the index kept as topIndex. Its codes are decoded into the
	/// numeric table.
	/// </summary>
	internal BinaryDocumentReader2(BigEndianReader3 stream) {
		this.parser = new IndexReader(stream);
		ReadHeader();
		this.parser.ReadIndex();
		this.topIndex = this.parser.ReadIndex();
		CharStringDecoder val = new CharStringDecoder(this.topIndex.GetCodes());
		this.table = new NumericTableWrapper(val.Decode());
	}

	/// <summary>
	/// True when the decoded table exposes a list of doubles.
	/// </summary>
	internal bool HasValue() {
		return this.table.GetDoubleList() != null;
	}

	/// <summary>
	/// Consumes three 8-bit cards and an offset size only to advance the parser; the values are not
	/// kept.
	/// </summary>
	private void ReadHeader() {
		this.parser.ReadCard8();
		this.parser.ReadCard8();
		this.parser.ReadCard8();
		this.parser.ReadOffSize();
	}

	/// <summary>
	/// Writing is not supported and always throws.
	/// </summary>
	internal override void WriteContent(BinaryStreamWriter obj) {
		throw new NotImplementedException(StringTable.GetString(1523533780));
	}
}

/// <summary>
/// Maps Break values to string-table keywords and back.
/// </summary>
internal sealed class BreakValueConverter : EnumConverterBase<Break> {
	public BreakValueConverter() {
	}

	/// <summary>
	/// Each of the nine named values has its own string-table entry; any other value throws
	/// ArgumentException.
	/// </summary>
	public override string ToString(Break value) {
		switch (value) {
			case Break.Auto:
				return StringTable.GetString(1522926965);
			case Break.Always:
				return StringTable.GetString(1522927183);
			case Break.Avoid:
				return StringTable.GetString(1522927154);
			case Break.Left:
				return StringTable.GetString(1522928303);
			case Break.Right:
				return StringTable.GetString(1522928272);
			case Break.Page:
				return StringTable.GetString(1522927142);
			case Break.Column:
				return StringTable.GetString(1522927147);
			case Break.AvoidPage:
				return StringTable.GetString(1522927134);
			case Break.AvoidColumn:
				return StringTable.GetString(1522927113);
			default:
				throw new ArgumentException(StringTable.GetString(1522930929));
		}
	}

	/// <summary>
	/// Lowercases the input, then narrows by length and first character before a full comparison
	/// with the same entries ToString uses. For example, a five-character input starting with 'a'
	/// is compared only with the Avoid entry. A null input throws at ToLower. An unmatched string
	/// throws ArgumentException, so the method never returns false.
	/// </summary>
	public override bool TryParse(string value, out Break parsedValue) {
		string text = value.ToLower();
		if (text != null) {
			int num = text.Length;
			switch (num) {
				case 4:
					switch (text[0]) {
						case 'a':
							if (!(text == StringTable.GetString(1522926965))) {
								break;
							}
							parsedValue = Break.Auto;
							return true;
						case 'l':
							if (!(text == StringTable.GetString(1522928303))) {
								break;
							}
							parsedValue = Break.Left;
							return true;
						case 'p':
							if (!(text == StringTable.GetString(1522927142))) {
								break;
							}
							parsedValue = Break.Page;
							return true;
					}
					break;
				case 6:
					switch (text[0]) {
						case 'c':
							if (!(text == StringTable.GetString(1522927147))) {
								break;
							}
							parsedValue = Break.Column;
							return true;
						case 'a':
							if (!(text == StringTable.GetString(1522927183))) {
								break;
							}
							parsedValue = Break.Always;
							return true;
					}
					break;
				case 5:
					switch (text[0]) {
						case 'a':
							if (!(text == StringTable.GetString(1522927154))) {
								break;
							}
							parsedValue = Break.Avoid;
							return true;
						case 'r':
							if (!(text == StringTable.GetString(1522928272))) {
								break;
							}
							parsedValue = Break.Right;
							return true;
					}
					break;
				case 10:
					if (!(text == StringTable.GetString(1522927134))) {
						break;
					}
					parsedValue = Break.AvoidPage;
					return true;
				case 12:
					if (!(text == StringTable.GetString(1522927113))) {
						break;
					}
					parsedValue = Break.AvoidColumn;
					return true;
			}
		}
		throw new ArgumentException(StringTable.GetString(1522930929));
	}
}

/// <summary>
/// Plain data holder for one logged request. Each property reads or writes its backing field with
/// no validation; nullable fields stay null until set, and the non-nullable dates default to
/// DateTime.MinValue.
/// </summary>
internal sealed class RequestLogEntry {
	private string requestId;
	private string requestTraceId;
	private long? identityUserId;
	private string identityUserFriendlyId;
	private string clientId;
	private long? customerId;
	private string customerIp;
	private string customerEmail;
	private bool? customerPaidPlan;
	private DateTime? customerRegistrationDate;
	private long? customerSubscription;
	private DateTime? subscriptionSignUpDate;
	private string httpMethod;
	private string request;
	private string requestApiVersion;
	private string requestBody;
	private string requestBodyError;
	private string responseBody;
	private string parameters;
	private string methodName;
	private string product;
	private string sdk;
	private List<DefaultTiffHandler> inputData;
	private List<PlaceholderCadObject> outputData;
	private long processedVolume;
	private DateTime requestStartDate;
	private DateTime requestEndDate;
	private int processedDuration;
	private string stackTrace;
	private bool responseSuccessful;
	private string responseErrorCode;
	private long responseHttpCode;
	private string description;
	private string billingVersion;
	private bool billingSuccessfull;
	private string billingResponse;

	public RequestLogEntry() {
	}

	public string RequestId {
		get {
			return this.requestId;
		}
		set {
			this.requestId = value;
		}
	}

	public string RequestTraceId {
		get {
			return this.requestTraceId;
		}
		set {
			this.requestTraceId = value;
		}
	}

	public long? IdentityUserId {
		get {
			return this.identityUserId;
		}
		set {
			this.identityUserId = value;
		}
	}

	public string IdentityUserFriendlyId {
		get {
			return this.identityUserFriendlyId;
		}
		set {
			this.identityUserFriendlyId = value;
		}
	}

	public string ClientId {
		get {
			return this.clientId;
		}
		set {
			this.clientId = value;
		}
	}

	public long? CustomerId {
		get {
			return this.customerId;
		}
		set {
			this.customerId = value;
		}
	}

	public string CustomerIp {
		get {
			return this.customerIp;
		}
		set {
			this.customerIp = value;
		}
	}

	public string CustomerEmail {
		get {
			return this.customerEmail;
		}
		set {
			this.customerEmail = value;
		}
	}

	public bool? CustomerPaidPlan {
		get {
			return this.customerPaidPlan;
		}
		set {
			this.customerPaidPlan = value;
		}
	}

	public DateTime? CustomerRegistrationDate {
		get {
			return this.customerRegistrationDate;
		}
		set {
			this.customerRegistrationDate = value;
		}
	}

	public long? CustomerSubscription {
		get {
			return this.customerSubscription;
		}
		set {
			this.customerSubscription = value;
		}
	}

	public DateTime? SubscriptionSignUpDate {
		get {
			return this.subscriptionSignUpDate;
		}
		set {
			this.subscriptionSignUpDate = value;
		}
	}

	public string HttpMethod {
		get {
			return this.httpMethod;
		}
		set {
			this.httpMethod = value;
		}
	}

	public string Request {
		get {
			return this.request;
		}
		set {
			this.request = value;
		}
	}

	public string RequestApiVersion {
		get {
			return this.requestApiVersion;
		}
		set {
			this.requestApiVersion = value;
		}
	}

	public string RequestBody {
		get {
			return this.requestBody;
		}
		set {
			this.requestBody = value;
		}
	}

	public string RequestBodyError {
		get {
			return this.requestBodyError;
		}
		set {
			this.requestBodyError = value;
		}
	}

	public string ResponseBody {
		get {
			return this.responseBody;
		}
		set {
			this.responseBody = value;
		}
	}

	public string Parameters {
		get {
			return this.parameters;
		}
		set {
			this.parameters = value;
		}
	}

	public string MethodName {
		get {
			return this.methodName;
		}
		set {
			this.methodName = value;
		}
	}

	public string Product {
		get {
			return this.product;
		}
		set {
			this.product = value;
		}
	}

	public string Sdk {
		get {
			return this.sdk;
		}
		set {
			this.sdk = value;
		}
	}

	public List<DefaultTiffHandler> InputData {
		get {
			return this.inputData;
		}
		set {
			this.inputData = value;
		}
	}

	public List<PlaceholderCadObject> OutputData {
		get {
			return this.outputData;
		}
		set {
			this.outputData = value;
		}
	}

	public long ProcessedVolume {
		get {
			return this.processedVolume;
		}
		set {
			this.processedVolume = value;
		}
	}

	public DateTime RequestStartDate {
		get {
			return this.requestStartDate;
		}
		set {
			this.requestStartDate = value;
		}
	}

	public DateTime RequestEndDate {
		get {
			return this.requestEndDate;
		}
		set {
			this.requestEndDate = value;
		}
	}

	public int ProcessedDuration {
		get {
			return this.processedDuration;
		}
		set {
			this.processedDuration = value;
		}
	}

	public string StackTrace {
		get {
			return this.stackTrace;
		}
		set {
			this.stackTrace = value;
		}
	}

	public bool ResponseSuccessful {
		get {
			return this.responseSuccessful;
		}
		set {
			this.responseSuccessful = value;
		}
	}

	public string ResponseErrorCode {
		get {
			return this.responseErrorCode;
		}
		set {
			this.responseErrorCode = value;
		}
	}

	public long ResponseHttpCode {
		get {
			return this.responseHttpCode;
		}
		set {
			this.responseHttpCode = value;
		}
	}

	public string Description {
		get {
			return this.description;
		}
		set {
			this.description = value;
		}
	}

	public string BillingVersion {
		get {
			return this.billingVersion;
		}
		set {
			this.billingVersion = value;
		}
	}

	public bool BillingSuccessfull {
		get {
			return this.billingSuccessfull;
		}
		set {
			this.billingSuccessfull = value;
		}
	}

	public string BillingResponse {
		get {
			return this.billingResponse;
		}
		set {
			this.billingResponse = value;
		}
	}
}

/// <summary>
/// Each method packs its arguments, with the instance first for instance methods, into an object
/// array. It passes the array and a fixed key string to the shared engine, using Execute when there
/// is no result and Evaluate when there is one. The result is cast to the declared return type, so
/// a value of another type throws InvalidCastException, and a null result for a bool return throws
/// on unboxing.
/// </summary>
internal sealed class EmbeddedResourceLoader {
	private bool loaded;
	internal string[] ResourceNames;
	internal string CultureName;
	internal DateTime LoadedAt;
	internal DateTime ModifiedAt;
	internal ResourceTable ResourceSet;
	/// <summary>
	/// Set only through SetInstance and read through GetInstance, with no locking.
	/// </summary>
	private static EmbeddedResourceLoader instance;
	internal static UniqueItemSet<string> CachedStrings;
	internal static UniqueItemSet<string> CachedNames;
	internal static readonly ResourceEntry[] ResourceEntries;

	public EmbeddedResourceLoader() {
	}

	/// <summary>
	/// Runs once before any static member is used, so static calls below see whatever this engine
	/// call prepares.
	/// </summary>
	static EmbeddedResourceLoader() {
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "l,:HV`5Ta^", null);
	}

	internal void LoadAssembly(string localFileName, Assembly resourceAssembly, bool makeResourceFullPath) {
		object[] array = new object[4] {
			this,
			localFileName,
			resourceAssembly,
			makeResourceFullPath
		};
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "IDj\"?`5Ta\\", array);
	}

	internal void LoadAssemblyResource(string localFileName, Assembly resourceAssembly) {
		object[] array = new object[3] {
			this,
			localFileName,
			resourceAssembly
		};
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "X2Mlm`5Ta[", array);
	}

	internal static void Initialize() {
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "bf%B9`5Ta\\", null);
	}

	private static Stream OpenResource(string resourceFile, Assembly resourceAssembly) {
		object[] array = new object[2] {
			resourceFile,
			resourceAssembly
		};
		return (Stream)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), "N5WTN`5Ta'", array);
	}

	internal void LoadStream(Stream stream) {
		object[] array = new object[2] {
			this,
			stream
		};
		ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "S]&C_`5Ta2", array);
	}

	internal static ResourceTable GetDefaultResourceSet() {
		return (ResourceTable)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), "\\AZ8%`5T^s", null);
	}

	internal static ResourceTable GetResourceSet() {
		return (ResourceTable)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), "g;LkG`5T_,", null);
	}

	internal bool TryLoad(Stream stream) {
		object[] array = new object[2] {
			this,
			stream
		};
		return (bool)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), "HGm\\<`5T_+", array);
	}

	internal static string Translate(string str) {
		object[] array = new object[1] {
			str
		};
		return (string)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), ".`B3A`5T_8", array);
	}

	internal static bool AreEqual(string name, string value) {
		object[] array = new object[2] {
			name,
			value
		};
		return (bool)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), "r5?Ii`5T_@", array);
	}

	internal static bool AreEqualWithin(string name, string value, string defaultValue) {
		object[] array = new object[3] {
			name,
			value,
			defaultValue
		};
		return (bool)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), "q8C.f`5T_R", array);
	}

	internal static bool AreBytesEqual(byte[] first, byte[] second, string source) {
		object[] array = new object[3] {
			first,
			second,
			source
		};
		return (bool)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), "`Q,j5`5Ta:", array);
	}

	private static Stream OpenResourceStream(string resourceFile, Assembly resourceAssembly, bool makeResourceFullPath) {
		object[] array = new object[3] {
			resourceFile,
			resourceAssembly,
			makeResourceFullPath
		};
		return (Stream)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), "+ihI;`5Ta?", array);
	}

	private static string GetResourceName(string resourceFile, Assembly resourceAssembly) {
		object[] array = new object[2] {
			resourceFile,
			resourceAssembly
		};
		return (string)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), "$cg-%`5TaJ", array);
	}

	private static string GetAssemblyName(Assembly assm) {
		object[] array = new object[1] {
			assm
		};
		return (string)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), "GfR\\=`5TaI", array);
	}

	private static Stream FindResourceStream(Assembly resourceAssembly, string resourceFileName) {
		object[] array = new object[2] {
			resourceAssembly,
			resourceFileName
		};
		return (Stream)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), "&]_c+`5TaG", array);
	}

	private static Stream OpenFile(string filePath) {
		object[] array = new object[1] {
			filePath
		};
		return (Stream)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), "_T0O2`5TaD", array);
	}

	internal static UniqueItemSet<string> LoadStrings(string expr, string stylesheet) {
		object[] array = new object[2] {
			expr,
			stylesheet
		};
		return (UniqueItemSet<string>)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), "<QDto`5TaC", array);
	}

	private static XmlNodeList SelectNodes(string elementClass) {
		object[] array = new object[1] {
			elementClass
		};
		return (XmlNodeList)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), "\\\\l;%`5T`?", array);
	}

	internal static bool Exists(string value) {
		object[] array = new object[1] {
			value
		};
		return (bool)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), "BZ%^)`5T`>", array);
	}

	private static EmbeddedResourceLoader GetInstance() {
		return EmbeddedResourceLoader.instance;
	}

	internal static void SetInstance(EmbeddedResourceLoader param0) {
		EmbeddedResourceLoader.instance = param0;
	}

	/// <summary>
	/// Immutable pair of a resource name and its path.
	/// </summary>
	internal struct ResourceEntry {
		internal readonly string Name;
		internal readonly string Path;

		internal ResourceEntry(string name, string path) {
			Name = name;
			Path = path;
		}
	}
}
