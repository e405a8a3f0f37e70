/// <summary>
/// Serializes and parses EMF+ records and walks text by code point. Writers emit a record's fields
/// or a skipped span in a fixed order. Readers build blob and pair records from a stream. A static
/// registry maps each EmfPlusRecordType to one shared reader and falls back to a default reader for
/// unregistered types. A nested enumerator walks a text source from its last character to its
/// first, joining surrogate pairs into single code points.
/// </summary>
internal sealed class HeaderRecordWriter2 : RecordWriterBase2 {
    public HeaderRecordWriter2() {}

    /// <summary>
    /// The record must be a qUE, or the cast throws InvalidCastException. Readers depend on the
    /// order of the fields: cell address, the five scalar values, then the brush part.
    /// </summary>
    internal override void WriteFields(Record3 record, System.IO.BinaryWriter writer) {
        qUE entry = (qUE)record;
        RecordSerializer.WriteCellAddress(((CapEntryBase)entry).d(), writer);
        writer.Write(entry.myb());
        // The uint cast selects the four-byte unsigned Write overload, whatever type mya returns;
        // the same holds for mxz below.
        writer.Write((uint)entry.mya());
        writer.Write((uint)entry.mxz());
        writer.Write(entry.v());
        writer.Write(entry.mxy());
        BrushPartWriter.d(entry.d(), writer);
    }
}
internal sealed class BlobRecordReader : RecordReaderBase3 {
    public BlobRecordReader() {}

    /// <summary>
    /// The incoming record is wrapped in a cUc, which then replaces it through the ref parameter.
    /// The method returns true on every path. If the stream ends early, ReadBytes returns a shorter
    /// array rather than throwing.
    /// </summary>
    internal override bool ReadRecord(ref EmfPlusRecord record, System.IO.Stream stream) {
        cUc blob = new cUc(record);
        // The reader is never disposed, so the caller's stream stays open.
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        blob.d(reader.ReadBytes(blob.WUfiFv()));
        record = blob;
        return true;
    }
}
internal sealed class PaddedRecordWriter : BinaryRecord {
    public PaddedRecordWriter() {}

    internal override bool gU4iFd(Record2 record, System.IO.BinaryWriter writer) {
        // BinaryRecord.d writes the leading part of the record first, and the skip below is
        // measured from where that write leaves the stream.
        BinaryRecord.d(record, writer);

        // Only GetSize() - 8 bytes are skipped, not written. For example, 20 skips 12. A value below 8
        // moves the position backward, and a position below 0 throws.
        int padding = record.GetSize() - 8;
        writer.BaseStream.Position += padding;
        return true;
    }
}
/// <summary>
/// Copies its base state from the source record and adds a 16-bit flags value, which is 0 until
/// Flags(ushort) sets it.
/// </summary>
internal sealed class FlaggedRecord : RecordBase4 {
    private ushort flags;

    internal FlaggedRecord(RecordBase4 source) : base(source) {}

    internal ushort Flags() { return flags; }

    internal void Flags(ushort value) { flags = value; }
}
internal sealed class CodePointEnumerable : System.Collections.Generic.IEnumerable<CodePoint2>, System.Collections.IEnumerable {
    private readonly TextSource source;

    public CodePointEnumerable(TextSource source) {
        this.source = source;
    }

    /// <summary>
    /// Each call creates a new enumerator, so every enumeration starts again from the end of the
    /// source.
    /// </summary>
    public System.Collections.Generic.IEnumerator<CodePoint2> GetEnumerator() {
        return new CodePointEnumerable.CodePointEnumerator(source);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }

    private sealed class CodePointEnumerator : System.Collections.Generic.IEnumerator<CodePoint2>, System.Collections.IEnumerator, System.IDisposable {
        private readonly TextSource source;
        /// <summary>
        /// Holds the position of the next character to read, counting down from v() - 1; a value
        /// below 0 means the walk is finished.
        /// </summary>
        private int index;
        private CodePoint2 current;
        /// <summary>
        /// Both counts grow on each MoveNext and are cleared only by Reset. A surrogate pair adds 2
        /// to charCount and 1 to codePointCount.
        /// </summary>
        private int charCount;
        private int codePointCount;

        public CodePointEnumerator(TextSource source) {
            this.source = source;
            index = this.source.v() - 1;
        }

        public CodePoint2 Current { get { return this.current; } }

        private void SetCurrent(CodePoint2 value) { this.current = value; }

        public int GetCharCount () { return this.charCount; }

        private void SetCharCount(int value) { this.charCount = value; }

        public int GetCodePointCount() { return this.codePointCount; }

        private void SetCodePointCount(int value) { this.codePointCount = value; }

        object System.Collections.IEnumerator.Current { get { return Current; } }

        public void Dispose() { }

        /// <summary>
        /// The walk runs backward, and each result's v holds the index of the code point's first
        /// char. For a 3-char source 'a', high, low: index 2 is the low surrogate, so index 1 is
        /// combined with it, giving position 1, charCount 2 and codePointCount 1. The next call
        /// yields 'a' at position 0, and the call after that returns false. ConvertToUtf32 throws
        /// if the preceding char is not a high surrogate. A high surrogate reached on its own is
        /// returned as a single char.
        /// </summary>
        public bool MoveNext() {
            // Clearing Current first leaves it null whenever MoveNext returns false.
            SetCurrent(null);
            if (index < 0) {
                return false;
            }
            char ch = source[index];
            index--;
            int count = GetCharCount();
            SetCharCount(count + 1);
            count = this.GetCodePointCount();
            this.SetCodePointCount(count + 1);
            if (!char.IsLowSurrogate(ch)) {
                CodePoint2 single = new CodePoint2();
                single.d((int)ch);
                single.v(index + 1);
                SetCurrent(single);
                return true;
            }
            if (index >= 0) {
                char high = source[index];
                index--;
                CodePoint2 pair = new CodePoint2();
                pair.d(char.ConvertToUtf32(high, ch));
                pair.v(index + 1);
                SetCurrent(pair);
                count = GetCharCount();
                SetCharCount(count + 1);
                return true;
            }
            // This branch is a low surrogate at index 0 with nothing before it. The counts were
            // already incremented, but the enumeration ends with Current null.
            return false;
        }

        /// <summary>
        /// Sets both counts to -1, while construction leaves them at 0.
        /// </summary>
        public void Reset() {
            index = source.v() - 1;
            SetCurrent(null);
            SetCharCount(-1);
            this.SetCodePointCount(-1);
        }
    }
}
internal sealed class PairRecordReader : BinaryElementReader {
    public PairRecordReader() {}

    /// <summary>
    /// Reads exactly 4 bytes as two little-endian Int16 values, d first and then v. A stream that
    /// ends early throws EndOfStreamException.
    /// </summary>
    internal override Record ReadElement(System.IO.BinaryReader reader) {
        PairRecord pair = new PairRecord();
        pair.d(reader.ReadInt16());
        pair.v(reader.ReadInt16());
        return pair;
    }
}
internal sealed class DefaultMarker3 {
    public DefaultMarker3() {}
}
internal static class ReaderRegistry {
    /// <summary>
    /// Each record type maps to one reader instance, created once and reused by every lookup.
    /// </summary>
    private static System.Collections.Generic.Dictionary<EmfPlusRecordType, RecordReaderBase3> readers;
    private static DefaultReader defaultReader;

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so each record type may be registered only once
    /// here.
    /// </summary>
    static ReaderRegistry() {
        defaultReader = new DefaultReader();
        readers = new System.Collections.Generic.Dictionary<EmfPlusRecordType, RecordReaderBase3>();
        readers.Add(EmfPlusRecordType.OffsetClip, new uUy());
        readers.Add(EmfPlusRecordType.ResetClip, new gUy());
        readers.Add(EmfPlusRecordType.SetClipPath, new VUy());
        readers.Add(EmfPlusRecordType.SetClipRect, new UUy());
        readers.Add(EmfPlusRecordType.SetClipRegion, new XUy());
        // Comment records go to BlobRecordReader, which keeps their payload as raw bytes.
        readers.Add(EmfPlusRecordType.Comment, new BlobRecordReader());
        readers.Add(EmfPlusRecordType.EndOfFile, new JUe());
        readers.Add(EmfPlusRecordType.GetDC, new BUy());
        readers.Add(EmfPlusRecordType.Header, new bUy());
        readers.Add(EmfPlusRecordType.Clear, new HUe());
        readers.Add(EmfPlusRecordType.DrawArc, new zUe());
        readers.Add(EmfPlusRecordType.DrawBeziers, new RecordReader9());
        readers.Add(EmfPlusRecordType.DrawClosedCurve, new xUe());
        readers.Add(EmfPlusRecordType.DrawCurve, new kUe());
        readers.Add(EmfPlusRecordType.DrawDriverString, new ObjectReader());
        readers.Add(EmfPlusRecordType.DrawEllipse, new RUe());
        readers.Add(EmfPlusRecordType.DrawImage, new EUe());
        readers.Add(EmfPlusRecordType.DrawImagePoints, new PUe());
        readers.Add(EmfPlusRecordType.DrawLines, new qUe());
        readers.Add(EmfPlusRecordType.DrawPath, new DUe());
        readers.Add(EmfPlusRecordType.DrawPie, new hUe());
        readers.Add(EmfPlusRecordType.DrawRects, new CUe());
        readers.Add(EmfPlusRecordType.DrawString, new WUe());
        readers.Add(EmfPlusRecordType.FillClosedCurve, new GUe());
        readers.Add(EmfPlusRecordType.FillEllipse, new ZUe());
        readers.Add(EmfPlusRecordType.FillPath, new dUy());
        readers.Add(EmfPlusRecordType.FillPie, new vUy());
        readers.Add(EmfPlusRecordType.FillPolygon, new cUy());
        readers.Add(EmfPlusRecordType.FillRects, new tUy());
        readers.Add(EmfPlusRecordType.FillRegion, new nUy());
        readers.Add(EmfPlusRecordType.Object, new OUy());
        readers.Add(EmfPlusRecordType.SerializableObject, new KUy());
        readers.Add(EmfPlusRecordType.SetAntiAliasMode, new IUy());
        readers.Add(EmfPlusRecordType.SetCompositingMode, new FUy());
        readers.Add(EmfPlusRecordType.SetCompositingQuality, new jUy());
        readers.Add(EmfPlusRecordType.SetInterpolationMode, new pUy());
        readers.Add(EmfPlusRecordType.SetPixelOffsetMode, new sUy());
        readers.Add(EmfPlusRecordType.SetRenderingOrigin, new AUy());
        readers.Add(EmfPlusRecordType.SetTextContrast, new rUy());
        readers.Add(EmfPlusRecordType.SetTextRenderingHint, new LUy());
        readers.Add(EmfPlusRecordType.BeginContainer, new aUe());
        readers.Add(EmfPlusRecordType.BeginContainerNoParams, new QUe());
        readers.Add(EmfPlusRecordType.EndContainer, new oUe());
        readers.Add(EmfPlusRecordType.Restore, new NUy());
        readers.Add(EmfPlusRecordType.Save, new MUy());
        readers.Add(EmfPlusRecordType.SetTSClip, new iUy());
        readers.Add(EmfPlusRecordType.SetTSGraphics, new fUy());
        readers.Add(EmfPlusRecordType.MultiplyWorldTransform, new mUy());
        readers.Add(EmfPlusRecordType.ResetWorldTransform, new eUy());
        readers.Add(EmfPlusRecordType.RotateWorldTransform, new YUy());
        readers.Add(EmfPlusRecordType.ScaleWorldTransform, new TUy());
        readers.Add(EmfPlusRecordType.SetPageTransform, new yUy());
        readers.Add(EmfPlusRecordType.SetWorldTransform, new QUy());
        readers.Add(EmfPlusRecordType.TranslateWorldTransform, new aUy());
    }

    /// <summary>
    /// A type with no registered reader gets the shared defaultReader, so the result is never null.
    /// For example, Comment returns its BlobRecordReader.
    /// </summary>
    internal static RecordReaderBase3 GetReader(EmfPlusRecordType type) {
        RecordReaderBase3 reader = defaultReader;
        if (readers.ContainsKey(type)) { reader = readers[type]; }
        return reader; }
}
