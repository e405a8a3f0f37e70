/// <summary>
/// Unrelated helper types sit side by side here and share no state; each works only through its own
/// fields and the objects passed in. They turn signature algorithm identifiers and parameters into
/// display names, keep name-keyed and index-keyed entry lists, pack a mark bit and a two-bit level
/// into one byte, and size rich-text cells. They also write typed byte blocks as headed,
/// line-wrapped text, build a flipped bracket-with-arrow outline, wrap an encoded curve point,
/// decode tagged range records into a cached decoder, and copy single bytes through a stream
/// transform.
/// </summary>
internal sealed class TypeNameHelper {
    private static readonly DescribedBase nullValue = Defaults.NullValue;

    internal static void ValidateEntry(ByteSink sink, SerializableBase parameters) {
        if (parameters != null) {
            nullValue.Equals(parameters);
        }
    }

    /// <summary>
    /// Returns the dotted identifier text unless the parameters are present, differ from the shared
    /// null value and the identifier matches one of two known keys. In those cases the digest named
    /// inside the parameters is resolved through GetDigestName and a fixed suffix is appended. For
    /// the second key, the digest identifier is the first element of the parameter sequence.
    /// </summary>
    internal static string DescribeType(Algorithm algorithm) {
        SerializableBase parameters = algorithm.GetParameters();
        if (parameters != null) {
            if (!nullValue.Equals(parameters)) {
                if (algorithm.GetIdentifier().Equals(ResourceKeys.ResourceKey011)) {
                    return GetDigestName(TextStyle4.GetInstance(parameters).GetHashAlgorithm().GetIdentifier()) + StringPool.Lookup(-188373682);
                }
                if (algorithm.GetIdentifier().Equals(PropertyPathTable.PathRootTwoTwo)) {
                    return GetDigestName((ObjectIdentifier)(object)ElementSet.FromObject(parameters)[0]) + StringPool.Lookup(-187696248);
                }
            }
        }
        return algorithm.GetIdentifier().GetIdentifier();
    }

    /// <summary>
    /// Maps each known digest identifier to its display string, checking them in a fixed order and
    /// stopping at the first match. Any identifier not listed falls back to its own dotted text, so
    /// the result is never null for a non-null identifier.
    /// </summary>
    private static string GetDigestName(ObjectIdentifier identifier) {
        if (ResourceKeys.DigestKey.Equals(identifier)) {
            return StringPool.Lookup(-187695790);
        }
        if (StringTags.tagNine.Equals(identifier)) {
            return StringPool.Lookup(-187695750);
        }
        if (AesAlgorithms.BaseChild04.Equals(identifier)) {
            return StringPool.Lookup(-188291807);
        }
        if (AesAlgorithms.BaseChild01.Equals(identifier)) {
            return StringPool.Lookup(-187695793);
        }
        if (AesAlgorithms.BaseChild02.Equals(identifier)) {
            return StringPool.Lookup(-188312255);
        }
        if (AesAlgorithms.BaseChild03.Equals(identifier)) {
            return StringPool.Lookup(-187817304);
        }
        if (LabelTable.HeaderLabel.Equals(identifier)) {
            return StringPool.Lookup(-188288819);
        }
        if (LabelTable.TitleLabel.Equals(identifier)) {
            return StringPool.Lookup(-188312226);
        }
        if (LabelTable.FooterLabel.Equals(identifier)) {
            return StringPool.Lookup(-188288803);
        }
        if (ByteTokens.RootToken.Equals(identifier)) {
            return StringPool.Lookup(-188288851);
        }
        return identifier.GetIdentifier();
    }
}

internal sealed class DefinedNameCollection : System.Collections.CollectionBase {
    /// <summary>
    /// Wraps the raw name and value in a new entry and returns its zero-based position, which is
    /// the count minus one right after the add. For example, on an empty collection it returns 0.
    /// </summary>
    public int AddEntry(byte[] name, byte[] value) {
        ResourceEntry entry = new ResourceEntry(name, value);
        InnerList.Add(entry);
        return InnerList.Count - 1;
    }

    internal int AppendEntry(ResourceEntry entry) {
        InnerList.Add(entry);
        return InnerList.Count - 1;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ResourceEntry this[int index] {
        get {
            return (ResourceEntry)InnerList[index];
        }
    }

    /// <summary>
    /// Linear scan with a case-insensitive comparison that returns the first match in insertion
    /// order. If two entries differ only by case, the later one is unreachable here; if nothing
    /// matches, the result is null.
    /// </summary>
    public ResourceEntry FindByName(string name) {
        foreach (ResourceEntry entry in this) {
            if (StringHelpers.EqualsIgnoreCase(entry.GetName(), name)) {
                return entry;
            }
        }
        return null;
    }

    /// <summary>
    /// Appends a fresh entry for each source entry, filled through CopyFrom, instead of adding the
    /// source instances themselves. Existing entries are kept, and nothing guards against duplicate
    /// names.
    /// </summary>
    internal void MergeFrom(DefinedNameCollection other) {
        foreach (ResourceEntry entry in other) {
            ResourceEntry copy = new ResourceEntry();
            copy.CopyFrom(entry);
            InnerList.Add(copy);
        }
    }
}

/// <summary>
/// Holds one tagged value plus a flag byte. Bit 64 is a mark, and the low two bits (mask 3) hold a
/// level from 0 to 3.
/// </summary>
internal sealed class IndexedValue {
    internal readonly int Tag;
    internal object Payload;
    /// <summary>
    /// Bit layout: 64 is the mark set by Mark, and bits 0 and 1 are the level. The other bits pass
    /// untouched through every level setter, since each setter first clears only the two low bits
    /// with mask 252.
    /// </summary>
    internal byte Flags;

    internal IndexedValue(int tag) {
        Tag = tag;
    }

    internal IndexedValue(int tag, int flags) {
        Tag = tag;
        Flags = (byte)flags;
    }

    internal bool IsUnmarked() {
        return (Flags & 64) == 0;
    }

    internal void Mark() {
        Flags |= 64;
    }

    /// <summary>
    /// For example, Flags of 65 (mark plus level 1) gives 65 &amp; 3 = 1.
    /// </summary>
    internal int GetLevel() {
        return Flags & 3;
    }

    /// <summary>
    /// Clears the two low bits and then ORs in the level without masking it. A level above 3
    /// therefore also sets higher bits, such as the mark bit when the level is 64 or more.
    /// </summary>
    internal void SetLevel(int level) {
        Flags &= 252;
        Flags = (byte)(Flags | level);
    }

    /// <summary>
    /// Stores 3 minus both arguments as the level. For example, first = 1 and second = 1 store
    /// level 1, and first = 0 and second = 0 store level 3.
    /// </summary>
    internal void SetLevelPair(int first, int second) {
        Flags &= 252;
        Flags = (byte)(Flags | 3 - first - second);
    }

    /// <summary>
    /// Level becomes 1 when value is zero and 0 for any other value.
    /// </summary>
    internal void SetBitFlag(int value) {
        Flags &= 252;
        Flags = (byte)(Flags | (value == 0 ? 1 : 0));
    }
}

internal abstract class SignatureProvider2 {
    internal Algorithm Target;
    internal MemberBinder Provider;
    private byte[] encodedKey;
    /// <summary>
    /// Subclasses produce the signature result for a given key; ReadSignatureBytes drains that
    /// result's stream into a byte array.
    /// </summary>
    public abstract SignatureResult CreateSignature(CipherParameters key);
    internal SignatureBuffer metadata = new SignatureBuffer();

    internal SignatureProvider2(Algorithm target, MemberBinder provider) {
        Target = target;
        Provider = provider;
    }

    internal string GetTypeName() {
        return Provider.GetAlgorithm().GetIdentifier().GetIdentifier();
    }

    public SignatureBuffer GetMetadata() {
        return metadata;
    }

    public Algorithm GetTarget() {
        return Target;
    }

    public string GetTargetName() {
        return Target.GetIdentifier().GetIdentifier();
    }

    public Asn1Object GetKeyInfo() {
        SerializableBase parameters = Target.GetParameters();
        if (parameters != null) {
            return parameters.GetIdentity();
        }
        return null;
    }

    /// <summary>
    /// Reads everything from the provider's stream for this key into a result. An IOException is
    /// rethrown as a PackageException that keeps the original as its inner exception.
    /// </summary>
    internal SignatureResult ReadSignature(KeyBytes key) {
        IStreamSource source = Provider.CreateSource(key);
        try {
            return new SignatureResult(source.ReadAll());
        } catch (System.IO.IOException ex) {
            throw new PackageException(StringPool.Lookup(-188301119), ex);
        }
    }

    /// <summary>
    /// Unlike ReadSignature, this wraps IOException in a plain Exception whose message is a fixed
    /// prefix plus the original exception's text, with no inner exception attached.
    /// </summary>
    public byte[] ReadSignatureBytes(CipherParameters key) {
        try {
            return StreamConvert.ReadAllBytes(CreateSignature(key).GetStream());
        } catch (System.IO.IOException ex) {
            throw new System.Exception(StringPool.Lookup(-188301089) + ex.ToString());
        }
    }

    /// <summary>
    /// Computes the encoded key lazily and only when the provider's key is a BlockCipher3; the
    /// drained bytes are cached in encodedKey. A clone is returned on each call, so callers cannot
    /// change the cached copy.
    /// </summary>
    public byte[] GetEncodedKey() {
        if (encodedKey == null) {
            object key = Provider.GetKey();
            if (key is BlockCipher3) {
                encodedKey = CryptoFactory.Drain((BlockCipher3)key);
            }
        }
        return ByteUtil.Clone(encodedKey);
    }
}

/// <summary>
/// Describes one cell for encoding. Rank stays -1 unless the cell has usable content, and
/// Header/Trailer carry rich-text data and its format changes when present.
/// </summary>
internal sealed class FormulaCell3 {
    internal Cell4 Source;
    internal FormatChangeList Trailer;
    internal BinaryBlob2 Header;
    internal int Index;
    internal byte[] Data;
    internal int Rank = -1;

    /// <summary>
    /// Text cells get a rank only when the prepared header data length equals the text length; a
    /// mismatch leaves Rank at -1. Blank, pending and removed cells are left empty. Every other
    /// kind is prepared and ranked only if it yields a non-null byte array.
    /// </summary>
    internal FormulaCell3(int index, Cell4 source, int rank) {
        Index = index;
        Source = source;
        CellKind7 kind = source.Kind;
        if (kind == CellKind7.InlineText || kind == CellKind7.RichText) {
            Prepare();
            if (Header != null && Header.Data != null && Header.Data.Length != source.RichText.GetText().Length) {
                return;
            }
            Rank = rank;
            return;
        }
        if (kind == CellKind7.Blank || kind == CellKind7.Pending || kind == CellKind7.Removed) {
            return;
        }
        Prepare();
        Data = source.GetBytes();
        if (Data != null) {
            Rank = rank;
        }
    }

    /// <summary>
    /// Only ranks 0, 1 and 2 count as valid. The default -1 and anything at or above 3 fail.
    /// </summary>
    internal bool HasValidRank() {
        if (Rank <= -1) {
            return false;
        }
        return Rank < 3;
    }

    /// <summary>
    /// A non-null Trailer forces encoding even for text cells. Without one, text cells are skipped
    /// and every other kind is encoded.
    /// </summary>
    internal bool NeedsEncoding() {
        if (Trailer != null) {
            return true;
        }
        CellKind7 kind = Source.Kind;
        if (kind == CellKind7.InlineText || kind == CellKind7.RichText) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Base size is 4 bytes, plus the header size, plus 8 and the rule size when format changes
    /// exist. If nothing was added it reports 6 instead of 4. For example, a header of 10 with no
    /// trailer gives 14.
    /// </summary>
    internal int GetSize() {
        int size = 4;
        if (Header != null) {
            size += Header.GetSize();
        }
        if (Trailer != null) {
            size += 8 + RuleWriter.GetSize(Trailer);
        }
        if (size <= 4) {
            return 6;
        }
        return size;
    }

    /// <summary>
    /// Only acts when the source has rich text. The trailer is dropped back to null when it
    /// collects no changes, which keeps NeedsEncoding and GetSize from counting an empty change
    /// list.
    /// </summary>
    private void Prepare() {
        if (Source.RichText != null) {
            Header = new BinaryBlob2(Source.RichText, false);
            Trailer = new FormatChangeList();
            Trailer.CollectChanges(Source.RichText, false);
            if (Trailer.Count < 1) {
                Trailer = null;
            }
        }
    }
}

/// <summary>
/// Name-keyed table of file entries. Keys must be unique, since Hashtable.Add throws
/// ArgumentException on a duplicate key.
/// </summary>
internal sealed class NameTable2 {
    internal System.Collections.Hashtable entries;
    private int nextIndex = 1;

    internal NameTable2() {
        entries = new System.Collections.Hashtable();
    }

    internal static NameTable2 Create(string directory, string path, string extra) {
        FileEntry entry = new FileEntry(StringPool.Lookup(-187908106), directory, path, extra);
        NameTable2 table = new NameTable2();
        table.Add(entry);
        return table;
    }

    internal int Count() {
        return entries.Count;
    }

    internal void Add(FileEntry entry) {
        entries.Add(entry.Name, entry);
    }

    /// <summary>
    /// With bit 1 of flags set, the first entry whose Directory equals a fixed string is skipped;
    /// only that first match is skipped, and later ones are added. All other entries are added
    /// under their Name.
    /// </summary>
    internal void AddRange(System.Collections.ArrayList list, int flags) {
        bool skipFirst = (flags & 1) != 0;
        foreach (FileEntry entry in list) {
            if (skipFirst && entry.Directory == StringPool.Lookup(-187923579)) {
                skipFirst = false;
                continue;
            }
            entries.Add(entry.Name, entry);
        }
    }

    internal void AddTable(System.Collections.Hashtable table) {
        foreach (string key in table.Keys) {
            entries.Add(key, table[key]);
        }
    }

    /// <summary>
    /// Probes keys made of a fixed prefix plus nextIndex until one is free, and leaves nextIndex
    /// pointing at the key just used. The next call therefore finds it taken and moves on. For
    /// example, with prefix1 and prefix2 present, a new table creates prefix3.
    /// </summary>
    internal FileEntry AddNew(string directory, string path, string extra) {
        string key = null;
        while (true) {
            key = StringPool.Lookup(-187698922) + nextIndex.ToString();
            if (entries[key] != null) {
                nextIndex++;
            } else {
                break;
            }
        }
        FileEntry entry = new FileEntry(key, directory, path, extra);
        entries.Add(key, entry);
        return entry;
    }

    internal FileEntry AddNamed(string directory, string path) {
        return AddNew(directory, path, null);
    }
}

/// <summary>
/// Writes a typed byte block as a header line, optional name/value lines and a blank separator,
/// encoded content wrapped at 64 characters, and a footer line. The 64 in CalculateLength must stay
/// equal to the buffer length used by WriteEncoded.
/// </summary>
internal class MessageSinkBase {
    private readonly System.IO.TextWriter writer;
    private readonly int lineBreakLength;
    /// <summary>
    /// Its length sets the wrap width of the encoded lines.
    /// </summary>
    private char[] buffer = new char[64];

    public MessageSinkBase(System.IO.TextWriter writer) {
        if (writer == null) {
            throw new System.ArgumentNullException(StringPool.Lookup(-188455727));
        }
        this.writer = writer;
        lineBreakLength = StreamUtil.LineBreak.Length;
    }

    public System.IO.TextWriter GetWriter() {
        return writer;
    }

    /// <summary>
    /// Estimates the written character count without writing anything. Header and footer are each
    /// counted as type length plus 10 plus a line break, plus a fixed 10. Content is counted at 4
    /// characters per 3 bytes, rounded up, with one line break per 64 characters. For example, 100
    /// bytes give 136 characters on 3 lines.
    /// </summary>
    public int CalculateLength(ArmoredObject item) {
        int length = 2 * (item.GetType().Length + 10 + lineBreakLength) + 6 + 4;
        if (item.GetHeaders().Count > 0) {
            foreach (ArmorHeader header in item.GetHeaders()) {
                length += header.GetName().Length + 2 + header.GetValue().Length + lineBreakLength;
            }
            length += lineBreakLength;
        }
        int encodedLength = (item.GetContent().Length + 2) / 3 * 4;
        length += encodedLength + (encodedLength + 64 - 1) / 64 * lineBreakLength;
        return length;
    }

    /// <summary>
    /// Headers are written only when at least one exists, and they are followed by an empty line
    /// that separates them from the encoded content.
    /// </summary>
    public void WriteArmored(IMessage message) {
        ArmoredObject item = message.Generate();
        WriteHeader(item.GetType());
        if (item.GetHeaders().Count > 0) {
            foreach (ArmorHeader header in item.GetHeaders()) {
                writer.Write(header.GetName());
                writer.Write(StringPool.Lookup(-187701292));
                writer.WriteLine(header.GetValue());
            }
            writer.WriteLine();
        }
        WriteEncoded(item.GetContent());
        WriteFooter(item.GetType());
    }

    /// <summary>
    /// Copies the encoded bytes into the char buffer in chunks of at most 64 and writes each chunk
    /// as its own line; the last line may be shorter. For example, 136 encoded characters give
    /// lines of 64, 64 and 8. Empty input writes no content lines.
    /// </summary>
    private void WriteEncoded(byte[] data) {
        data = Base64Helper.Encode(data);
        int offset = 0;
        while (offset < data.Length) {
            int count = 0;
            for (; count != buffer.Length; count++) {
                if (offset + count >= data.Length) {
                    break;
                }
                buffer[count] = (char)data[offset + count];
            }
            writer.WriteLine(buffer, 0, count);
            // Advancing by the full buffer length is enough, because only the last chunk can be
            // partial, and after it the loop condition ends the loop.
            offset += buffer.Length;
        }
    }

    private void WriteHeader(string type) {
        writer.WriteLine(StringPool.Lookup(-188455893) + type + StringPool.Lookup(-188312943));
    }

    private void WriteFooter(string type) {
        writer.WriteLine(StringPool.Lookup(-188455931) + type + StringPool.Lookup(-188312943));
    }
}

internal sealed class NameVisitor : IdentifiedItem {
    private string name;

    internal NameVisitor(ElementContext2 context, string name) : base(context) {
        this.name = name;
    }

    /// <summary>
    /// Writes the stored name as text between BeginItem and EndItem on the writer.
    /// </summary>
    public override void Process(ITableWriter writer) {
        writer.BeginItem(this);
        writer.WriteText(name);
        writer.EndItem();
    }
}

internal sealed class BracketShape : ShapeBase2 {
    /// <summary>
    /// Applies a flip transform for flip modes 2, 3 and 4. Mode 2 maps y to height minus y, mode 4
    /// maps x to width minus x, and mode 3 does both. Any other mode returns before the canvas
    /// transform is reset, so the existing transform stays as it was.
    /// </summary>
    internal BracketShape(Canvas canvas, float x, float y, ElementContext context) : base(canvas, x, y, context) {
        System.Drawing.RectangleF bounds;
        System.Drawing.Drawing2D.Matrix matrix;
        switch (Shape.FlipMode) {
        case 2:
            bounds = Shape.GetBounds();
            matrix = new System.Drawing.Drawing2D.Matrix(1f, 0f, 0f, -1f, 0f, bounds.Height);
            break;
        case 3:
            bounds = Shape.GetBounds();
            float offsetX = bounds.Width;
            bounds = Shape.GetBounds();
            matrix = new System.Drawing.Drawing2D.Matrix(-1f, 0f, 0f, -1f, offsetX, bounds.Height);
            break;
        case 4:
            bounds = Shape.GetBounds();
            matrix = new System.Drawing.Drawing2D.Matrix(-1f, 0f, 0f, 1f, bounds.Width, 0f);
            break;
        default:
            return;
        }
        Canvas3.ResetTransform();
        Canvas3.MultiplyTransform(matrix);
    }

    /// <summary>
    /// Builds a closed outline of an arched bracket whose right end drops into a downward arrow.
    /// All sizes are fixed fractions of the rectangle. For width 100, thickness and arrowHalf are
    /// 28, offset is 14, radiusX is 40 and rightX is left plus 46.
    /// </summary>
    internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.RectangleF rect) {
        float left = rect.X;
        float top = rect.Y;
        float width = rect.Width;
        float height = rect.Height;
        float thickness = width * 0.28f;
        float innerTop = height * 0.26f;
        float arrowHalf = width * 0.28f;
        float arrowHeight = height * 0.28f;
        float radiusX = width * 0.4f;
        float radiusY = height * 0.36f;
        float arrowTip = height * 0.66f;
        // arrowHalf is zero only when the width is zero. In that case the stroke thickness falls
        // back to a quarter of the line width, and the arrow height is removed.
        if (arrowHalf == 0f) {
            thickness = Shape.GetLine().GetWidth() / 4f;
            arrowHeight = 0f;
        }
        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
        float offset = arrowHalf - thickness / 2f;
        float rightX = left + (width - radiusX - offset);
        float innerRadiusX = radiusX - thickness;
        float innerRadiusY = radiusY - innerTop;
        // The outer arcs and lines run clockwise from the top-left corner down to the arrow tip.
        // The inner arcs then run back with negative sweeps, and the left leg closes the figure
        // down to the bottom edge.
        path.AddArc(left, top, radiusX * 2f, radiusY * 2f, 180f, 90f);
        path.AddLine(left + radiusX, top, rightX, top);
        path.AddArc(rightX - radiusX, top, 2f * radiusX, 2f * radiusY, 270f, 90f);
        path.AddLine(left + (width - offset), top + radiusY, left + (width - offset), top + (arrowTip - arrowHeight));
        path.AddLine(left + (width - offset), top + (arrowTip - arrowHeight), left + width, top + (arrowTip - arrowHeight));
        path.AddLine(left + width, top + (arrowTip - arrowHeight), left + (width - arrowHalf), top + arrowTip);
        path.AddLine(left + (width - arrowHalf), top + arrowTip, left + width - 2f * arrowHalf, top + (arrowTip - arrowHeight));
        path.AddLine(left + width - 2f * arrowHalf, top + (arrowTip - arrowHeight), left + (width - 2f * arrowHalf) + offset, top + (arrowTip - arrowHeight));
        path.AddArc(rightX - innerRadiusX, top + innerTop, 2f * innerRadiusX, 2f * innerRadiusY, 0f, -90f);
        path.AddArc(left + thickness, top + innerTop, 2f * innerRadiusX, 2f * innerRadiusY, 270f, -90f);
        path.AddLine(left + thickness, top + radiusX, left + thickness, top + height);
        path.AddLine(left + thickness, top + height, left, top + height);
        path.AddLine(left, top + height, left, top + radiusX);
        path.CloseFigure();
        return path;
    }
}

internal sealed class EncodedCertificate : SerializableBase {
    private readonly BlobValue encoded;
    private FieldContext context;
    private IPoint point;

    /// <summary>
    /// Stores the normalized point and its encoding in the requested form. No field context is
    /// kept, so the point is available at once.
    /// </summary>
    public EncodedCertificate(IPoint point, bool compressed) {
        this.point = point.Normalize();
        encoded = new AsnOctetString(point.GetEncoded(compressed));
    }

    /// <summary>
    /// Keeps a private copy of the raw bytes and defers decoding; GetCertificate decodes the point
    /// with the context on first use.
    /// </summary>
    public EncodedCertificate(FieldContext context, byte[] data) {
        this.context = context;
        encoded = new AsnOctetString(ByteUtil.Clone(data));
    }

    public byte[] GetEncoded() {
        return ByteUtil.Clone(encoded.GetOctets());
    }

    /// <summary>
    /// Decodes and normalizes the point lazily on first call, then returns the cached instance.
    /// </summary>
    public IPoint GetCertificate() {
        if (point == null) {
            point = context.DecodePoint(encoded.GetOctets()).Normalize();
        }
        return point;
    }

    /// <summary>
    /// True when the first encoded byte is 2 or 3, the prefixes of the compressed form in the usual
    /// elliptic-curve point encoding. Null or empty data gives false.
    /// </summary>
    public bool HasKeyType() {
        byte[] data = encoded.GetOctets();
        if (data != null) {
            if (data.Length != 0) {
                return data[0] == 2 || data[0] == 3;
            }
        }
        return false;
    }

    public override Asn1Object GetIdentity() {
        return encoded;
    }
}

/// <summary>
/// Reads a tagged binary record of table settings for a worksheet and hands its nested range data
/// to one decoder, which is cached after it is first chosen.
/// </summary>
internal sealed class RecordReader8 {
    [TrackedAttribute]
    private ItemRenderer renderer;
    [TrackedAttribute]
    private Worksheet3 worksheet;
    [TrackedAttribute]
    private Worksheet2 sheet;
    private DecoderBase decoder;
    private int rowOffset;
    internal int ColumnCount;
    internal int RowCount;
    internal int FirstRow;
    internal int FirstColumn;
    internal int Limit;
    internal bool HasHeader;
    internal bool HasTotals;

    internal RecordReader8(Worksheet3 worksheet, ItemRenderer renderer, int rowOffset) {
        this.worksheet = worksheet;
        sheet = worksheet.GetWorksheet();
        this.renderer = renderer;
        this.rowOffset = rowOffset;
    }

    /// <summary>
    /// Reads field-numbered values until field 0 ends the record. Unknown fields are skipped by
    /// wire type, so newer records still parse. A null header or a record that cannot be opened
    /// leaves all values unchanged.
    /// </summary>
    internal void ReadFrom(CellRef2 cellRef, Header2 header, bool unused) {
        if (header == null) {
            return;
        }
        ByteReader2 reader = renderer.Model.OpenRecord(header.Id, BorderFlags2.Extended, cellRef, true);
        if (reader == null) {
            return;
        }
        while (true) {
            ReadToken token = reader.ReadTagWire();
            switch (token.FieldNumber) {
            case 0:
                return;
            case 1:
                RowCount = reader.ReadVarInt32();
                continue;
            case 2:
                ColumnCount = reader.ReadVarInt32();
                continue;
            case 3:
                FirstRow = reader.ReadVarInt32();
                continue;
            case 4:
                FirstColumn = reader.ReadVarInt32();
                continue;
            case 6:
                Limit = reader.ReadVarInt32();
                continue;
            case 5:
                ReadRange(reader);
                continue;
            case 7:
                HasHeader = reader.ReadBool();
                continue;
            case 8:
                HasTotals = reader.ReadBool();
                continue;
            }
            reader.SkipField(token.WireType);
        }
    }

    /// <summary>
    /// Collects version, start row, count and two pairs of byte arrays, then acts when field 0
    /// arrives. At version 4 or below, the legacy arrays from fields 3 and 4 replace data and mask
    /// unless useRows is set. Above version 4, rows use ApplyRows and other data uses
    /// ApplyRowRange. The start row is shifted by the reader's rowOffset.
    /// </summary>
    private void ReadRange(ByteReader2 reader) {
        reader.ReadLengthPrefix();
        int version = -1;
        int row = 0;
        int count = 0;
        byte[] data = null;
        byte[] mask = null;
        bool useRows = false;
        byte[] legacyData = null;
        byte[] legacyMask = null;
        while (true) {
            ReadToken token = reader.ReadTagWire();
            switch (token.FieldNumber) {
            case 0:
                if (version <= 4) {
                    if (!useRows) {
                        data = legacyData;
                        mask = legacyMask;
                    }
                    DecoderBase handler = GetHandler(version, data, useRows);
                    if (handler != null) {
                        handler.ApplyRows(row + rowOffset, count, data, mask);
                        return;
                    }
                } else {
                    DecoderBase handler = GetHandler(version, data, useRows);
                    if (handler != null) {
                        if (useRows) {
                            handler.ApplyRows(row + rowOffset, count, data, mask);
                            return;
                        }
                        handler.ApplyRowRange(row + rowOffset, count, data, mask);
                    }
                }
                return;
            case 5:
                version = reader.ReadVarInt32();
                continue;
            case 1:
                row = reader.ReadVarInt32();
                continue;
            case 2:
                count = reader.ReadVarInt32();
                continue;
            case 3:
                legacyData = reader.ReadByteArray();
                continue;
            case 4:
                legacyMask = reader.ReadByteArray();
                continue;
            case 6:
                data = reader.ReadByteArray();
                continue;
            case 7:
                mask = reader.ReadByteArray();
                continue;
            case 8:
                useRows = reader.ReadBool();
                continue;
            }
            reader.SkipField(token.WireType);
        }
    }

    /// <summary>
    /// The first call fixes the decoder for the reader's lifetime, and later calls return it
    /// whatever they pass. The first byte of data, when present, overrides the version. Kind 4
    /// picks a row or property decoder, 5 and above a row or value decoder, anything lower the
    /// record decoder. For example, version 3 with null data gives RecordDecoder.
    /// </summary>
    internal DecoderBase GetHandler(int version, byte[] data, bool useRows) {
        if (decoder != null) {
            return decoder;
        }
        int kind = version;
        if (data != null) {
            kind = data[0];
        }
        if (kind == 4) {
            if (useRows) {
                decoder = new CellRecordReader(renderer);
            } else {
                decoder = new PropertyRecordParser(renderer);
            }
        } else if (kind >= 5) {
            if (useRows) {
                decoder = new CellRecordReader(renderer);
            } else {
                decoder = new ValueDecoder(renderer);
            }
        } else {
            decoder = new RecordDecoder(renderer);
        }
        return decoder;
    }
}

/// <summary>
/// Pass-through transform that copies one byte per call once initialized; the parameters given at
/// initialization are ignored.
/// </summary>
internal sealed class IdentityTransform : IStreamTransform {
    private bool initialized;

    public void Initialize(bool forEncryption, CipherParameters parameters) {
        initialized = true;
    }

    public string GetText() {
        return StringPool.Lookup(-187794446);
    }

    public bool IsDone() {
        return true;
    }

    public int GetPosition() {
        return 1;
    }

    /// <summary>
    /// Throws InvalidOperationException before Initialize has run. Otherwise it checks that one
    /// input byte and one output byte are in range, copies that byte and reports 1 byte processed.
    /// </summary>
    public int TransformBlock(byte[] input, int inOffset, byte[] output, int outOffset) {
        if (!initialized) {
            throw new System.InvalidOperationException(StringPool.Lookup(-188395700));
        }
        ArgumentGuard.CheckInputLength(input, inOffset, 1, StringPool.Lookup(-188386451));
        ArgumentGuard.CheckOutputLength(output, outOffset, 1, StringPool.Lookup(-188389629));
        for (int i = 0; i < 1; i++) {
            output[outOffset + i] = input[inOffset + i];
        }
        return 1;
    }

    /// <summary>
    /// Nothing to clear, since the only state is the initialized flag and it is kept across resets.
    /// </summary>
    public void Reset() {
    }
}
