/// <summary>
/// Collects unrelated spreadsheet-library helpers: style and border state held in packed bit flags,
/// binary record builders that lay out fixed byte payloads, shape and path geometry, an ASN.1
/// element collection, a factory for cipher-backed random sources, and a writer that signs an
/// archive's streams as XML. The signature writer has the longest control path: Write walks the
/// archive's folder tree, builds one signature document per certificate entry, and saves each
/// document as a new stream in a root subfolder. IntBlock, PayloadHeader and PrefixedBuffer each
/// set a type code and fill a byte array that belongs to their base class. BorderInfo exposes the
/// same bit masks twice, once as instance members and once as static functions on a bare byte. The
/// other types share no state with each other.
/// </summary>
internal sealed class StyleHolder {
    private CellColor color;
    private Direction layout;
    [TrackedAttribute]
    private Workbook workbook;
    internal StyleHolder(CellFormatData data) {
        color = new CellColor(false);
        workbook = data.Format.Owner.Sheet.GetWorkbook();
    }
    internal void CopyFrom(StyleHolder source) {
        workbook = source.workbook;
        color = source.color;
        layout = source.layout;
    }
    internal CellColor GetPalette() {
        return color;
    }
    internal void SetPalette(CellColor value) {
        color = value;
    }
    public System.Drawing.Color GetColor() {
        return color.ToColor(workbook);
    }
    public void SetColor(System.Drawing.Color value) {
        color.SetValue(ColorModel.Argb, value.ToArgb());
    }
    public Direction GetLayout() {
        return layout;
    }
    public void SetLayout(Direction value) {
        layout = value;
    }
}
/// <summary>
/// Record type 388 whose data is a slice of the values array, packed as consecutive 4-byte
/// integers.
/// </summary>
internal sealed class IntBlock : RecordBase3 {
    internal IntBlock(int[] values) {
        recordType = 388;
        // values[0] is the start and values[2] the exclusive end of the slice, both counted from
        // index 4; for example values[0]=1 and values[2]=3 give 8 bytes holding values[5] and
        // values[6].
        int size = (values[2] - values[0]) * 4;
        data = new byte[size];
        int first = values[0];
        int offset = 0;
        for (int i = 4 + first; i < 4 + values[2]; i++) {
            // BitConverter uses the host's byte order, so the bytes come out little-endian only on
            // little-endian machines.
            System.Array.Copy(System.BitConverter.GetBytes(values[i]), 0, data, offset, 4);
            offset += 4;
        }
    }
}
/// <summary>
/// Holds exactly 56 bytes, taken either from an array at an offset or read straight from a stream.
/// </summary>
internal sealed class FixedRecord : FlaggedEquatable {
    /// <summary>
    /// Size is static, so it is set before any instance exists and the array gets 56 bytes even
    /// though Size is declared further down.
    /// </summary>
    private readonly byte[] bytes = new byte[Size];
    public FixedRecord(byte[] source, int offset) : base(false) {
        System.Array.Copy(source, offset, bytes, 0, Size);
    }
    public FixedRecord(System.IO.Stream stream) : base(false) {
        // A short read, meaning fewer than 56 bytes before the stream ends, throws
        // EndOfStreamException rather than leaving a partly filled record.
        if (Size != StreamHelpers.ReadInto(stream, bytes)) {
            throw new System.IO.EndOfStreamException(StringPool.Lookup(-188370085));
        }
    }
    public static readonly int Size = 56;
    /// <summary>
    /// target must have room for offset + 56 bytes, otherwise Array.Copy throws.
    /// </summary>
    public void CopyTo(byte[] target, int offset) {
        System.Array.Copy(bytes, 0, target, offset, Size);
    }
    public byte[] ToArray() {
        return ByteUtil.Clone(bytes);
    }
}
internal struct PolarPoint {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal System.Drawing.PointF Center;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal float Radius;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal float Angle;
    /// <summary>
    /// Only assigns the three fields and validates none of them.
    /// </summary>
    internal PolarPoint(System.Drawing.PointF center, float radius, float angle) {
        Center = center;
        Radius = radius;
        Angle = angle;
    }
}
/// <summary>
/// Node that carries one CellBase reference; CopyFrom and Clone pass that reference on by
/// assignment.
/// </summary>
internal sealed class StatefulNode : NotSupportedBase {
    private CellBase state;
    public CellBase GetState() {
        return state;
    }
    public void SetState(CellBase value) {
        state = value;
    }
    public override CellBase CopyFrom(CellBase source) {
        // Flags are copied before the kind check, so a source of any other kind has already
        // overwritten this node's flags by the time the exception is thrown.
        this.SetFlags(source.GetFlags());
        // The cast below relies on kind 2 identifying a StatefulNode source.
        if (source.GetKind() == 2) {
            SetState(((StatefulNode)source).GetState());
        } else {
            throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }
    public override CellBase Clone() {
        StatefulNode copy = new StatefulNode();
        copy.SetState(GetState());
        copy.SetFlags(GetFlags());
        return copy;
    }
}
/// <summary>
/// Signs an archive by building one XML signature document for each certificate entry held by the
/// base builder, then stores the results as streams inside the archive.
/// </summary>
internal sealed class MultipartWriter : XmlSignatureBuilder {
    /// <summary>
    /// Only the keys are used: AddReferences leaves out any folder or stream whose name appears
    /// here. All the stored values are null.
    /// </summary>
    private static readonly System.Collections.Hashtable excludedFolders;
    private static readonly System.Collections.Hashtable excludedStreams;
    static MultipartWriter() {
        excludedFolders = CollectionFactory2.CreateHashtable();
        excludedFolders.Add(StringPool.Lookup(-187697078), null);
        excludedFolders.Add(StringPool.Lookup(-187697100), null);
        // StoreSignatures uses this same pool string as the name of the folder it writes into, so
        // signatures already stored there are never walked into the references.
        excludedFolders.Add(StringPool.Lookup(-187697043), null);
        excludedFolders.Add(StringPool.Lookup(-187697146), null);
        excludedStreams = CollectionFactory2.CreateHashtable();
        excludedStreams.Add(StringPool.Lookup(-187697133), null);
        excludedStreams.Add(StringPool.Lookup(-187697032), null);
        excludedStreams.Add(StringPool.Lookup(-187696915), null);
        excludedStreams.Add(StringPool.Lookup(-187696953), null);
    }
    /// <summary>
    /// This is the only public entry point; all the other steps are reached through
    /// StoreSignatures.
    /// </summary>
    public void Write(Archive archive) {
        StoreSignatures(archive);
    }
    /// <summary>
    /// Walks folder recursively. It adds one binary reference element under parent for each memory
    /// stream and descends into each subfolder, so references from every depth land flat under the
    /// same parent.
    /// </summary>
    private void AddReferences(Element2 parent, ResourceFolder folder, string path) {
        foreach (string name in folder.Keys) {
            object entry = folder[name];
            if (entry is System.IO.MemoryStream) {
                // The check uses the name alone, so an excluded stream name is skipped at every
                // depth of the tree.
                if (excludedStreams.ContainsKey(name)) {
                    continue;
                }
                System.IO.MemoryStream stream;
                string partName = BuildPartName(name, path, false);
                stream = (System.IO.MemoryStream)entry;
                // Rewinds the stream before the element is built, so the whole stream is read even
                // if an earlier step left its position at the end.
                stream.Position = 0L;
                // For names flagged by Encoding2, the reference is built from a transformed copy.
                // That copy is closed once its element exists, and the original stream stays open.
                if (Encoding2.RequiresTransform(name)) {
                    System.IO.MemoryStream transformed = Encoding2.Transform(stream);
                    parent.AddChild(BuildBinaryElement(transformed, partName));
                    transformed.Close();
                    continue;
                }
                parent.AddChild(BuildBinaryElement(stream, partName));
                continue;
            }
            // Folders are also matched by name alone. Entries that are neither a memory stream nor
            // a folder are ignored.
            if (entry is ResourceFolder && !excludedFolders.ContainsKey(name)) {
                string childPath = BuildPartName(name, path, true);
                AddReferences(parent, (ResourceFolder)entry, childPath);
            }
        }
    }
    private string BuildPartName(string name, string basePath, bool isFolder) {
        string result = basePath + StringPool.Lookup(-187744852);
        // A null or empty name returns the base plus separator with no file suffix, even when
        // isFolder is false.
        if (name == null || name.Length == 0) {
            return result;
        }
        char first = name[0];
        if (first <= 15) {
            string[] parts = new string[5];
            parts[0] = result;
            parts[1] = StringPool.Lookup(-187696991);
            parts[2] = ((int)first).ToString();
            parts[3] = StringPool.Lookup(-187745842);
            // Drops only the first character, since it was already written out as its number.
            parts[4] = name.Substring(1, name.Length - 1);
            result = string.Concat(parts);
        } else {
            result += name;
        }
        if (!isFolder) {
            result += StringPool.Lookup(-187696972);
        }
        return result;
    }
    /// <summary>
    /// Reorders parent's children by the normalised value of their first attribute, using
    /// SortedList's default comparer. SortedList.Add throws ArgumentException if two children
    /// normalise to the same key.
    /// </summary>
    private void SortReferences(Element2 parent) {
        System.Collections.SortedList sorted = new System.Collections.SortedList();
        foreach (Element2 child in parent.Children) {
            // Assumes every child has at least one attribute and that the first one is an
            // Attribute3 holding the URI.
            string uri = ((Attribute3)child.Attributes[0]).Value;
            uri = Encoding2.NormalizeUri(uri);
            sorted.Add(uri, child);
        }
        // Children are cleared only after every key has been added, so a duplicate key throws
        // before parent is changed.
        parent.Children.Clear();
        foreach (object key in sorted.Keys) {
            parent.AddChild((Element2)sorted[key]);
        }
    }
    /// <summary>
    /// Creates the root with references first and the header second. The references element is
    /// filled and sorted after it is attached, which leaves the child order unchanged.
    /// </summary>
    private Element2 BuildManifest(Archive archive, CertificateEntry entry) {
        Element2 root = new Element2(StringPool.Lookup(-187697000), string.Empty){Attributes = { new Attribute3(StringPool.Lookup(-187696273), StringPool.Lookup(-187696266)), new Attribute3(StringPool.Lookup(-187696308), StringPool.Lookup(-187696290)) }};
        Element2 references = new Element2(StringPool.Lookup(-187696153), string.Empty);
        Element2 header = BuildHeaderElement(entry);
        root.AddChild(references);
        root.AddChild(header);
        AddReferences(references, archive.GetRootFolder(), string.Empty);
        SortReferences(references);
        return root;
    }
    /// <summary>
    /// Builds the manifest before the signed document, because the signed document and its
    /// signature value are built from it. The signature element's children come in this order:
    /// signed document, signature value, key info, manifest, signed info, then properties if
    /// present.
    /// </summary>
    private XmlDocumentRoot BuildSignatureDocument(Archive archive, CertificateEntry entry) {
        XmlDocumentRoot document = new XmlDocumentRoot();
        Element2 signature = new Element2(StringPool.Lookup(-187699529), string.Empty);
        signature.Attributes.Add(new Attribute3(StringPool.Lookup(-187696273), StringPool.Lookup(-187696140)));
        signature.Attributes.Add(new Attribute3(StringPool.Lookup(-187696177), StringPool.Lookup(-187696173)));
        Element2 manifest = BuildManifest(archive, entry);
        Element2 signedInfo = BuildSignedInfo(entry);
        Element2 properties = BuildSignature(entry);
        Element2 signed = BuildSignedDocument(manifest, signedInfo, properties, entry);
        signature.AddChild(signed);
        signature.AddChild(ComputeSignatureValue(entry, signed));
        signature.AddChild(BuildKeyInfo(entry));
        signature.AddChild(manifest);
        signature.AddChild(signedInfo);
        // BuildSignature may return null. Then the properties element is left out, and
        // BuildSignedDocument will already have received null for it.
        if (properties != null) {
            signature.AddChild(properties);
        }
        document.AddChild(signature);
        return document;
    }
    /// <summary>
    /// Iterates the inherited certificate collection. ConfigureAlgorithms runs before each build so
    /// that every document uses its own credential's algorithm. An empty collection yields an empty
    /// list.
    /// </summary>
    private System.Collections.ArrayList CreateSignatureDocuments(Archive archive) {
        System.Collections.ArrayList documents = new System.Collections.ArrayList();
        foreach (CertificateEntry entry in certificate) {
            ConfigureAlgorithms(entry.GetCredential().GetAlgorithm());
            documents.Add(BuildSignatureDocument(archive, entry));
        }
        return documents;
    }
    private void StoreSignatures(Archive archive) {
        System.IO.MemoryStream stream;
        System.Collections.ArrayList documents = CreateSignatureDocuments(archive);
        if (documents != null) {
            // When there are no documents, nothing is written, not even the signature folder.
            if (documents.Count > 0) {
                ResourceFolder root = archive.GetRootFolder();
                string folderName = StringPool.Lookup(-187697043);
                ResourceFolder folder = root.GetFolder(folderName);
                // Adds the folder and then fetches it again, so the SetStream calls below go to
                // the instance the root holds.
                if (folder == null) {
                    root.AddFolder(folderName, new ResourceFolder());
                    folder = root.GetFolder(folderName);
                }
                System.Random random = DateConverter3.SharedRandom;
                foreach (XmlDocumentRoot document in documents) {
                    stream = new System.IO.MemoryStream();
                    StreamTextWriter writer = new StreamTextWriter(stream);
                    document.Save(writer);
                    // Rewinds the stream so that a later reader of the stored stream starts at the
                    // first byte of the saved XML.
                    stream.Flush();
                    stream.Position = 0L;
                    // Random.Next excludes its upper bound, so stream names range from 1000 to
                    // 9998.
                    int id = random.Next(1000, 9999);
                    folder.SetStream(id.ToString(), stream);
                }
            }
        }
    }
}
/// <summary>
/// Record type 347 built from an ObjectRecord's sub-record: its id, two runs of byte 255, and its
/// name.
/// </summary>
internal sealed class PayloadHeader : RecordBase3 {
    internal PayloadHeader(ObjectRecord record) {
        ObjectSubRecord subRecord = record.GetSubRecord();
        recordType = 347;
        // Fixed 48 bytes plus two per name character; a 5-character name gives 58 bytes.
        int size = 48 + subRecord.GetName().Length * 2;
        data = new byte[size];
        int offset = 0;
        // The id fills bytes 0 to 3. Offset then jumps to 8, so bytes 4 to 7 keep the zeros they
        // had when the array was allocated.
        System.Array.Copy(System.BitConverter.GetBytes(subRecord.GetId()), 0, data, offset, 4);
        offset += 8;
        this.FillBytes(offset, 12, (byte)255);
        // Offset advances 16 from 8 to 24, while FillBytes was given a count of only 12 starting
        // at 8.
        offset += 16;
        // WriteNullableString returns the offset just past what it wrote, and the trailing 20-byte
        // run starts there.
        offset = BinaryCodec.WriteNullableString(data, offset, subRecord.GetName());
        this.FillBytes(offset, 20, (byte)255);
    }
}
/// <summary>
/// Builds SecureRandomSource instances around a counter-mode cipher, taking the buffer source from
/// the factory chosen at construction.
/// </summary>
internal sealed class CipherFactory2 {
    private readonly RandomSource3 random;
    private BufferFactory bufferFactory;
    private byte[] iv;
    public CipherFactory2(RandomSource3 source, bool predictionResistant) {
        random = source;
        bufferFactory = new CompressedSource(random, predictionResistant);
    }
    /// <summary>
    /// With this constructor random stays null, and that null is passed to every SecureRandomSource
    /// created afterwards.
    /// </summary>
    public CipherFactory2(BufferFactory factory) {
        random = null;
        bufferFactory = factory;
    }
    /// <summary>
    /// A non-null iv set here stops CreateStream from generating its own.
    /// </summary>
    public CipherFactory2 SetIv(byte[] value) {
        iv = value;
        return this;
    }
    public SecureRandomSource CreateStream(IStreamTransform transform, KeyBytes key, bool predictionResistant) {
        // The generated iv is kept in the field, so later calls on this factory reuse it. Its
        // length is transform.GetPosition(), and its first eight bytes hold the timestamp.
        if (iv == null) {
            iv = new byte[transform.GetPosition()];
            ArrayUtil.WriteUInt64((ulong)DateConverter2.GetTimestamp(), iv, 0);
        }
        // The transform is initialised with true and the key before the counter-mode cipher wraps
        // it.
        transform.Initialize(true, (CipherParameters)key);
        // Asks the buffer factory for GetPosition() * 8; for example, a position of 16 gives 128.
        return new SecureRandomSource(random, new CounterModeCipher(transform, iv, bufferFactory.CreateSource(transform.GetPosition() * 8)), predictionResistant);
    }
}
/// <summary>
/// Shape whose outline is built from the four corners of its bounds and whose text is laid out in a
/// centred box of half the size.
/// </summary>
internal sealed class InsetRectShape : ShapeBase2 {
    internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.RectangleF bounds) {
        float x = bounds.X;
        float y = bounds.Y;
        float width = bounds.Width;
        float height = bounds.Height;
        // Points are stored by index as top-left, top-right, bottom-left, bottom-right, and
        // AddPolygon joins them in that index order.
        System.Drawing.PointF[] points = new System.Drawing.PointF[4];
        points[0] = new System.Drawing.PointF(x, y);
        points[1] = new System.Drawing.PointF(x + width, y);
        points[3] = new System.Drawing.PointF(x + width, y + height);
        points[2] = new System.Drawing.PointF(x, y + height);
        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
        path.AddPolygon(points);
        return path;
    }
    /// <summary>
    /// Shrinks the bounds before delegating, so the base layout only ever sees the inner box.
    /// </summary>
    internal override void LayoutText(System.Drawing.RectangleF bounds) {
        bounds = GetTextBounds(bounds);
        base.LayoutText(bounds);
    }
    /// <summary>
    /// Insets by a quarter on each side; bounds (0, 0, 100, 40) become (25, 10, 50, 20).
    /// </summary>
    private System.Drawing.RectangleF GetTextBounds(System.Drawing.RectangleF bounds) {
        float left = bounds.X + bounds.Width / 4f;
        float top = bounds.Y + bounds.Height / 4f;
        return new System.Drawing.RectangleF(left, top, bounds.Width / 2f, bounds.Height / 2f);
    }
}
/// <summary>
/// ASN.1 collection that keeps its members in an array; conversion, hashing and equality all work
/// on each member's GetIdentity() object.
/// </summary>
internal abstract class ElementSet : Asn1Object, System.Collections.IEnumerable {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal SerializableBase[] elements;
    protected internal ElementSet() {
        elements = ElementCollection.Empty;
    }
    protected internal ElementSet(SerializableBase element) {
        if (element == null) {
            throw new System.ArgumentNullException(StringPool.Lookup(-188223336));
        }
        elements = new SerializableBase[]{element};
    }
    /// <summary>
    /// A null entry throws NullReferenceException rather than ArgumentNullException; the array
    /// itself goes to ByteUtil.ContainsNull as given.
    /// </summary>
    protected internal ElementSet(params SerializableBase[] items) {
        object[] values = items;
        if (ByteUtil.ContainsNull(values)) {
            throw new System.NullReferenceException(StringPool.Lookup(-188222611));
        }
        elements = ElementCollection.Copy(items);
    }
    protected internal ElementSet(ElementCollection collection) {
        if (collection == null) {
            throw new System.ArgumentNullException(StringPool.Lookup(-188222628));
        }
        elements = collection.ToArray();
    }
    /// <summary>
    /// Accepts an ElementSet, or null, which is returned as null. It also accepts an ItemSource2,
    /// unwrapped through its identity; a byte array, parsed and converted again; or a
    /// SerializableBase whose identity is an ElementSet. Anything else throws ArgumentException
    /// with the runtime type name.
    /// </summary>
    public static ElementSet FromObject(object value) {
        if (value == null || value is ElementSet) {
            return (ElementSet)value;
        }
        if (value is ItemSource2) {
            return FromObject(((ItemSource2)value).GetIdentity());
        }
        if (value is byte[]) {
            try {
                ElementSet result = FromObject(Asn1Object.FromByteArray((byte[])value));
                return result;
            } catch (System.IO.IOException e) {
                throw new System.ArgumentException(StringPool.Lookup(-188222687) + e.Message);
            }
        }
        if (value is SerializableBase) {
            Asn1Object inner = ((SerializableBase)value).GetIdentity();
            if (inner is ElementSet) {
                return (ElementSet)inner;
            }
        }
        throw new System.ArgumentException(StringPool.Lookup(-188222704) + StreamUtil.GetTypeName(value), StringPool.Lookup(-188222466));
    }
    /// <summary>
    /// With isExplicit, the source must report IsNullable and the inner object is cast directly.
    /// Without it, an IsNullable source's single inner object is wrapped in a one-element
    /// NodeWrapper or DerSequence. Otherwise the inner object must already be an ElementSet.
    /// </summary>
    public static ElementSet FromAsn1Object(Source source, bool isExplicit) {
        Asn1Object inner = source.GetInner();
        if (isExplicit) {
            if (!source.IsNullable()) {
                throw new System.ArgumentException(StringPool.Lookup(-188222525));
            }
            return (ElementSet)inner;
        }
        if (source.IsNullable()) {
            if (source is CollectionSerializer) {
                return new NodeWrapper((SerializableBase)inner);
            }
            return new DerSequence((SerializableBase)inner);
        }
        if (inner is ElementSet) {
            return (ElementSet)inner;
        }
        throw new System.ArgumentException(StringPool.Lookup(-188222704) + StreamUtil.GetTypeName(source), StringPool.Lookup(-188222540));
    }
    public virtual System.Collections.IEnumerator GetEnumerator() {
        return elements.GetEnumerator();
    }
    public virtual ItemSource2 GetCollectionView() {
        return new ElementSetEnumerator(this);
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public virtual SerializableBase this[int index] => elements[index];
    public virtual int Count() {
        return elements.Length;
    }
    public virtual SerializableBase[] CopyElements() {
        return ElementCollection.Copy(elements);
    }
    /// <summary>
    /// Starts at count + 1 and folds the members from last to first, multiplying by 257 before
    /// XOR-ing each identity's hash. An empty set hashes to 1; one member with hash h gives 514 ^
    /// h. Overflow wraps under default unchecked arithmetic.
    /// </summary>
    protected override int ComputeHashCode() {
        int i = elements.Length;
        int hash = i + 1;
        while ((i = i - 1) >= 0) {
            hash *= 257;
            hash ^= elements[i].GetIdentity().CallHashCode();
        }
        return hash;
    }
    /// <summary>
    /// Equal only to another ElementSet of the same count whose identities match pairwise in the
    /// same order.
    /// </summary>
    protected override bool EqualsCore(Asn1Object other) {
        ElementSet that = other as ElementSet;
        if (that == null) {
            return false;
        }
        int count = Count();
        if (that.Count() != count) {
            return false;
        }
        for (int i = 0; i < count; i++) {
            Asn1Object mine = elements[i].GetIdentity();
            Asn1Object theirs = that.elements[i].GetIdentity();
            // Same references short-circuit, so CallEquals runs only for distinct objects.
            if ((object)mine != (object)theirs && !mine.CallEquals(theirs)) {
                return false;
            }
        }
        return true;
    }
    public override string ToString() {
        return ReaderHelper.Join(elements);
    }
    /// <summary>
    /// Records the count when it is created, which is the size at the moment GetCollectionView was
    /// called.
    /// </summary>
    private sealed class ElementSetEnumerator : ItemSource2, CurrentItem {
        private readonly ElementSet owner;
        private readonly int count;
        private int index;
        public ElementSetEnumerator(ElementSet set) {
            owner = set;
            count = set.Count();
        }
    }
}
/// <summary>
/// Bit-packed entry. In flags, bits 0 to 3 hold a weight code, then shaded is 16, outlined 32,
/// hidden 64 (inverted) and emphasized 128. In lineFlags, wrapped is 16 and justified is 32.
/// </summary>
internal sealed class BorderInfo {
    internal int position;
    internal byte flags;
    internal byte lineFlags;
    internal int level;
    internal short styleIndex;
    internal BorderInfo() {
        // A new entry starts at level 15, and Matches rejects any level of 15 or below.
        level = 15;
    }
    internal BorderInfo(BorderInfo source) {
        this.CopyFrom(source);
    }
    /// <summary>
    /// Zeroed flags read as hidden, so flags are cleared first and then SetHidden sets bit 64 only
    /// when the sheet is not hidden.
    /// </summary>
    internal void Load(int index, Worksheet2 sheet) {
        position = index;
        flags = 0;
        lineFlags = 0;
        level = 15;
        styleIndex = (short)sheet.GetStyleIndex();
        this.SetHidden(sheet.IsHidden());
    }
    /// <summary>
    /// Requires a level above 15, then compares hidden state, style index and outlined state;
    /// position, weight code and line flags are not compared.
    /// </summary>
    internal bool Matches(Worksheet2 sheet) {
        if (level <= 15) {
            return false;
        }
        if (this.IsHidden() != sheet.IsHidden()) {
            return false;
        }
        if (styleIndex != sheet.GetStyleIndex()) {
            return false;
        }
        if (this.IsOutlined() != sheet.IsOutlined()) {
            return false;
        }
        return true;
    }
    internal void CopyFrom(BorderInfo source) {
        position = source.position;
        flags = source.flags;
        lineFlags = source.lineFlags;
        level = source.level;
        styleIndex = source.styleIndex;
    }
    /// <summary>
    /// Each mask bit selects a group: 1 is flags and lineFlags, 2 position, 4 styleIndex, 8 level.
    /// 15 and 13 are shortcuts for all groups and for all but position. Any other mask uses the bit
    /// tests, so 6 copies position and styleIndex, and 0 copies nothing.
    /// </summary>
    internal void CopyFields(BorderInfo source, int mask) {
        switch (mask) {
        case 15:
            this.CopyFrom(source);
            return;
        case 13:
            flags = source.flags;
            lineFlags = source.lineFlags;
            level = source.level;
            styleIndex = source.styleIndex;
            return;
        case 8:
            level = source.level;
            return;
        case 1:
            flags = source.flags;
            lineFlags = source.lineFlags;
            return;
        case 2:
            position = source.position;
            return;
        case 4:
            styleIndex = source.styleIndex;
            return;
        default:
            if ((mask & 2) != 0) {
                position = source.position;
            }
            if ((mask & 1) != 0) {
                flags = source.flags;
                lineFlags = source.lineFlags;
            }
            if ((mask & 8) != 0) {
                level = source.level;
            }
            if ((mask & 4) != 0) {
                styleIndex = source.styleIndex;
            }
            return;
        }
    }
    internal bool IsShaded() {
        return (flags & 16) != 0;
    }
    internal void SetShaded(bool value) {
        if (value) {
            flags |= 16;
        } else {
            flags &= 239;
        }
    }
    internal bool IsOutlined() {
        return (flags & 32) != 0;
    }
    internal void SetOutlined(bool value) {
        if (value) {
            flags |= 32;
        } else {
            flags &= 223;
        }
    }
    /// <summary>
    /// Inverted: a cleared 64 bit means hidden.
    /// </summary>
    internal bool IsHidden() {
        return (flags & 64) == 0;
    }
    internal void SetHidden(bool value) {
        if (value) {
            flags &= 191;
        } else {
            flags |= 64;
        }
    }
    internal bool IsEmphasized() {
        return (flags & 128) != 0;
    }
    internal void SetEmphasized(bool value) {
        if (value) {
            flags |= 128;
        } else {
            flags &= 127;
        }
    }
    internal byte GetWeightCode() {
        return (byte)(flags & 15);
    }
    /// <summary>
    /// value is OR-ed in without masking, so it must stay within 0 to 15; a larger value would also
    /// set the shaded, outlined, hidden or emphasized bits.
    /// </summary>
    internal void SetWeightCode(byte value) {
        flags &= 240;
        flags |= value;
    }
    internal bool IsWrapped() {
        return (lineFlags & 16) != 0;
    }
    internal void SetWrapped(bool value) {
        if (value) {
            lineFlags |= 16;
        } else {
            lineFlags &= 239;
        }
    }
    internal bool IsJustified() {
        return (lineFlags & 32) != 0;
    }
    internal void SetJustified(bool value) {
        if (value) {
            lineFlags |= 32;
        } else {
            lineFlags &= 223;
        }
    }
    internal static bool ReadShaded(byte value) {
        return (value & 16) != 0;
    }
    internal static byte WriteShaded(byte value, bool on) {
        if (on) {
            value |= 16;
        } else {
            value &= 239;
        }
        return value;
    }
    internal static bool ReadOutlined(byte value) {
        return (value & 32) != 0;
    }
    internal static byte WriteOutlined(byte value, bool on) {
        if (on) {
            value |= 32;
        } else {
            value &= 223;
        }
        return value;
    }
    /// <summary>
    /// Uses the same inverted sense as IsHidden, so a zero byte reads as hidden.
    /// </summary>
    internal static bool ReadHidden(byte value) {
        return (value & 64) == 0;
    }
    internal static byte WriteHidden(byte value, bool on) {
        if (on) {
            value &= 191;
        } else {
            value |= 64;
        }
        return value;
    }
    internal static bool ReadEmphasized(byte value) {
        return (value & 128) != 0;
    }
    internal static byte WriteEmphasized(byte value, bool on) {
        if (on) {
            value |= 128;
        } else {
            value &= 127;
        }
        return value;
    }
    internal static int ReadWeightCode(byte value) {
        return value & 15;
    }
    internal static byte WriteWeightCode(byte value, int code) {
        value &= 240;
        value |= (byte)code;
        return value;
    }
    /// <summary>
    /// 207 clears the wrapped (16) and justified (32) bits and leaves the other six bits as they
    /// are.
    /// </summary>
    internal static byte ClearLineFlags(byte value) {
        return (byte)(value & 207);
    }
    internal static bool ReadWrapped(byte value) {
        return (value & 16) != 0;
    }
    internal static byte WriteWrapped(byte value, bool on) {
        if (on) {
            value |= 16;
        } else {
            value &= 239;
        }
        return value;
    }
    internal static bool ReadJustified(byte value) {
        return (value & 32) != 0;
    }
    internal static byte WriteJustified(byte value, bool on) {
        if (on) {
            value |= 32;
        } else {
            value &= 223;
        }
        return value;
    }
    /// <summary>
    /// Only Thick and Double count as heavy.
    /// </summary>
    internal static bool IsHeavyStyle(BorderStyle2 style) {
        if (style == BorderStyle2.Thick) {
            return true;
        }
        return style == BorderStyle2.Double;
    }
    /// <summary>
    /// Medium, thick, double and the medium dash variants return true. Dashed, dotted, hair and any
    /// unlisted style, which falls to the default branch, return false.
    /// </summary>
    internal static bool IsSolidStyle(BorderStyle2 style) {
        switch (style) {
        default:
            return false;
        case BorderStyle2.Dashed:
        case BorderStyle2.Dotted:
        case BorderStyle2.Hair:
        case BorderStyle2.DashDot:
        case BorderStyle2.DashDotDot:
            return false;
        case BorderStyle2.Medium:
        case BorderStyle2.Thick:
        case BorderStyle2.Double:
        case BorderStyle2.MediumDashed:
        case BorderStyle2.MediumDashDot:
        case BorderStyle2.MediumDashDotDot:
        case BorderStyle2.SlantedDashDot:
            return true;
        }
    }
}
internal sealed class PointPath : IPathSegment {
    private System.Drawing.PointF[] points;
    public PointPath(System.Drawing.PointF[] values) {
        SetPoints(values);
    }
    public System.Drawing.PointF[] GetPoints() {
        return points;
    }
    public void SetPoints(System.Drawing.PointF[] values) {
        points = values;
    }
    /// <summary>
    /// A null array and a zero-length array both count as empty.
    /// </summary>
    internal override bool IsEmpty() {
        if (GetPoints() != null)
        {
            return GetPoints().Length < 1;
        }
        return true;
    }
}
/// <summary>
/// Payload record of kind 2213 whose payload is filled from the array passed to SetData.
/// </summary>
internal sealed class PrefixedBuffer : PayloadRecord {
    internal PrefixedBuffer() {
        SetKind((short)2213);
    }
    internal void SetData(byte[] data) {
        // data must be at most 32767 bytes long. The length is cast to short, and the payload is
        // sized from that stored value, so Array.Copy needs the two lengths to agree.
        SetSize((short)data.Length);
        payload = new byte[GetSize()];
        System.Array.Copy(data, 0, payload, 0, data.Length);
    }
}
