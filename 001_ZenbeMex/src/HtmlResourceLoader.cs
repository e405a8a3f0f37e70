/// <summary>
/// Loads a document from a stream that a RecordParser5 reads. PrepareSource advances past the
/// header. LoadContent then pre-filters the raw data into a list of byte arrays, decodes the first
/// entry into HTML fragments and inserts each fragment into the document. While that HTML loads,
/// this object answers resource requests. Image URIs are resolved through the parser's resource
/// table, and embedded URIs through the remaining list entries. LoadContent must have run before an
/// embedded URI is resolved, because the list is filled there.
/// </summary>
internal sealed class HtmlResourceLoader : DocumentPatcher, ZenbeMex.Loading.IResourceLoadingCallback {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly RecordParser5 parser;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.List<byte[]> resources;
    internal HtmlResourceLoader(System.IO.Stream stream, ZenbeMex.Document document) : base(document) {
        parser = new RecordParser5(stream);
    }
    /// <summary>
    /// Both URI kinds carry a 1-based index, so index 1 maps to entry 0. Every path returns
    /// UserProvided, with null data when the prefix does not match, when the index is invalid or
    /// when no entry exists.
    /// </summary>
    public override ZenbeMex.Loading.ResourceLoadingAction ResourceLoading(ZenbeMex.Loading.ResourceLoadingArgs args) {
        if (IsImageUri(args.Uri)) {
            int imageIndex = GetImageIndex(args.Uri);
            if (imageIndex > 0) {
                byte[] image = ReadImage(imageIndex - 1);
                if (image != null) {
                    args.SetData(image);
                    return ZenbeMex.Loading.ResourceLoadingAction.UserProvided;
                }
            }
        }
        if (IsEmbeddedUri(args.Uri)) {
            int resourceIndex = GetEmbeddedIndex(args.Uri);
            if (resourceIndex > 0) {
                byte[] resource = GetResource(resourceIndex - 1);
                if (resource != null) {
                    args.SetData(resource);
                    return ZenbeMex.Loading.ResourceLoadingAction.UserProvided;
                }
            }
        }
        args.SetData(null);
        return ZenbeMex.Loading.ResourceLoadingAction.UserProvided;
    }
    protected override void PrepareSource() {
        parser.AdvanceHeader();
    }
    protected override void LoadContent() {
        byte[] raw = parser.dwhm();
        resources = parser.ApplyPreFilters(raw);
        // The first entry holds the encoded strings and is removed. The entries left then line up
        // with the embedded index minus one, so embedded index 1 reads what was originally the
        // second entry.
        byte[] stringData = resources[0];
        resources.RemoveAt(0);
        string[] fragments = parser.DecodeStrings(stringData, true);
        ZenbeMex.DocumentBuilder builder = new ZenbeMex.DocumentBuilder(GetDocument());
        ResourceLoader3 resourceLoader = new ResourceLoader3(this, GetDocument().WarningCallback);
        // Each fragment is inserted in array order through the same builder and resource loader.
        foreach (string fragment in fragments) {
            InsertHtml(fragment, builder, resourceLoader);
        }
    }
    protected override byte[] ReadImage(int index) {
        // Maps the zero-based image index to a table entry, using the current header when the
        // parser has one and the resource info otherwise. The result is null when crod rejects
        // that entry.
        int entry = (CurrentHeader() != null ? CurrentHeader() : GetResourceInfo()).eywd(index);
        if (!GetResourceTable().crod(entry)) {
            return null;
        }
        return GetResourceTable().crod(GetRecordReader(), entry);
    }
    private static void InsertHtml(string html, ZenbeMex.DocumentBuilder builder, ResourceLoader3 resourceLoader) {
        // Each call builds a fresh loader with exportHiddenText on, and inserts with no
        // HtmlInsertOptions.
        HtmlLoader loader = new HtmlLoader(new ExportOptions3(){exportHiddenText = true}, ZenbeMex.LoadFormat.Html, resourceLoader);
        loader.bvyw(html, builder, ZenbeMex.HtmlInsertOptions.None, false);
    }
    private byte[] GetResource(int index) {
        // An index past the list end gives null instead of an exception.
        if (index < 0 || index >= resources.Count) {
            return null;
        }
        return resources[index];
    }
    private static bool IsImageUri(string uri) {
        return uri.StartsWith(StringTable2.Lookup(-2076252353), System.StringComparison.Ordinal);
    }
    private static int GetImageIndex(string uri) {
        // The four characters at offsets 13 to 16 hold the encoded index, so at least 17
        // characters are needed; a 16-character URI gives -1. A failed decode or a value of zero
        // or less also gives -1, which the caller treats as no match.
        if (uri.Length < 17) {
            return -1;
        }
        int index;
        if (!Base32Codec.TryDecode(uri.Substring(13, 4), out index)) {
            return -1;
        }
        if (index <= 0) {
            return -1;
        }
        return index;
    }
    private static bool IsEmbeddedUri(string uri) {
        return uri.StartsWith(StringTable2.Lookup(-2076252381), System.StringComparison.Ordinal);
    }
    private static int GetEmbeddedIndex(string uri) {
        // Same layout one character earlier: the index sits at offsets 12 to 15, so at least 16
        // characters are needed.
        if (uri.Length < 16) {
            return -1;
        }
        int index;
        if (!Base32Codec.TryDecode(uri.Substring(12, 4), out index)) {
            return -1;
        }
        if (index <= 0) {
            return -1;
        }
        return index;
    }
    [System.Runtime.CompilerServices.SpecialName]
    protected override HeaderInfo2 GetResourceInfo() {
        return parser.dwhr();
    }
    private RecordReader5 GetRecordReader() {
        return parser.dwhp();
    }
    private ResourceTable2 GetResourceTable() {
        return parser.dwhq();
    }
    private HeaderInfo2 CurrentHeader() {
        return parser.GetCurrentHeader();
    }
}
