/// <summary>
/// Writes the document held by its AiPageHandler to a PDF stream through Aspose.PSD.
/// </summary>
internal sealed class PdfImageExporter : ImageExporterBase {
    private readonly AiPageHandler pageHandler;
    private AiPageHandler GetPageHandler() {
        return pageHandler;
    }
    /// <summary>
    /// Builds PdfOptions with a fresh DorroNixOptions and FontSettings2.DefaultFontName as
    /// DefaultReplacementFont. It then casts the handler's document to Aspose.PSD.Image and saves
    /// it into output, so a document of any other type throws InvalidCastException.
    /// </summary>
    protected internal override void SavePdf(int[] pages, System.IO.Stream output) {
        Aspose.PSD.ImageOptions.PdfOptions options = new Aspose.PSD.ImageOptions.PdfOptions();
        options.DorroNixOptions = new Aspose.PSD.FileFormats.Pdf.DorroNixOptions();
        options.DefaultReplacementFont = FontSettings2.DefaultFontName;
        ((Aspose.PSD.Image)GetPageHandler().GetDocument()).Save(output, options);
    }
}
/// <summary>
/// A node in a parsed search query tree. Each node holds its parent, its QueryType, an optional
/// term and field name, and an ordered array of children.
/// </summary>
internal sealed class QueryNode : IComparisonTarget {
    private QueryNode parent;
    private GalnoRas.Search.QueryParser.QueryType queryType;
    private string term;
    private string fieldName;
    /// <summary>
    /// Starts as the shared empty array, so leaf nodes allocate nothing. AddChild and
    /// RemoveLastChild replace the array rather than growing it in place.
    /// </summary>
    private QueryNode[] children = EmptyChildren;
    public QueryNode() {
    }
    /// <summary>
    /// Shared by every node without children; its length is zero, so nothing can ever be stored in
    /// it.
    /// </summary>
    private static QueryNode[] EmptyChildren = new QueryNode[0];
    /// <summary>
    /// Clears the subtree depth-first: each child is reset, dropping its own children, before this
    /// node's array returns to the shared empty one. queryType keeps its value.
    /// </summary>
    public void Reset() {
        parent = null;
        term = null;
        fieldName = null;
        for (int i = 0; i < children.Length; i++) {
            children[i].Reset();
        }
        children = EmptyChildren;
    }
    /// <summary>
    /// Returns the term of the nearest node whose type is FieldName, checking this node first and
    /// then each parent in turn. For example, a Term node under a FieldName node with term "title"
    /// yields "title". Returns null when the root is passed without a match.
    /// </summary>
    public string ResolveFieldName() {
        if (queryType == GalnoRas.Search.QueryParser.QueryType.FieldName) {
            return term;
        }
        if (parent == null) {
            return null;
        }
        return parent.ResolveFieldName();
    }
    public QueryNode Self {
        get {
            return this;
        }
    }
    public string Caption {
        get {
            return null;
        }
    }
    public QueryNode GetParent() {
        return parent;
    }
    public GalnoRas.Search.QueryParser.QueryType GetQueryType() {
        return queryType;
    }
    /// <summary>
    /// The type can be set only once. Any value other than the enum's default value 0 counts as
    /// already set, and a second call then throws. Setting the default value leaves the node
    /// settable.
    /// </summary>
    public void SetQueryType(GalnoRas.Search.QueryParser.QueryType type) {
        if (queryType != 0) {
            throw new System.InvalidOperationException("Query type is already set.");
        }
        queryType = type;
    }
    public string GetTerm() {
        return term;
    }
    public void SetTerm(string value) {
        term = value;
    }
    public string GetFieldName() {
        return fieldName;
    }
    public void SetFieldName(string value) {
        fieldName = value;
    }
    public int GetChildCount() {
        return children.Length;
    }
    public QueryNode GetChild(int index) {
        return children[index];
    }
    /// <summary>
    /// Copies the children into an array one longer, appends child at the end and points
    /// child.parent here. The child is not removed from any earlier parent's array.
    /// </summary>
    public void AddChild(QueryNode child) {
        QueryNode[] newChildren = new QueryNode[children.Length + 1];
        for (int i = 0; i < children.Length; i++) {
            newChildren[i] = children[i];
        }
        newChildren[children.Length] = child;
        child.parent = this;
        children = newChildren;
    }
    /// <summary>
    /// Copies all but the last child into a shorter array and clears the removed child's parent
    /// link. With no children the size is -1, and the allocation throws OverflowException.
    /// </summary>
    public void RemoveLastChild() {
        QueryNode[] newChildren = new QueryNode[children.Length - 1];
        for (int i = 0; i < newChildren.Length; i++) {
            newChildren[i] = children[i];
        }
        children[newChildren.Length].parent = null;
        children = newChildren;
    }
    /// <summary>
    /// GetFirstChild and GetSecondChild index the array directly, so a node with too few children
    /// throws IndexOutOfRangeException.
    /// </summary>
    public QueryNode GetFirstChild() {
        return children[0];
    }
    public QueryNode GetSecondChild() {
        return children[1];
    }
    /// <summary>
    /// Only Term nodes include their text, giving for example "Term: apple"; other nodes print just
    /// their type name.
    /// </summary>
    public override string ToString() {
        string text = queryType.ToString();
        if (queryType == GalnoRas.Search.QueryParser.QueryType.Term) {
            text = text + ": " + term;
        }
        return text;
    }
}
/// <summary>
/// Steps through the entries of a ZIP archive held in dfs. For the current entry it exposes the
/// name, method, size, time and content, either decompressed or still compressed.
/// </summary>
[Metadata("Platform abstraction for the ZIP library. Manual porting by design.")]
internal sealed class ZipEntryReader : System.IDisposable {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly dfs archive;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.IEnumerator<CompressionMethod3> entries;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly byte[] EmptyBytes;
    /// <summary>
    /// Opens the archive from the stream through dfs.ahyp and passes the password before taking the
    /// entry enumerator. The path overload sets no password.
    /// </summary>
    public ZipEntryReader(System.IO.Stream stream, string password) {
        archive = dfs.ahyp(stream);
        archive.ahyp(password);
        entries = ((System.Collections.Generic.IEnumerable<CompressionMethod3>)archive).GetEnumerator();
    }
    public ZipEntryReader(string path) {
        archive = new dfs(path);
        entries = ((System.Collections.Generic.IEnumerable<CompressionMethod3>)archive).GetEnumerator();
    }
    /// <summary>
    /// The enumerator starts before the first entry. This call must return true before any method
    /// that reads the current entry is used. Once it returns false there is no current entry.
    /// </summary>
    public bool AdvanceEntry() {
        return entries.MoveNext();
    }
    public string ReadEntryName() {
        return CurrentEntry().arqg();
    }
    public short GetCompressionMethod() {
        return CurrentEntry().arqp();
    }
    public static byte[] GetEmptyBytes() {
        return EmptyBytes;
    }
    /// <summary>
    /// Decompresses the current entry into a new memory stream and rewinds it to 0 so the caller
    /// reads from the start.
    /// </summary>
    public System.IO.MemoryStream GetEntryStream() {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        CopyEntryTo(stream);
        stream.Position = 0L;
        return stream;
    }
    public byte[] GetEntryBytes() {
        return StreamUtils.ReadAllBytes(GetEntryStream());
    }
    public void CopyEntryTo(System.IO.Stream destination) {
        CurrentEntry().arqa(destination);
    }
    internal long GetUncompressedSize() {
        return CurrentEntry().arqr();
    }
    /// <summary>
    /// Pairs the entry's raw compressed bytes with its uncompressed size and its deflate flag.
    /// GetCompressedBytes passes the same three values to ContainerHeaderHelper.Wrap instead of
    /// building an nhm stream.
    /// </summary>
    public System.IO.MemoryStream GetCompressedStream() {
        return new nhm(new System.IO.MemoryStream(GetRawCompressedBytes()), GetUncompressedSize(), IsDeflated());
    }
    public byte[] GetCompressedBytes() {
        return ContainerHeaderHelper.Wrap(GetRawCompressedBytes(), GetUncompressedSize(), IsDeflated());
    }
    /// <summary>
    /// Reads, in BinaryReader's little-endian format, an Int64 size, a one-byte Boolean flag and an
    /// Int32 count, then that many bytes. The payload therefore starts 13 bytes past the stream's
    /// position. ReadBytes returns fewer bytes if the stream ends early. The reader is never
    /// disposed, so stream stays open.
    /// </summary>
    internal static System.IO.MemoryStream ReadZipStream(System.IO.Stream stream) {
        try {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
            long uncompressedSize = reader.ReadInt64();
            bool deflated = reader.ReadBoolean();
            int length = reader.ReadInt32();
            return new nhm(new System.IO.MemoryStream(reader.ReadBytes(length)), uncompressedSize, deflated);
        } catch (System.Exception ex) {
            if (ex is PartExtractionException) {
                throw;
            }
            throw new PartExtractionException("Cannot create ZipStream from byte array", ex);
        }
    }
    internal System.DateTime GetModifiedTime() {
        return CurrentEntry().arps();
    }
    private byte[] GetRawCompressedBytes() {
        try {
            return CurrentEntry().arrr();
        } catch (System.Exception ex) {
            if (ex is PartExtractionException) {
                throw;
            }
            throw new PartExtractionException("Cannot extract compressed bytes", ex);
        }
    }
    /// <summary>
    /// True only when the method code from arqp equals 8, the value GetCompressionMethod also
    /// returns.
    /// </summary>
    private bool IsDeflated() {
        return CurrentEntry().arqp() == 8;
    }
    private CompressionMethod3 CurrentEntry() {
        return entries.Current;
    }
    public void Dispose() {
        archive.Dispose();
    }
}
/// <summary>
/// Builds a Huffman tree for one Deflate alphabet, then gives it bounded code lengths and
/// canonical, bit-reversed codes. codes holds two shorts per symbol or inner node: n*2 has the
/// frequency, later replaced by the code, and n*2+1 has the parent, later replaced by the length.
/// </summary>
internal sealed class DeflateTree2 {
    internal static readonly int[] ExtraLengthBits;
    internal static readonly int[] ExtraDistanceBits;
    internal static readonly int[] ExtraBitLengthBits;
    internal static readonly byte[] BitLengthOrder;
    internal static readonly byte[] DistanceCodeLookup;
    internal static readonly byte[] LengthCodeLookup;
    internal static readonly int[] StaticLengths;
    internal static readonly int[] StaticDistances;
    internal short[] codes;
    /// <summary>
    /// Set by BuildTree to the largest symbol in use, including symbols it forces in. Higher
    /// indices in codes are inner nodes.
    /// </summary>
    internal int maxCode;
    internal enj treeDesc;
    /// <summary>
    /// Distances below 256 index the table directly. Larger ones are shifted right by 7 and read
    /// past the first 256 entries, so distance 1000 reads index 256 + 7 = 263.
    /// </summary>
    internal static int DistanceCode(int distance) {
        if (distance < 256) {
            return DistanceCodeLookup[distance];
        }
        return DistanceCodeLookup[256 + (distance >> 7)];
    }
    /// <summary>
    /// Turns parent links into lengths, with the root's length preset to 0. Nodes in state.basf
    /// from bash+1 to 572 each appear after their parent, so each node takes its parent's already
    /// final length plus one. Lengths above treeDesc.amqi are clamped and counted in overflow. For
    /// symbols only, state.basd counts codes per length, and basn and baso add frequency times
    /// length plus extra bits for this tree and the static tree.
    /// </summary>
    internal void GenerateBitLengths(Inflater state) {
        short[] tree = codes;
        short[] staticTree = treeDesc.amqe;
        int[] extraBits = treeDesc.amqf;
        int extraBase = treeDesc.amqg;
        int maxLength = treeDesc.amqi;
        int overflow = 0;
        int bits, node, heapIndex, member, extra, count;
        short frequency;
        for (bits = 0; bits <= 15; bits++) {
            state.basd[bits] = 0;
        }
        tree[state.basf[state.bash] * 2 + 1] = 0;
        for (heapIndex = state.bash + 1; heapIndex < 573; heapIndex++) {
            node = state.basf[heapIndex];
            bits = tree[tree[node * 2 + 1] * 2 + 1] + 1;
            if (bits > maxLength) {
                bits = maxLength;
                overflow++;
            }
            tree[node * 2 + 1] = (short)bits;
            if (node <= maxCode) {
                state.basd[bits]++;
                extra = 0;
                if (node >= extraBase) {
                    extra = extraBits[node - extraBase];
                }
                frequency = tree[node * 2];
                state.basn += frequency * (bits + extra);
                if (staticTree != null) {
                    state.baso += frequency * (staticTree[node * 2 + 1] + extra);
                }
            }
        }
        if (overflow == 0) {
            return;
        }
        // Each pass moves one code from the deepest length below the limit that still has codes
        // down one level. There it pairs with an overflowed code, giving two codes one bit longer.
        // The limit loses one code, and overflow drops by two.
        do {
            bits = maxLength - 1;
            while (state.basd[bits] == 0) {
                bits--;
            }
            state.basd[bits]--;
            state.basd[bits + 1] += 2;
            state.basd[maxLength]--;
            overflow -= 2;
        } while (overflow > 0);
        // Hands out lengths again from the longest down. It walks basf backwards from 572, the
        // order in which nodes were stored while merging, and skips inner nodes. Each length
        // change times frequency is added to basn.
        for (bits = maxLength; bits != 0; bits--) {
            count = state.basd[bits];
            while (count != 0) {
                member = state.basf[--heapIndex];
                if (member <= maxCode) {
                    if (tree[member * 2 + 1] != bits) {
                        state.basn += (int)(((long)bits - tree[member * 2 + 1]) * tree[member * 2]);
                        tree[member * 2 + 1] = (short)bits;
                    }
                    count--;
                }
            }
        }
    }
    /// <summary>
    /// Symbols below treeDesc.amqh with nonzero frequency go into state.basf from index 1, with
    /// depth 0 in basi; unused symbols get length 0. basg counts them, and bash starts at 573,
    /// below which merged nodes are stored downward.
    /// </summary>
    internal void BuildTree(Inflater state) {
        short[] tree = codes;
        short[] staticTree = treeDesc.amqe;
        int elements = treeDesc.amqh;
        int largestCode = -1;
        int n, m, node;
        state.basg = 0;
        state.bash = 573;
        for (n = 0; n < elements; n++) {
            if (tree[n * 2] != 0) {
                state.basf[++state.basg] = largestCode = n;
                state.basi[n] = 0;
            } else {
                tree[n * 2 + 1] = 0;
            }
        }
        // Forces at least two symbols so every code has at least one bit. While largestCode is
        // below 2, the next symbol after it is added; otherwise symbol 0 is added. For example,
        // only symbol 5 used adds 0, and no symbols used adds 0, then 1. Each forced symbol gets
        // frequency 1, lowers basn by one and lowers baso by its static length.
        while (state.basg < 2) {
            node = state.basf[++state.basg] = largestCode < 2 ? ++largestCode : 0;
            tree[node * 2] = 1;
            state.basi[node] = 0;
            state.basn--;
            if (staticTree != null) {
                state.baso -= staticTree[node * 2 + 1];
            }
        }
        maxCode = largestCode;
        // Runs state.bast on every index from basg/2 down to 1 before merging starts.
        for (n = state.basg / 2; n >= 1; n--) {
            state.bast(tree, n);
        }
        node = elements;
        // Each round takes basf[1], moves the last entry to the top, runs bast and takes the new
        // basf[1], storing both below bash. A new inner node, numbered from elements upward, gets
        // their summed frequency and a depth one above the deeper of them. It becomes their parent
        // and goes to basf[1] before bast runs again.
        do {
            n = state.basf[1];
            state.basf[1] = state.basf[state.basg--];
            state.bast(tree, 1);
            m = state.basf[1];
            state.basf[--state.bash] = n;
            state.basf[--state.bash] = m;
            tree[node * 2] = (short)(tree[n * 2] + tree[m * 2]);
            state.basi[node] = (byte)(System.Math.Max(state.basi[n], state.basi[m]) + 1);
            tree[n * 2 + 1] = tree[m * 2 + 1] = (short)node;
            state.basf[1] = node++;
            state.bast(tree, 1);
        } while (state.basg >= 2);
        // Stores the last remaining entry, the root, at the lowest used index, where
        // GenerateBitLengths reads it as basf[bash].
        state.basf[--state.bash] = state.basf[1];
        GenerateBitLengths(state);
        GenerateCodes(tree, largestCode, state.basd);
    }
    /// <summary>
    /// Each length's first code is the previous length's first code plus the previous length's
    /// count, shifted left one bit. With one code of length 1, one of length 2 and two of length 3,
    /// the lengths start at 0, 2 and 6. Symbols therefore get 0, 10, 110 and 111 in ascending order
    /// within each length, and each code is bit-reversed before it replaces the frequency.
    /// </summary>
    internal static void GenerateCodes(short[] tree, int maxCode, short[] bitLengthCounts) {
        int bits, n, length;
        short[] nextCode = new short[16];
        short code = 0;
        for (bits = 1; bits <= 15; bits++) {
            nextCode[bits] = code = (short)((code + bitLengthCounts[bits - 1]) << 1);
        }
        for (n = 0; n <= maxCode; n++) {
            length = tree[n * 2 + 1];
            if (length != 0) {
                tree[n * 2] = (short)BitReverse(nextCode[length]++, length);
            }
        }
    }
    /// <summary>
    /// Reverses the low length bits, so Deflate's least-significant-first bit packing sends the
    /// code's most significant bit first. Example: code 6 (110) with length 3 becomes 3 (011). A
    /// length of 0 still processes one bit, because the loop tests after its body.
    /// </summary>
    internal static int BitReverse(int code, int length) {
        int result = 0;
        do {
            result |= code & 1;
            code >>= 1;
            result <<= 1;
        } while (--length > 0);
        return result >> 1;
    }
}
internal sealed partial class BodyNode : GalnoRas.Comparison.Html.Node.ComparisonHtmlCompositeNode, gkw, IComparisonContainer, IComparisonNode, System.Collections.IEnumerable, IIdentifiable, INamedTag {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string text;
    /// <summary>
    /// Built lazily from the children's Text, each preceded by one space: children "a" and "b" give
    /// " a b", and no children give "". The result is cached and reused until the setter replaces
    /// it; setting null makes the next read rebuild it.
    /// </summary>
    public override string Text {
        get {
            if (text == null) {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                IComparisonContainer[] childNodes = GetChildNodes();
                for (int i = 0; i < childNodes.Length; i++) {
                    builder.Append(' ');
                    builder.Append(childNodes[i].Text);
                }
                text = builder.ToString();
            }
            return text;
        }
        set {
            text = value;
        }
    }
    public string GetTagName() {
        return "No alignment for BODY and HEAD";
    }
    /// <summary>
    /// The id and key accessors cast the wrapped object to Aspose.Html.HTMLBodyElement, so any
    /// other type throws InvalidCastException. The key maps to ClassName.
    /// </summary>
    public string GetId() {
        return ((Aspose.Html.HTMLBodyElement)GetAsposeObject()).Id;
    }
    public void SetId(string value) {
        ((Aspose.Html.HTMLBodyElement)GetAsposeObject()).Id = value;
    }
    public string GetKey() {
        return ((Aspose.Html.HTMLBodyElement)GetAsposeObject()).ClassName;
    }
    public void SetKey(string value) {
        ((Aspose.Html.HTMLBodyElement)GetAsposeObject()).ClassName = value;
    }
}
/// <summary>
/// An ASN.1 sequence entry with two required fields and two optional ones, converted to and from an
/// EncodableSequence.
/// </summary>
internal sealed class CertificateStatusEntry : AsnEncodable {
    private readonly OctetStringWrapper certReqId;
    private readonly ArgumentSet status;
    private readonly CertificateRecipients revocationInfo;
    private readonly DerOctets2 responseInfo;
    /// <summary>
    /// Elements 0 and 1 are required. With exactly three elements, the third becomes responseInfo
    /// if it is a DerOctets2 and revocationInfo otherwise. With four or more, index 2 is
    /// revocationInfo, index 3 is responseInfo, and any further elements are ignored.
    /// </summary>
    private CertificateStatusEntry(EncodableSequence sequence) {
        certReqId = OctetStringWrapper.FromObject(sequence[0]);
        status = ArgumentSet.Create(sequence[1]);
        if (sequence.GetCount() >= 3) {
            if (sequence.GetCount() == 3) {
                AsnEncodable item = sequence[2];
                if (item is DerOctets2) {
                    responseInfo = DerOctets2.GetInstance((object)item);
                    return;
                }
                revocationInfo = CertificateRecipients.FromObject(item);
                return;
            }
            revocationInfo = CertificateRecipients.FromObject(sequence[2]);
            responseInfo = DerOctets2.GetInstance((object)sequence[3]);
        }
    }
    /// <summary>
    /// The two optional parts may be null; a null required part throws ArgumentNullException.
    /// </summary>
    public CertificateStatusEntry(OctetStringWrapper certReqId, ArgumentSet status, CertificateRecipients revocationInfo, DerOctets2 responseInfo) {
        if (certReqId == null) {
            throw new System.ArgumentNullException("certReqId");
        }
        if (status == null) {
            throw new System.ArgumentNullException("status");
        }
        this.certReqId = certReqId;
        this.status = status;
        this.revocationInfo = revocationInfo;
        this.responseInfo = responseInfo;
    }
    /// <summary>
    /// Returns an existing entry as is and parses an EncodableSequence. Any other object throws
    /// ArgumentException, and null throws NullReferenceException from obj.GetType().
    /// </summary>
    public static CertificateStatusEntry GetInstance(object obj) {
        if (obj is CertificateStatusEntry) {
            return (CertificateStatusEntry)obj;
        }
        if (obj is EncodableSequence) {
            return new CertificateStatusEntry((EncodableSequence)obj);
        }
        throw new System.ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
    }
    public OctetStringWrapper CertId {
        get {
            return certReqId;
        }
    }
    public ArgumentSet Status {
        get {
            return status;
        }
    }
    public CertificateRecipients RevocationInfo {
        get {
            return revocationInfo;
        }
    }
    /// <summary>
    /// Writes the two required fields first, then the optional ones through AddRangeNonNull. This
    /// keeps the order the sequence constructor reads back.
    /// </summary>
    public override PdfObject GetContent() {
        ItemList items = new ItemList(new AsnEncodable[] { certReqId, status });
        items.AddRangeNonNull(new AsnEncodable[] { revocationInfo });
        items.AddRangeNonNull(new AsnEncodable[] { responseInfo });
        return new DerSequence(items);
    }
}
/// <summary>
/// Repackages the entries of a tar document as a 7z archive, with optional AES encryption.
/// </summary>
internal sealed class SevenZipConverter : ConverterBase2 {
    /// <summary>
    /// Built by ConversionJob.PairFileTypes from lhp.CanLoad and a one-element list holding SevenZ.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(lhp.CanLoad, (System.Collections.Generic.IEnumerable<GalnoRas.Conversion.FileTypes.FileType>)new GalnoRas.Conversion.FileTypes.FileType[]{GalnoRas.Conversion.FileTypes.CompressionFileType.SevenZ});
    /// <summary>
    /// The document must be a TarDocument, or the cast throws. A null or empty password leaves
    /// encryption null, and null is passed for the compression settings as well.
    /// </summary>
    protected override void WriteOutput(IConvertibleDocument document, System.IO.Stream output, System.Threading.CancellationToken cancellationToken = default) {
        Aspose.Zip.SevenZip.SevenZipArchive archive;
        GalnoRas.Conversion.Options.Convert.CompressionQuavaLioptions options;
        Aspose.Zip.Saving.SevenZipAESEncryptionSettings encryption;
        System.IO.MemoryStream entryStream;
        TarDocument tar = (TarDocument)document;
        options = (GalnoRas.Conversion.Options.Convert.CompressionQuavaLioptions)GetQuavaLioptions();
        encryption = null;
        if (!string.IsNullOrEmpty(options.Password)) {
            encryption = new Aspose.Zip.Saving.SevenZipAESEncryptionSettings(options.Password);
        }
        archive = LoaderFactory2.Create7ZipArchiveWithSettings(new Aspose.Zip.Saving.SevenZipEntrySettings((Aspose.Zip.Saving.SevenZipCompressionSettings)null, encryption));
        try {
            foreach (Aspose.Zip.Tar.TarEntry entry in tar.brsy().Entries) {
                // Files are extracted whole into memory and rewound to 0 so CreateEntry reads them
                // from the start. Directories become empty entries whose name ends in "/".
                if (!entry.IsDirectory) {
                    entryStream = new System.IO.MemoryStream();
                    entry.Extract(entryStream);
                    entryStream.Position = 0;
                    archive.CreateEntry(entry.Name, entryStream, (Aspose.Zip.Saving.SevenZipEntrySettings)null);
                } else {
                    archive.CreateEntry(entry.Name + "/", System.IO.Stream.Null, (Aspose.Zip.Saving.SevenZipEntrySettings)null);
                }
            }
            archive.Save(output);
        } finally {
            if (archive != null) {
                archive.Dispose();
            }
        }
    }
}
/// <summary>
/// Copies selected worksheets of an input workbook into a new workbook and returns it as a stream.
/// </summary>
internal sealed class CellsWorkbookConverter : IStreamTransform {
    public System.IO.Stream Transform(System.IO.Stream input, ShardLayout layout) {
        WorkbookDocument target = default;
        WorkbookDocument source;
        Aspose.Cells.Worksheet sheet;
        WorkbookLoadRequest request = new WorkbookLoadRequest(layout.GetPayload(), layout.GetName(), false);
        source = new WorkbookDocument(input, request, true);
        try {
            target = new WorkbookDocument(true);
            try {
                // The new workbook's default sheets are cleared so the result holds only copies,
                // in the order GetShardIds returns them. Ids are 1-based, so id 1 copies source
                // sheet 0, and a repeated id copies the same sheet twice.
                target.resource.Worksheets.Clear();
                foreach (int id in layout.GetShardIds()) {
                    sheet = source.resource.Worksheets[id - 1];
                    int index;
                    index = target.resource.Worksheets.Add(sheet.Type);
                    target.resource.Worksheets[index].Copy(sheet);
                }
                // TrimWorksheets runs on the copies before SaveWorkbookToStream writes them using
                // the layout's payload. The stream is created before the finally blocks dispose
                // target and then source.
                WorkbookTrimmer.TrimWorksheets(target.resource);
                return WorkbookTrimmer.SaveWorkbookToStream(target.resource, layout.GetPayload());
            } finally {
                ((System.IDisposable)target).Dispose();
            }
        } finally {
            ((System.IDisposable)source).Dispose();
        }
    }
}
