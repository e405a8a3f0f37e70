/// <summary>
/// Provides several internal building blocks for document saving and packaging. BufferStream is an
/// in-memory byte stream over an array it either owns and grows or wraps as a window of a caller's
/// array, and keeps all indices absolute within that array. SaveOperation drives fixed-page saving:
/// it applies document properties, then passes each page or booklet sheet to a subclass, optionally
/// through ShapeGrouper first. PackageBuilder is configured through setters and then produces a
/// SignatureVerifier from a signed document. TableRowGrouper splits consecutive paragraphs into
/// groups by indentation and overlap, and the smaller classes adapt byte arrays, readers and a zip
/// quality option to their base types.
/// </summary>
internal sealed class BufferStream : ByteSource5, System.IDisposable {

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private byte[] buffer;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int origin;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int position;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int length;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private int capacity;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool expandable;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool writable;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool isOpen;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool disposed;

	public BufferStream() : this(0) {
	}

	/// <summary>
	/// Owns a fresh, zero-filled array. A capacity of 0 gives an empty array that grows on the
	/// first write through EnsureCapacity.
	/// </summary>
	public BufferStream(int initialCapacity) {
		if (initialCapacity < 0) {
			throw new System.ArgumentOutOfRangeException();
		}
		buffer = new byte[initialCapacity];
		capacity = initialCapacity;
		expandable = true;
		writable = true;
		origin = 0;
		isOpen = true;
	}

	public BufferStream(byte[] data) : this(data, true) {
	}

	/// <summary>
	/// Wraps the whole array with every byte readable. expandable keeps its default false, so
	/// writing past data.Length ends in the exception from SetCapacity.
	/// </summary>
	public BufferStream(byte[] data, bool canWrite) {
		if (data == null) {
			throw new System.ArgumentNullException();
		}
		buffer = data;
		length = capacity = data.Length;
		writable = canWrite;
		origin = 0;
		isOpen = true;
	}

	public BufferStream(byte[] data, int index, int count) : this(data, index, count, true) {
	}

	/// <summary>
	/// Wraps a window of the array. For example index 10 and count 20 give origin = position = 10
	/// and length = capacity = 30, so GetLength returns 20 and GetPosition returns 0.
	/// </summary>
	public BufferStream(byte[] data, int index, int count, bool canWrite) {
		if (data == null) {
			throw new System.ArgumentNullException();
		}
		if (index < 0) {
			throw new System.ArgumentOutOfRangeException();
		}
		if (count < 0) {
			throw new System.ArgumentOutOfRangeException();
		}
		// Written as a subtraction so that index + count cannot overflow int before the
		// comparison.
		if (data.Length - index < count) {
			throw new System.ArgumentException();
		}
		buffer = data;
		origin = position = index;
		length = capacity = index + count;
		writable = canWrite;
		expandable = false;
		isOpen = true;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool CanRead() {
		return isOpen;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool CanSeek() {
		return isOpen;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool CanWrite() {
		return writable;
	}

	/// <summary>
	/// Clears only the flags. The buffer reference is kept, so GetBuffer still returns the data
	/// after disposal.
	/// </summary>
	protected override void Dispose(bool disposing) {
		if (!disposed) {
			if (disposing) {
				isOpen = false;
				writable = false;
				expandable = false;
			}
			disposed = true;
		}
	}

	/// <summary>
	/// Returns true only when a new array was allocated. Write, WriteByte and SetLength rely on
	/// this, because a fresh array is already zero and the gap does not need clearing. Growth takes
	/// the largest of value, 256 and twice the capacity: capacity 100 and value 150 give 256, and
	/// capacity 300 and value 310 give 600. A negative value comes from an int overflow in the
	/// caller.
	/// </summary>
	private bool EnsureCapacity(int value) {
		if (value < 0) {
			throw new System.IO.IOException();
		}
		if (value > capacity) {
			int newCapacity = value;
			if (newCapacity < 256) {
				newCapacity = 256;
			}
			if (newCapacity < capacity * 2) {
				newCapacity = capacity * 2;
			}
			SetCapacity(newCapacity);
			return true;
		}
		return false;
	}

	public override void Flush() {
	}

	/// <summary>
	/// Returns the live array, including bytes before origin and after length. Use GetBounds to
	/// find the valid range.
	/// </summary>
	internal byte[] GetBuffer() {
		return buffer;
	}

	/// <summary>
	/// Both bounds are absolute indices into GetBuffer's array, and end is exclusive.
	/// </summary>
	internal void GetBounds(out int start, out int end) {
		if (!isOpen) {
			throw new System.Exception();
		}
		start = origin;
		end = length;
	}

	internal int GetRawPosition() {
		if (!isOpen) {
			throw new System.Exception();
		}
		return position;
	}

	/// <summary>
	/// Clamps the advance to the bytes left, and to 0 when position is already past length. It
	/// returns how far it moved, which can be less than count.
	/// </summary>
	public int Skip(int count) {
		if (!isOpen) {
			throw new System.Exception();
		}
		int available = length - position;
		if (available > count) {
			available = count;
		}
		if (available < 0) {
			available = 0;
		}
		position += available;
		return available;
	}

	public int GetRemainingCapacity() {
		if (!isOpen) {
			throw new System.Exception();
		}
		return capacity - origin;
	}

	/// <summary>
	/// Copies from index 0 through length, so the bytes before origin survive reallocation. A value
	/// of 0 drops the array and leaves buffer null.
	/// </summary>
	public void SetCapacity(int value) {
		if (!isOpen) {
			throw new System.Exception();
		}
		if (value != capacity) {
			if (!expandable) {
				throw new System.Exception();
			}
			if (value < length) {
				throw new System.ArgumentOutOfRangeException();
			}
			if (value > 0) {
				byte[] newBuffer = new byte[value];
				if (length > 0) {
					System.Buffer.BlockCopy(buffer, 0, newBuffer, 0, length);
				}
				buffer = newBuffer;
			} else {
				buffer = null;
			}
			capacity = value;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override long GetLength() {
		if (!isOpen) {
			throw new System.Exception();
		}
		return length - origin;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override long GetPosition() {
		if (!isOpen) {
			throw new System.Exception();
		}
		return position - origin;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetPosition(long value) {
		if (!isOpen) {
			throw new System.Exception();
		}
		if (value < 0L) {
			throw new System.ArgumentOutOfRangeException();
		}
		if (value > 2147483647L) {
			throw new System.ArgumentOutOfRangeException();
		}
		position = origin + (int) value;
	}

	/// <summary>
	/// Copies at most length - position bytes and returns 0 at or past the end. For example
	/// position 28, length 30 and count 10 copy 2 bytes and leave position at 30.
	/// </summary>
	public override int Read(byte[] target, int offset, int count) {
		if (!isOpen) {
			throw new System.Exception();
		}
		if (target == null) {
			throw new System.ArgumentNullException();
		}
		if (offset < 0) {
			throw new System.ArgumentOutOfRangeException();
		}
		if (count < 0) {
			throw new System.ArgumentOutOfRangeException();
		}
		if (target.Length - offset < count) {
			throw new System.ArgumentException();
		}
		int available = length - position;
		if (available > count) {
			available = count;
		}
		if (available <= 0) {
			return 0;
		}
		// Very small reads copy byte by byte, from the last byte down, instead of calling
		// Buffer.BlockCopy.
		if (available <= 8) {
			int index = available;
			while ((index = index - 1) >= 0) {
				target[offset + index] = buffer[position + index];
			}
		} else {
			System.Buffer.BlockCopy(buffer, position, target, offset, available);
		}
		position += available;
		return available;
	}

	public override int ReadByte() {
		if (!isOpen) {
			throw new System.Exception();
		}
		if (position >= length) {
			return -1;
		}
		return buffer[position++];
	}

	/// <summary>
	/// seekOrigin 0, 1 and 2 measure from origin, the current position and length, in that order,
	/// and any other value throws. Each case refuses to move before origin. With origin 10 and
	/// length 30, Seek(-5, 2) sets position 25 and returns 15.
	/// </summary>
	public override long Seek(long offset, int seekOrigin) {
		if (!isOpen) {
			throw new System.Exception();
		}
		if (offset > 2147483647L) {
			throw new System.ArgumentOutOfRangeException();
		}
		switch (seekOrigin) {
		case 0:
			if (offset < 0L) {
				throw new System.IO.IOException();
			}
			position = origin + (int) offset;
			break;
		case 1:
			if (offset + position < origin) {
				throw new System.IO.IOException();
			}
			position += (int) offset;
			break;
		case 2:
			if (length + offset < origin) {
				throw new System.IO.IOException();
			}
			position = length + (int) offset;
			break;
		default:
			throw new System.ArgumentException();
		}
		return position - origin;
	}

	/// <summary>
	/// value is relative, so newLength is origin + value. When the array was not reallocated and
	/// the stream grows, the bytes between the old length and newLength are cleared, because they
	/// may hold data from an earlier truncation. position is pulled back so it never ends beyond
	/// the new end.
	/// </summary>
	public override void SetLength(long value) {
		if (!writable) {
			throw new System.Exception();
		}
		if (value > 2147483647L) {
			throw new System.ArgumentOutOfRangeException();
		}
		if (value < 0L || value > int.MaxValue - origin) {
			throw new System.ArgumentOutOfRangeException();
		}
		int newLength = origin + (int) value;
		if (!EnsureCapacity(newLength) && newLength > length) {
			System.Array.Clear(buffer, length, newLength - length);
		}
		length = newLength;
		if (position > newLength) {
			position = newLength;
		}
	}

	/// <summary>
	/// Copies only the window from origin to length into a new array.
	/// </summary>
	public byte[] ToArray() {
		byte[] copy = new byte[length - origin];
		System.Buffer.BlockCopy(buffer, origin, copy, 0, length - origin);
		return copy;
	}

	/// <summary>
	/// With position 5, length 3 and count 4, end is 9. Because position is past length, bytes 3 to
	/// 9 are cleared unless growth allocated a fresh array, and then bytes 5 to 9 are overwritten.
	/// </summary>
	public override void Write(byte[] source, int offset, int count) {
		if (!isOpen) {
			throw new System.Exception();
		}
		if (!writable) {
			throw new System.Exception();
		}
		if (source == null) {
			throw new System.ArgumentNullException();
		}
		if (offset < 0) {
			throw new System.ArgumentOutOfRangeException();
		}
		if (count < 0) {
			throw new System.ArgumentOutOfRangeException();
		}
		if (source.Length - offset < count) {
			throw new System.ArgumentException();
		}
		int end = position + count;
		// A negative end means position + count overflowed int.
		if (end < 0) {
			throw new System.IO.IOException();
		}
		if (end > length) {
			bool mustZero = position > length;
			if (end > capacity && EnsureCapacity(end)) {
				mustZero = false;
			}
			if (mustZero) {
				System.Array.Clear(buffer, length, end - length);
			}
			length = end;
		}
		// Small writes use a byte loop, larger ones use Buffer.BlockCopy, matching Read.
		if (count <= 8) {
			int index = count;
			while ((index = index - 1) >= 0) {
				buffer[position + index] = source[offset + index];
			}
		} else {
			System.Buffer.BlockCopy(source, offset, buffer, position, count);
		}
		position = end;
	}

	public override void WriteByte(byte value) {
		if (!isOpen) {
			throw new System.Exception();
		}
		if (!writable) {
			throw new System.Exception();
		}
		// Growth here works like Write with a count of 1. Only the gap between length and position
		// is cleared, because the byte at position is assigned right after.
		if (position >= length) {
			int newLength = position + 1;
			bool mustZero = position > length;
			if (newLength >= capacity && EnsureCapacity(newLength)) {
				mustZero = false;
			}
			if (mustZero) {
				System.Array.Clear(buffer, length, position - length);
			}
			length = newLength;
		}
		buffer[position++] = value;
	}

	/// <summary>
	/// Writes only the window from origin to length, never the bytes before origin.
	/// </summary>
	public void WriteTo(System.IO.Stream stream) {
		if (!isOpen) {
			throw new System.Exception();
		}
		if (stream == null) {
			throw new System.ArgumentNullException();
		}
		stream.Write(buffer, origin, length - origin);
	}

	/// <summary>
	/// Reads four bytes little-endian, so bytes 01 02 03 04 give 0x04030201. position is advanced
	/// before the bounds check, and on short data it is left at length before the exception is
	/// thrown.
	/// </summary>
	internal int ReadInt32() {
		if (!isOpen) {
			throw new System.Exception();
		}
		int newPosition;
		position = newPosition = position + 4;
		int end = newPosition;
		if (end > length) {
			position = length;
			throw new System.Exception();
		}
		return buffer[end - 1] << 24 | buffer[end - 2] << 16 | buffer[end - 3] << 8 | buffer[end - 4];
	}
}
internal sealed class FollowingSiblingSelector : ColumnSorterBase {

	public FollowingSiblingSelector(NodeNavigator navigator, bool flag) : base(navigator, flag) {
	}

	/// <summary>
	/// Finds the parent through dnbj and the parent's children through dnbi with FlagSet05.Child,
	/// then returns the items after item. With children [a, b, c, d] and item b, index 1 gives
	/// GetRange(2, 2) = [c, d], and the last child gives an empty list. A missing parent or an item
	/// absent from the list also yields a new empty list.
	/// </summary>
	public override System.Collections.Generic.List<ColumnItem> GetFollowingSiblings(ColumnItem item) {
		ColumnItem parent = dnbj(item);
		if (parent == null) {
			return new System.Collections.Generic.List<ColumnItem>();
		}
		System.Collections.Generic.List<ColumnItem> siblings = this.dnbi(FlagSet05.Child, parent);
		if (!siblings.Contains(item)) {
			return new System.Collections.Generic.List<ColumnItem>();
		}
		int index = siblings.IndexOf(item);
		return siblings.GetRange(index + 1, siblings.Count - index - 1);
	}
}
/// <summary>
/// Subclasses supply how properties are applied, how each page is written and what the result is.
/// This class fixes the order in which those three run.
/// </summary>
internal abstract class SaveOperation : ISaveOptionsResolver {

	protected abstract void ApplyDocumentProperties(SaveContext context, SaveArgs args);

	protected abstract void SavePage(BlockData page);

	protected abstract ZenbeMex.Saving.SaveOutputParameters CreateOutputParameters();

	protected SaveOperation() {
	}

	/// <summary>
	/// Properties are applied before any page is passed to SavePage, and CreateOutputParameters
	/// runs only after every page is done. Booklet output needs both fcyf().byew() and the
	/// book-fold flag of the options, and otherwise the page set is used.
	/// </summary>
	public ZenbeMex.Saving.SaveOutputParameters SaveHtml(SaveContext context) {
		ZenbeMex.Document document = context.SourceDocument;
		DocumentRenderer2 renderer = CreatePageLayout(context);
		ApplyDocumentProperties(context, CreateSaveArgs(document.BuiltInDocumentProperties, document.CustomDocumentProperties, context.saveOptions.ExportGeneratorName, ShouldPrintBooklet(context.saveOptions)));
		if (!context.SourceDocument.fcyf().byew() ? false : UseBookFoldPrinting(context.saveOptions)) {
			this.SaveBooklet(context, renderer);
		} else {
			this.SavePageSet(context, renderer);
		}
		return CreateOutputParameters();
	}

	/// <summary>
	/// Only PdfSaveOptions and XpsSaveOptions carry the flag, and every other options type gives
	/// false.
	/// </summary>
	private static bool UseBookFoldPrinting(ZenbeMex.Saving.SaveOptions options) {
		bool useBookFold = false;
		if (options is ZenbeMex.Saving.PdfSaveOptions) {
			useBookFold = ((ZenbeMex.Saving.PdfSaveOptions) options).UseBookFoldPrintingSettings;
		} else if (options is ZenbeMex.Saving.XpsSaveOptions) {
			useBookFold = ((ZenbeMex.Saving.XpsSaveOptions) options).UseBookFoldPrintingSettings;
		}
		return useBookFold;
	}

	/// <summary>
	/// The as cast yields null for options that are not fixed-page options, which gives false.
	/// </summary>
	private static bool ShouldOptimizeOutput(ZenbeMex.Saving.SaveOptions options) {
		ZenbeMex.Saving.FixedPageSaveOptions fixedOptions = options as ZenbeMex.Saving.FixedPageSaveOptions;
		return fixedOptions != null && fixedOptions.OptimizeOutput;
	}

	/// <summary>
	/// Each sheet from BookletLayout.CreateSheets is rendered through fcuv with the booklet page
	/// size and the first section's OtherPagesTray, then handled like a normal page.
	/// </summary>
	private void SaveBooklet(SaveContext context, DocumentRenderer2 renderer) {
		ZenbeMex.Document document = context.SourceDocument;
		ZenbeMex.PageSetup pageSetup = document.FirstSection.PageSetup;
		Dimensions[] sheets = BookletLayout.CreateSheets(document.PageCount, pageSetup.SheetsPerBooklet, pageSetup.MultiplePages);
		System.Drawing.SizeF pageSize = BookletLayout.GetBookletPageSize(document);
		int tray = document.FirstSection.PageSetup.OtherPagesTray;
		foreach (Dimensions sheet in sheets) {
			this.ProcessPage(document.fcuv(sheet, pageSize, tray, renderer), ShouldOptimizeOutput(context.saveOptions), document.CompatibilityOptions.BalanceSingleByteDoubleByteWidth);
		}
	}

	private void SavePageSet(SaveContext context, DocumentRenderer2 renderer) {
		// The direct cast throws InvalidCastException when the options are not
		// FixedPageSaveOptions. The page indices come from the page set, bounded by
		// document.PageCount.
		ZenbeMex.Saving.PageSet pageSet = ((ZenbeMex.Saving.FixedPageSaveOptions) context.saveOptions).PageSet;
		ZenbeMex.Document document = context.SourceDocument;
		foreach (int pageIndex in pageSet.fhzv().coeg(document.PageCount)) {
			BlockData page = document.fcuv(pageIndex, renderer);
			this.ProcessPage(page, ShouldOptimizeOutput(context.saveOptions), document.CompatibilityOptions.BalanceSingleByteDoubleByteWidth);
		}
	}

	private void ProcessPage(BlockData page, bool optimize, bool balanceWidth) {
		// When optimizing, the result of ShapeGrouper.Build is passed on in place of the original
		// page.
		BlockData result = optimize ? (BlockData) (object) ShapeGrouper.Build((Drawable) page, balanceWidth) : page;
		SavePage(result);
	}

	/// <summary>
	/// Its result is passed to CreateSaveArgs as includeCustom, so a subclass returning true also
	/// gets custom document properties copied.
	/// </summary>
	protected virtual bool ShouldPrintBooklet(ZenbeMex.Saving.SaveOptions options) {
		return false;
	}

	protected virtual DocumentRenderer2 CreatePageLayout(SaveContext context) {
		return new DocumentRenderer2();
	}

	/// <summary>
	/// Copies built-in properties through the SaveArgs setter methods and adds custom properties by
	/// name only when includeCustom is true. The generator string from the table is applied last,
	/// after all built-in values.
	/// </summary>
	private static SaveArgs CreateSaveArgs(ZenbeMex.Properties.BuiltInDocumentProperties builtIn, ZenbeMex.Properties.CustomDocumentProperties custom, bool exportGenerator, bool includeCustom) {
		SaveArgs args = new SaveArgs();
		args.coey(builtIn.Title);
		args.cofa(builtIn.Subject);
		args.coez(builtIn.Author);
		args.cofc(builtIn.Keywords);
		args.cofd(builtIn.Comments);
		args.cofe(builtIn.LastSavedBy);
		args.coff(builtIn.RevisionNumber.ToString());
		args.cofg(builtIn.Category);
		args.coex(builtIn.LastPrinted);
		args.coey(builtIn.CreatedTime);
		args.coez(builtIn.LastSavedTime);
		args.cofb(builtIn.NameOfApplication);
		args.cofk(builtIn.HyperlinkBase);
		if (includeCustom) {
			foreach (ZenbeMex.Properties.DocumentProperty property in custom) {
				args.cofl().Add(property.Name, property.Value);
			}
		}
		if (exportGenerator) {
			args.coex(StringTable2.Lookup(-2076419888));
		}
		return args;
	}

	/// <summary>
	/// An existing label is kept. When the label is null, the name is used if valid, and otherwise
	/// the file name without its extension. The name is replaced only when it is not valid. With
	/// fileName "out/report.pdf", an invalid name and a null label, the label becomes "report" and
	/// the name becomes Path.Combine("out", "report").
	/// </summary>
	protected static void NormalizeOutputNames(INamedPair target, string fileName) {
		string name = target.GetName();
		string label = target.GetLabel();
		if (target.GetLabel() == null) {
			if (StringHelper.IsValid(target.GetName())) {
				label = target.GetName();
			} else if (StringHelper.IsValid(fileName)) {
				label = System.IO.Path.GetFileNameWithoutExtension(fileName);
			}
		}
		if (!StringHelper.IsValid(target.GetName()) && StringHelper.IsValid(fileName)) {
			name = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fileName), System.IO.Path.GetFileNameWithoutExtension(fileName));
		}
		target.SetName(name);
		target.SetLabel(label);
	}
}
internal sealed class ByteArraySource : ByteSequence {

	/// <summary>
	/// Non-null only when the source was built from segments. CreateReader then encodes the
	/// segments instead of the joined bytes.
	/// </summary>
	private readonly ByteSource2[] segments;

	public ByteArraySource(byte[] data) : this(data, (ByteSource2[]) null) {
	}

	/// <summary>
	/// The joined bytes become the base data, and the segment array is also kept for CreateReader.
	/// </summary>
	public ByteArraySource(ByteSource2[] segments) : this(Concat(segments), segments) {
	}

	[System.Obsolete("Use version without segmentLimit (which is ignored anyway)")]
	public ByteArraySource(byte[] data, int segmentLimit) : this(data) {
	}

	[System.Obsolete("Use version without segmentLimit (which is ignored anyway)")]
	public ByteArraySource(ByteSource2[] segments, int segmentLimit) : this(segments) {
	}

	private ByteArraySource(byte[] data, ByteSource2[] segments) : base(data) {
		this.segments = segments;
	}

	/// <summary>
	/// Shared instance returned for every zero-length input by the factory methods below.
	/// </summary>
	public static readonly ByteArraySource Empty = new ByteArraySource(ByteSource2.cqys);

	/// <summary>
	/// Throws on null, returns Empty for an empty array, and otherwise passes the data through
	/// ByteArrayHelper.achy before wrapping.
	/// </summary>
	public static ByteArraySource FromBytes2(byte[] data) {
		if (data == null) {
			throw new System.ArgumentNullException(StringTable2.Lookup(-2077907134));
		}
		if (data.Length >= 1) {
			return new ByteArraySource(ByteArrayHelper.achy(data));
		}
		return Empty;
	}

	/// <summary>
	/// Same as FromBytes2 except that null gives null instead of throwing.
	/// </summary>
	public static ByteArraySource FromBytesOrNull2(byte[] data) {
		if (data == null) {
			return null;
		}
		if (data.Length >= 1) {
			return new ByteArraySource(ByteArrayHelper.achy(data));
		}
		return Empty;
	}

	/// <summary>
	/// Skips the null check and achy, so the caller's array is wrapped as given and a null argument
	/// fails on data.Length.
	/// </summary>
	internal static ByteArraySource FromBytesUnchecked(byte[] data) {
		if (data.Length >= 1) {
			return new ByteArraySource(data);
		}
		return Empty;
	}

	/// <summary>
	/// No parts gives ByteSource2.cqys and one part gives that part's cqyt. Otherwise the lengths
	/// are summed first and each part is copied in order: parts of 3 and 5 bytes give an 8-byte
	/// array with the second part starting at offset 3.
	/// </summary>
	internal static byte[] Concat(ByteSource2[] parts) {
		int count = parts.Length;
		switch (count) {
		case 0:
			return ByteSource2.cqys;
		case 1:
			return parts[0].cqyt;
		default:
			int i, j;
			int totalLength = 0;
			for (i = 0; i < count; i++) {
				totalLength += parts[i].cqyt.Length;
			}
			int offset;
			byte[] part;
			byte[] result = new byte[totalLength];
			offset = 0;
			for (j = 0; j < count; j++) {
				part = parts[j].cqyt;
				System.Array.Copy(part, 0, result, offset, part.Length);
				offset += part.Length;
			}
			return result;
		}
	}

	/// <summary>
	/// Only tag 1 is handled here, with offset 0 and kind 4. Without segments the whole byte array
	/// becomes a BinaryPayload2, and with segments they go through BinaryWriter2.WriteInt.
	/// </summary>
	internal override IFrameSink CreateReader(int tag) {
		if (1 != tag) {
			return base.CreateReader(tag);
		}
		if (segments == null) {
			return new BinaryPayload2(0, 4, cqyt);
		}
		int offset = 0;
		int kind = 4;
		int encodingTag = tag;
		NodeBase2[] items = segments;
		return new TaggedStreamEncoder(offset, kind, BinaryWriter2.WriteInt(encodingTag, items));
	}

	/// <summary>
	/// Same choice as the one-argument overload, but the caller's offset and kind are passed
	/// through.
	/// </summary>
	internal override IFrameSink CreateReader(int tag, int offset, int kind) {
		if (1 != tag) {
			return base.CreateReader(tag, offset, kind);
		}
		if (segments == null) {
			return new BinaryPayload2(offset, kind, cqyt);
		}
		int itemOffset = offset;
		int itemKind = kind;
		int encodingTag = tag;
		NodeBase2[] items = segments;
		return new TaggedStreamEncoder(itemOffset, itemKind, BinaryWriter2.WriteInt(encodingTag, items));
	}
}
internal sealed class FieldBuffer : RecordReader {

	private readonly ldb context;

	private readonly BinaryInput store;
	/// <summary>
	/// The chain builds a BinaryInput from bounds.cqzn() and then an ldb over that same input. The
	/// input is kept in store, and the ldb goes to the base class and is kept in context.
	/// </summary>
	public FieldBuffer(GeometryBounds bounds, IEnabled enabled) : this(bounds, new BinaryInput(bounds.cqzn()), enabled) {
	}

	private FieldBuffer(GeometryBounds bounds, BinaryInput input, IEnabled enabled) : this(bounds, input, new ldb(input), enabled) {
	}

	private FieldBuffer(GeometryBounds bounds, BinaryInput input, ldb reader, IEnabled enabled) : base(bounds, reader, enabled) {
		store = input;
		context = reader;
	}

	public ldb GetContext() {
		return context;
	}

	public BinaryInput GetStore() {
		return store;
	}
}
internal sealed class SingletonKind : FieldResult {

	private SingletonKind() {
	}

	/// <summary>
	/// The private constructor makes this the only instance, and GetKind always reports
	/// ModeFlag2.Singleton.
	/// </summary>
	internal static readonly SingletonKind Instance = new SingletonKind();

	[System.Runtime.CompilerServices.SpecialName]
	internal override ModeFlag2 GetKind() {
		return ModeFlag2.Singleton;
	}
}
/// <summary>
/// Collects settings through setters, then Build assembles and signs a record. The constructor
/// resolves the signing source once, and it throws dzd when that fails.
/// </summary>
internal sealed class PackageBuilder {

	private bool useCompression;

	private GeneralName settings;

	private ResourceKey2 defaultPolicy;

	private IMatchEnumerator<ContentItem2> documents;

	private IMatchEnumerator<CertificateInfo> certificates;

	private IMatchEnumerator<DocumentSecurity> securities;

	private ExportRequest request;

	/// <summary>
	/// Build passes this to Truncate, which throws for any value other than the four it lists.
	/// </summary>
	private uuv timePrecision;
	/// <summary>
	/// The three limits start at -1. Only values above 0 produce a HeaderBlock in
	/// BuildWithOverrides.
	/// </summary>
	private int firstLimit = -1;
	private int secondLimit = -1;
	private int thirdLimit = -1;
	/// <summary>
	/// Keyed by ResourceKey2, so AddEntry with an existing key replaces the earlier value.
	/// </summary>
	private System.Collections.Generic.Dictionary<ResourceKey2, IMatchEnumerator<NodeBase2>> entries = new System.Collections.Generic.Dictionary<ResourceKey2, IMatchEnumerator<NodeBase2>>();

	public PackageBuilder(CipherBase4 cipher, ContentItem2 item, string digestName, string policyName) : this(cipher, item, digestName, policyName, (Context2) null, (Context2) null) {
	}

	public PackageBuilder(ExportRequest exportRequest, IGenericSource source, ResourceKey2 policy, bool includeKeyInfo) {
		request = exportRequest;
		defaultPolicy = policy;
		// GetResult must not be null. This check, ValidateDocument and the CertificateChain cast
		// all run outside the try, so their exceptions are not wrapped in dzd.
		ContentItem2 item = exportRequest.GetResult() ?? throw new System.ArgumentException(StringTable2.Lookup(-2077850648));
		KeySizeTable.ValidateDocument(item);
		CertificateChain chain = (CertificateChain) source.CreateEnumerator();
		ResourceKey2 certificate = chain.GetCertificate();
		try {
			ByteSequence data = ByteSequence.FromBuffer(EntryResolver.eyvh(source, item.GetThumbprint()));
			KeyInfo keyInfo = includeKeyInfo ? EntryResolver.eyvh(item) : null;
			IMetadataReader reader;
			// When aszc accepts the certificate, the data is wrapped directly. Otherwise a new
			// chain holding only that certificate is built and used through hsw.
			if (BoolKinds.euya.aszc((AsnObject) certificate)) {
				reader = new PackageBuilder.DirectSource(exportRequest, new ProtectionWrapper((ByteSource2) data, keyInfo));
			} else {
				chain = new CertificateChain(certificate);
				reader = new PackageBuilder.ResolvedSource(exportRequest, new hsw(chain, (ByteSource2) data, keyInfo));
			}
			// Replaces the request given by the caller with a bundle that chains the chosen reader
			// with the original target and result.
			request = exportRequest.CreateBundle().amaq(reader).amaq(exportRequest.GetTarget(), exportRequest.GetResult());
		} catch (System.Exception ex) {
			throw new dzd(StringTable2.Lookup(-2077851094), ex);
		}
	}

	/// <summary>
	/// Builds the container first, then uses ItemSequence.FromDocument(BoolKinds.euya) as the
	/// source. A null policyName leaves no default policy, and key info is never included.
	/// </summary>
	public PackageBuilder(CipherBase4 cipher, ContentItem2 item, string digestName, string policyName, Context2 signedContext, Context2 unsignedContext) : this(CreateContainer(cipher, item, new ResourceKey2(digestName), signedContext, unsignedContext), (IGenericSource) ItemSequence.FromDocument(BoolKinds.euya), policyName != null ? new ResourceKey2(policyName) : null, false) {
	}

	public uuv GetTimeSource() {
		return timePrecision;
	}

	public void SetTimeSource(uuv precision) {
		timePrecision = precision;
	}

	/// <summary>
	/// Signed attribute values come from signedContext.dcma(), or from an empty dictionary when
	/// there is no signed context. The reader's name joins the digest name and the algorithm name
	/// with a table string.
	/// </summary>
	internal static ExportRequest CreateContainer(CipherBase4 cipher, ContentItem2 item, ResourceKey2 digest, Context2 signedContext, Context2 unsignedContext) {
		KeySizeTable.ValidateDocument(item);
		System.Collections.Generic.IDictionary<ResourceKey2, object> values;
		if (signedContext != null) {
			values = signedContext.dcma();
		} else {
			values = new System.Collections.Generic.Dictionary<ResourceKey2, object>();
		}
		string digestAlgorithm = ContentFactory2.cthn(digest);
		ResourceKey2 algorithm = ContentFactory2.cthn(cipher, digest.eock());
		ResourceReader reader = new ResourceReader(digestAlgorithm + StringTable2.Lookup(-2077968427) + ContentFactory2.ctho(algorithm), cipher);
		PropertyBag properties = new PropertyBag(new Context2(values));
		ContextProvider2 provider = new ContextProvider2(unsignedContext);
		return new Bundle().amaq((IMetadataReader) properties).amar(provider).amaq((IValueSource) reader, item);
	}

	/// <summary>
	/// These three overloads differ only in the type argument, and each fills its own field used by
	/// BuildWithOverrides.
	/// </summary>
	public void SetDocumentSection(IMatchEnumerator<DocumentSecurity> value) {
		securities = value;
	}

	public void SetDocumentSection(IMatchEnumerator<ContentItem2> value) {
		documents = value;
	}

	public void SetDocumentSection(IMatchEnumerator<CertificateInfo> value) {
		certificates = value;
	}

	public void AddEntry(ResourceKey2 key, IMatchEnumerator<NodeBase2> value) {
		entries[key] = value;
	}

	public void SetFirstLimit(int value) {
		firstLimit = value;
	}

	public void SetSecondLimit(int value) {
		secondLimit = value;
	}

	public void SetThirdLimit(int value) {
		thirdLimit = value;
	}

	public void SetUseCompression(bool value) {
		useCompression = value;
	}

	public void SetSettings(GeneralName value) {
		settings = value;
	}

	public SignatureVerifier Build(SignedDocument document, BigNumber serialNumber, System.DateTime time) {
		return this.BuildWithOverrides(document, serialNumber, time, (OrderedMap2) null);
	}

	/// <summary>
	/// Limits are wrapped in a TimeSource only when at least one is positive. For example
	/// firstLimit 1 with the others at -1 gives TimeSource(HeaderBlock(1), null, null). Compression
	/// is set only when enabled. The policy falls back from the document's secondary value to
	/// defaultPolicy, and throws ErrorCodeException with code 256 when both are null.
	/// </summary>
	public SignatureVerifier BuildWithOverrides(SignedDocument document, BigNumber serialNumber, System.DateTime time, OrderedMap2 overrides) {
		SerializedState2 state = document.GetDocument();
		FontRecord record;
		OrderedMap2 attributes;
		OrderedEntryStore store;
		TimeSource limits;
		HeaderBlock first, second, third;
		FontSource compression;
		omn source = state.GetSourceObject();
		limits = null;
		if (firstLimit > 0 || secondLimit > 0 || thirdLimit > 0) {
			first = null;
			if (firstLimit > 0) {
				first = new HeaderBlock(firstLimit);
			}
			second = null;
			if (secondLimit > 0) {
				second = new HeaderBlock(secondLimit);
			}
			third = null;
			if (thirdLimit > 0) {
				third = new HeaderBlock(thirdLimit);
			}
			limits = new TimeSource(first, second, third);
		}
		compression = null;
		if (useCompression) {
			compression = FontSource.FromBoolean(useCompression);
		}
		HeaderBlock nonce = state.GetTertiaryValue();
		ResourceKey2 policy = state.GetSecondaryValue() ?? defaultPolicy ?? throw new ErrorCodeException(StringTable2.Lookup(-2077851069), 256);
		attributes = document.GetCertificateStore();
		// Overrides are added after the document's own attributes into one store, and its snapshot
		// replaces attributes.
		if (overrides != null) {
			store = new OrderedEntryStore();
			if (attributes != null) {
				foreach (ResourceKey2 key in attributes.cxrn()) {
					store.Add(key, attributes.cxrm(key));
				}
			}
			foreach (ResourceKey2 key in overrides.cxrn()) {
				store.Add(key, overrides.cxrm(key));
			}
			attributes = store.GetSnapshot();
		}
		PatternValue timeValue = new PatternValue(Truncate(time, timePrecision));
		sba generator = new sba(policy, source, new HeaderBlock(serialNumber), (Marker) timeValue, limits, compression, nonce, settings, attributes);
		byte[] content;
		SignatureVerifier result;
		try {
			record = new FontRecord();
			content = generator.bjqz();
			// Document and security sections are added only for a valid document. Certificates and
			// the extra entries are always added, followed by the signature record from request.
			if (document.IsValid()) {
				record.etgb(documents);
				record.etgb(securities);
			}
			record.etgb(certificates);
			foreach (System.Collections.Generic.KeyValuePair<ResourceKey2, IMatchEnumerator<NodeBase2>> entry in entries) {
				record.etgb(entry.Key, entry.Value);
			}
			record.AddSignatureRecord(request);
			result = new SignatureVerifier(record.SignToOutput(Algorithms.agif.eock(), (IStreamLoader) new EmbeddedData(content), true));
		} catch (MailMergeException ex) {
			throw new dzd(StringTable2.Lookup(-2077851038), ex);
		} catch (System.IO.IOException ex) {
			throw new dzd(StringTable2.Lookup(-2077850950), ex);
		}
		return result;
	}

	/// <summary>
	/// Each listed precision maps to one UnixTime truncation, and any other value throws
	/// ArgumentException.
	/// </summary>
	private static System.DateTime Truncate(System.DateTime time, uuv precision) {
		switch (precision) {
		case uuv.Seconds:
			return UnixTime.TruncateToSeconds(time);
		case uuv.Deciseconds:
			return UnixTime.TruncateToDeciseconds(time);
		case uuv.Centiseconds:
			return UnixTime.TruncateToCentiseconds(time);
		case uuv.Milliseconds:
			return UnixTime.TruncateToMilliseconds(time);
		default:
			throw new System.ArgumentException(StringTable2.Lookup(-2077850972), StringTable2.Lookup(-2077850941));
		}
	}

	/// <summary>
	/// Holds the request and protection wrapper for the branch where the certificate is used
	/// directly.
	/// </summary>
	private sealed class DirectSource : IMetadataReader {

		private readonly ExportRequest request;

		private readonly ProtectionWrapper wrapper;

		internal DirectSource(ExportRequest request, ProtectionWrapper wrapper) {
			this.request = request;
			this.wrapper = wrapper;
		}
	}

	/// <summary>
	/// Holds the request and hsw resolver for the branch that builds a new certificate chain.
	/// </summary>
	private sealed class ResolvedSource : IMetadataReader {

		private readonly ExportRequest request;

		private readonly hsw resolver;

		internal ResolvedSource(ExportRequest request, hsw resolver) {
			this.request = request;
			this.resolver = resolver;
		}
	}
}
internal sealed partial class TableRowGrouper : LayoutBase5 {

	internal TableRowGrouper() {
		dmar(2);
	}

	/// <summary>
	/// A group whose first paragraph starts a section is never split, whatever the base class
	/// allows.
	/// </summary>
	protected override bool CanSplitGroup() {
		return base.CanSplitGroup() && ! dmar()[0].StartsWithSection();
	}

	/// <summary>
	/// dmar() is indexed at 1, so it must hold at least two paragraphs, and the second one's
	/// IsNarrow() decides which bounds are measured. The loop adds each paragraph to the current
	/// group or closes the group and starts a new one. Groups holding fewer than two paragraphs
	/// always take the next one, unless the indentation test below starts a new group first.
	/// </summary>
	protected override System.Collections.Generic.IReadOnlyCollection<ParagraphBoundsGroup> GroupRows() {
		Paragraph2 previous;
		ParagraphBoundsGroup group;
		Paragraph2 current;
		bool narrow;
		int index;
		System.Collections.Generic.List<ParagraphBoundsGroup> groups = new System.Collections.Generic.List<ParagraphBoundsGroup>();
		group = new ParagraphBoundsGroup(new Paragraph2[] {dmar()[0]});
		previous = dmar()[0];
		narrow = dmar()[1].IsNarrow();
		System.Drawing.RectangleF bounds = this.UnionBoundsFrom(0, narrow);
		for (index = 1; index < dmar().Count; index++) {
			current = dmar()[index];
			if (!previous.StartsWithSection() && !current.StartsWithSection()) {
				// The previous paragraph's left edge (its left float bounds, or avsx when those
				// are empty) is compared with bounds.Left. With bounds.Left 50, a left edge of 200
				// and a current width of 60, 150 > 120 starts a new group. bounds is not
				// recomputed in this branch.
				if ((previous.LeftFloatBounds().IsEmpty ? previous.avsx().Left : previous.LeftFloatBounds().Left) - bounds.Left > current.avsx().Width * 2f) {
					if (group.emry().Count > 0) {
						groups.Add(group);
					}
					group = new ParagraphBoundsGroup(new Paragraph2[] {current});
					previous = current;
					continue;
				}
			}
			if (group.emry().Count < 2) {
				group.dxup(current);
				previous = current;
			} else {
				// Six measurements are folded with the cached Aggregator, and a result above 1
				// starts a new group. bounds is then recomputed from the current index onward.
				if (System.Linq.Enumerable.Aggregate<float>((System.Collections.Generic.IEnumerable<float>) new float[] {bounds.Width, GetRightOverlap(previous, bounds, narrow), GetLeftOverlap(previous, bounds, narrow), GetFirstWidth(current, narrow), GetWidth(previous, narrow), previous.GetFirstLineSpacing()}, TableRowGrouper.DelegateCache.Aggregator ??= new System.Func<float, float, float>(TableRowGrouper.DelegateCache.Instance.dewu)) > 1f) {
					groups.Add(group);
					group = new ParagraphBoundsGroup(new Paragraph2[] {current});
					bounds = this.UnionBoundsFrom(index, narrow);
				} else {
					group.dxup(current);
				}
				previous = current;
			}
		}
		if (group.emry().Count > 0) {
			groups.Add(group);
		}
		return groups;
	}

	/// <summary>
	/// narrow chooses avsy over avsx, the same choice GetFirstWidth makes for the first element.
	/// </summary>
	private static float GetWidth(Paragraph2 paragraph, bool narrow) {
		if (! narrow) {
			return paragraph.avsx().Width;
		}
		return paragraph.avsy().Width;
	}

	private static float GetFirstWidth(Paragraph2 paragraph, bool narrow) {
		if (! narrow) {
			return paragraph.emry()[0].avsx().Width;
		}
		return paragraph.emry()[0].avsy().Width;
	}

	/// <summary>
	/// Returns how far the left rectangle's right edge reaches past bounds.Left, or 0 when the
	/// rectangle is empty or ends before it. With bounds.Left 100 and a right edge of 130, the
	/// result is 30.
	/// </summary>
	private static float GetLeftOverlap(Paragraph2 paragraph, System.Drawing.RectangleF bounds, bool narrow) {
		System.Drawing.RectangleF rect;
		bool isEmpty;
		if (! narrow) {
			rect = paragraph.LeftFloatBounds();
			isEmpty = rect.IsEmpty;
		} else {
			rect = paragraph.LeftTextBounds();
			isEmpty = rect.IsEmpty;
		}
		float edge;
		if (! narrow) {
			rect = paragraph.LeftFloatBounds();
			edge = rect.Right;
		} else {
			rect = paragraph.LeftTextBounds();
			edge = rect.Right;
		}
		float right = edge;
		if (! isEmpty && ! (right <= bounds.Left)) {
			return right - bounds.Left;
		}
		return 0f;
	}

	/// <summary>
	/// Mirror of GetLeftOverlap. With bounds.Right 500 and a left edge of 480, the result is 20.
	/// </summary>
	private static float GetRightOverlap(Paragraph2 paragraph, System.Drawing.RectangleF bounds, bool narrow) {
		System.Drawing.RectangleF rect;
		bool isEmpty;
		if (! narrow) {
			rect = paragraph.RightFloatBounds();
			isEmpty = rect.IsEmpty;
		} else {
			rect = paragraph.RightTextBounds();
			isEmpty = rect.IsEmpty;
		}
		float edge;
		if (! narrow) {
			rect = paragraph.RightFloatBounds();
			edge = rect.Left;
		} else {
			rect = paragraph.RightTextBounds();
			edge = rect.Left;
		}
		float left = edge;
		if (! isEmpty && ! (left >= bounds.Right)) {
			return bounds.Right - left;
		}
		return 0f;
	}

	/// <summary>
	/// Unions the rectangles that closure.deww gives for every paragraph from start onward, and the
	/// closure carries narrow as vertical.
	/// </summary>
	private System.Drawing.RectangleF UnionBoundsFrom(int start, bool narrow) {
		TableRowGrouper.BoundsClosure closure = new TableRowGrouper.BoundsClosure();
		closure.vertical = narrow;
		return RectangleExtensions.UnionAll(System.Linq.Enumerable.Skip((System.Collections.Generic.IEnumerable<Paragraph2>) dmar(), start), new System.Func<Paragraph2, System.Drawing.RectangleF>(closure.deww));
	}
	[System.Serializable]
	private sealed partial class DelegateCache {

		/// <summary>
		/// Assigned on first use through ??= in GroupRows and reused after that.
		/// </summary>
		public static System.Func<float, float, float> Aggregator;

		public static readonly TableRowGrouper.DelegateCache Instance = new TableRowGrouper.DelegateCache();

		public DelegateCache() {
		}
	}
	private sealed partial class BoundsClosure {

		public bool vertical;

		public BoundsClosure() {
		}
	}
}
internal sealed class ZipQualityOptionHandler : BitBuffer {

	public ZipQualityOptionHandler() {
	}

	/// <summary>
	/// For ZIPQUALITY, values[0] sets Level before validation. When bit 2 of Flags is set and cnsb
	/// rejects the level, an error is reported through ByteSink2.ybq and false is returned, but
	/// Level keeps the new value. Other tags go to the base handler.
	/// </summary>
	public override bool TrySetOption(ByteSink2 sink, TagId tag, TagValue[] values) {
		DeflateStreamAdapter adapter = (object) sink.yac as DeflateStreamAdapter;
		if (tag == TagId.ZIPQUALITY) {
			adapter.Level = values[0].ccnt();
			if ((adapter.Flags & 2) != 0 && adapter.aecl.cnsb(adapter.Level, 0) != 0) {
				ByteSink2.ybq(sink, sink.yai, StringTable2.Lookup(-2076467788), StringTable2.Lookup(-2076467751), new object[] {sink.xzt, adapter.aecl.cnrs});
				return false;
			}
			return true;
		}
		return base.TrySetOption(sink, tag, values);
	}

	/// <summary>
	/// ZIPQUALITY returns a one-element array holding the current Level, and other tags go to the
	/// base handler.
	/// </summary>
	public override TagValue[] GetOption(ByteSink2 sink, TagId tag) {
		DeflateStreamAdapter adapter = (object) sink.yac as DeflateStreamAdapter;
		if (tag == TagId.ZIPQUALITY) {
			TagValue[] values = new TagValue[1];
			values[0].ccnp((object) adapter.Level);
			return values;
		}
		return base.GetOption(sink, tag);
	}
}
