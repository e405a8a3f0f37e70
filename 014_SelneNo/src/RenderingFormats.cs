/*
 * Holds three independent types. PsdHeaderReader checks an eight-byte signature, then reads a
 * length-prefixed block of keyed entries into a ColorTable and leaves the stream just past that
 * block. SelectManyEnumerator flattens each source item's selected sequence into one stream and
 * acts as its own enumerator. PropertyCommandHandler reads a token stream, pushes integer and real
 * operands onto a stack, and runs operators on the pending task.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Tag]
internal sealed class PsdHeaderReader : IStreamProbe {
    /// <summary>
    /// Reads eight bytes from the current position and does not seek back. The header is valid only
    /// when all eight bytes arrive and both big-endian ints equal the two fixed constants.
    /// </summary>
    public bool IsValidHeader(SelneNo.StreamContainer stream, int options) {
        bool valid = false;
        byte[] header = new byte[8];
        if (stream.Read(header) == 8) {
            int signature = ByteOrderConverter.ReadInt32BigEndian(header, 0);
            int key = ByteOrderConverter.ReadInt32BigEndian(header, 4);
            valid = signature == 943868237 && key == 1130841444;
        }
        return valid;
    }
    public ResourceBase ReadHeader(SelneNo.StreamContainer stream, int options) {
        // Offset 8 must hold the big-endian block length. A negative length, or one longer than
        // the data that follows, throws before the block is read.
        stream.Seek(8L, SelneNo.SeekOrigin.Begin);
        int length = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4L), 0);
        long start = stream.Position;
        if (length < 0 || length > stream.Length - start) {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("Resource block length exceeds the available data.");
        }
        byte[] block = PsdIoHelpers.ReadBytes(stream, length);
        // The bytes read above only fix where the block ends. The stream returns to offset 12,
        // just after the length, and parses the same bytes, whose first int must be 16. For a
        // length of 100, start is 12 and the stream ends at 112.
        stream.Seek(12L, SelneNo.SeekOrigin.Begin);
        if (ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4L), 0) != 16) {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312892574));
        }
        ColorTable table = new ColorTable();
        string name;
        ClassIdentifier classId;
        ReadEntries(stream, out name, out classId, ref table);
        // Seeking from start places the stream right after the block, however many bytes
        // ReadEntries actually consumed.
        stream.Seek(start + block.Length, SelneNo.SeekOrigin.Begin);
        return table;
    }
    /// <summary>
    /// Reads a name and a class id, which ReadHeader discards, then the entry count. A count of 0
    /// or less reads no entries, and reaching the end of the stream before count entries have been
    /// read throws.
    /// </summary>
    private static void ReadEntries(SelneNo.StreamContainer stream, out string name, out ClassIdentifier classId, ref ColorTable table) {
        name = PsdIoHelpers.ReadSwappedUnicodeString(stream);
        classId = new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(stream));
        int count = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4L), 0);
        int index = 0;
        while (index < count) {
            if (stream.Position >= stream.Length) {
                throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("Resource entry count exceeds the available data.");
            }
            KeyedStreamBlock block = FormatHandlerRegistry2.LoadImage(stream.Stream);
            table.AddBlock(block);
            index++;
        }
    }
}
/// <summary>
/// GetEnumerator returns this, so every enumeration of one instance shares a single position, and
/// the items are produced only once unless Reset is called.
/// </summary>
internal sealed class SelectManyEnumerator<TSource, TResult> : IEnumerable<TResult>, IEnumerable, IEnumerator<TResult>, IEnumerator, IDisposable {
    private readonly ItemPredicate<TSource, IEnumerable<TResult>> selector;
    private readonly IEnumerator<TSource> source;
    private IEnumerator<TResult> inner;
    public SelectManyEnumerator(IEnumerable<TSource> items, ItemPredicate<TSource, IEnumerable<TResult>> selector) {
        this.selector = selector;
        source = items.GetEnumerator();
    }
    public TResult Current {
        get {
            // inner is null before the first MoveNext and after the last item, so reading Current
            // at those points throws.
            if (inner == null) {
                throw new IndexOutOfRangeException(StringDecoder.DecodeString(312907619));
            }
            return inner.Current;
        }
    }
    object IEnumerator.Current {
        get {
            return Current;
        }
    }
    public bool MoveNext() {
        while (true) {
            if (inner == null) {
                if (!source.MoveNext()) {
                    return false;
                }
                inner = selector.Invoke(source.Current).GetEnumerator();
            }
            if (inner.MoveNext()) {
                return true;
            }
            // An exhausted inner sequence is disposed and dropped, and the loop goes on to the
            // next source item, so a long run of empty inner sequences is skipped in a loop.
            inner.Dispose();
            inner = null;
        }
    }
    /// <summary>
    /// Rewinds the source and disposes and drops any partly read inner sequence, so the next
    /// MoveNext starts again from the first source item.
    /// </summary>
    public void Reset() {
        source.Reset();
        if (inner != null) {
            inner.Dispose();
            inner = null;
        }
    }
    public IEnumerator<TResult> GetEnumerator() {
        return this;
    }
    IEnumerator IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }
    public void Dispose() {
        source.Dispose();
        if (inner != null) {
            inner.Dispose();
        }
    }
}
internal sealed class PropertyCommandHandler : PipelineProcessorBase {
    /// <summary>
    /// The reader is cast without a check, so it must be the CffDictReader2 that CreateResult made.
    /// Operators run on the pending task against the operands pushed so far. A null operator name
    /// is reported through ReportOnce and skipped, and any other token kind returns without reading
    /// here.
    /// </summary>
    protected override void ApplyResult(SequenceReader2 reader) {
        CffDictReader2 dictReader = (CffDictReader2)reader;
        MessageType kind = dictReader.PeekOperandKind();
        switch (kind) {
        default:
            return;
        case MessageType.Operator:
            string name = dictReader.ReadOperatorName();
            if (name == null) {
                ReportOnce(name);
                return;
            }
            GetPendingTask().ExecuteOperator(name);
            return;
        case MessageType.Integer:
            Operands.Push(dictReader.ReadIntegerOperand());
            return;
        case MessageType.Real:
            Operands.Push(dictReader.ReadRealOperand());
            return;
        }
    }
    protected override SequenceReader2 CreateResult(ByteSegmentCursor cursor) {
        return new CffDictReader2(cursor);
    }
}
