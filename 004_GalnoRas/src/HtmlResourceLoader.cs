/// <summary>
/// Holds a mix of internal helpers. WhiteSpace is a CSS keyword value type, and PngXmpWriter reads
/// and writes the XMP iTXt chunk of a PNG through the chunk list and stream of its base reader.
/// TableBodyElement, TableCellTagWriter and PdfImageWatermarkRenderer2 build HTML table nodes, PDF
/// table-cell tag attributes and PDF image watermarks. The smaller types cover certificate-chain
/// checking, file-type detection with fallbacks, list and StringBuilder helpers, a PDF signature
/// document holder, and a loader that keeps the resource lists of an editable document.
/// </summary>
internal struct WhiteSpace : IValueItem, ICssValue, System.IEquatable<IValueItem>, System.IEquatable<WhiteSpace> {
    public const string Name = "white-space";
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte value;
    private WhiteSpace(byte a) {
        value = a;
    }
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly WhiteSpace Normal = new WhiteSpace(0);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly WhiteSpace NoWrap = new WhiteSpace(1);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly WhiteSpace Pre = new WhiteSpace(2);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly WhiteSpace PreWrap = new WhiteSpace(3);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly WhiteSpace PreLine = new WhiteSpace(4);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly WhiteSpace Inherit = new WhiteSpace(5);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly WhiteSpace Initial = new WhiteSpace(6);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly WhiteSpace Unset = new WhiteSpace(7);
    [System.Runtime.CompilerServices.SpecialName]
    public string PropertyName() {
        return Name;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsValid() {
        return true;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public CssValueKind Kind() {
        return CssValueKind.Keyword;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsNormal() {
        return value == 0;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsGlobalKeyword() {
        // True only for indexes 5, 6 and 7 (inherit, initial, unset). For example, Pre has index 2
        // and gives false.
        if (value >= 5) {
            return value <= 7;
        }

        return false;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string Keyword() {
        switch (value) {
        default:
            break;
        case 0:
            return "normal";
        case 1:
            return "nowrap";
        case 2:
            return "pre";
        case 3:
            return "pre-wrap";
        case 4:
            return "pre-line";
        case 5:
            return "inherit";
        case 6:
            return "initial";
        case 7:
            return "unset";
        }
        // Only an index outside 0 to 7 falls through the switch to this exception.
        throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", (object)value));
    }
    /// <summary>
    /// Pairs the property name with the current keyword and lets HtmlSerializer format the
    /// declaration with the given attributes. WriteCss below does the same but writes to a
    /// TextWriter, so the two stay consistent.
    /// </summary>
    public string ToCssString(IStringAttributes a) {
        string name = Name;
        string text = Keyword();
        IStringAttributes text2 = a;
        return HtmlSerializer.FormatCssDeclaration(name, text, text2);
    }
    public void WriteCss(IStringAttributes a, System.IO.TextWriter b) {
        string name = Name;
        string text = Keyword();
        IStringAttributes text2 = a;
        System.IO.TextWriter text3 = b;
        HtmlSerializer.WriteCssDeclaration(name, text, text2, text3);
    }
    public bool Equals(WhiteSpace a) {
        return value == a.value;
    }
    bool System.IEquatable<IValueItem>.Equals(IValueItem a) {
        // Goes through the object overload, so a null item or any other IValueItem type compares
        // as false instead of throwing.
        return Equals((object)a);
    }
    public override bool Equals(object a) {
        if (Validator.IsNull(a)) {
            return false;
        }
        if (!(a is WhiteSpace)) {
            return false;
        }

        return Equals((WhiteSpace)a);
    }
    public override int GetHashCode() {
        // Hashes only the keyword index, so equal values always give equal hashes.
        return value.GetHashCode();
    }
    public static bool operator ==(WhiteSpace a, WhiteSpace b) {
        return a.Equals(b);
    }
    public static bool operator !=(WhiteSpace a, WhiteSpace b) {
        return !a.Equals(b);
    }
    /// <summary>
    /// Matches ordinal and case-insensitive, so "PRE-WRAP" gives PreWrap. Only the five non-global
    /// keywords are recognised; "inherit", "initial", "unset", unknown text and null all give a
    /// null result.
    /// </summary>
    public static System.Nullable<WhiteSpace> TryFromKeyword(string a) {
        if ("normal".Equals(a, System.StringComparison.OrdinalIgnoreCase)) {
            return new System.Nullable<WhiteSpace>(Normal);
        }
        if ("nowrap".Equals(a, System.StringComparison.OrdinalIgnoreCase)) {
            return new System.Nullable<WhiteSpace>(NoWrap);
        }
        if ("pre".Equals(a, System.StringComparison.OrdinalIgnoreCase)) {
            return new System.Nullable<WhiteSpace>(Pre);
        }
        if ("pre-wrap".Equals(a, System.StringComparison.OrdinalIgnoreCase)) {
            return new System.Nullable<WhiteSpace>(PreWrap);
        }
        if ("pre-line".Equals(a, System.StringComparison.OrdinalIgnoreCase)) {
            return new System.Nullable<WhiteSpace>(PreLine);
        }
        return default(System.Nullable<WhiteSpace>);
    }
}
/// <summary>
/// Finds the XMP packet as the first iTXt chunk whose keyword reads "XML:com.adobe.xmp", using the
/// chunk headers from ReadChunks and the stream from ActiveStream.
/// </summary>
internal sealed class PngXmpWriter : PngMetadataReader, IXmpHolder {
    public GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper XmpPacket() {
        return ReadXmpPacket();
    }
    public bool HasXmpPacket() {
        return FindXmpChunk() != null;
    }
    public void SetXmpPacket(GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper a) {
        GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper xmpPacketWrapper = a;
        // A null packet throws here, before any chunk is read.
        Guard.ThrowIfNull((object)xmpPacketWrapper, "package", "Package could not be null");
        // An empty chunk list makes list[0] throw ArgumentOutOfRangeException before the IHDR
        // check runs.
        System.Collections.Generic.List<RecordHeader6> list = ReadChunks();
        RecordHeader6 header = list[0];
        if (header.GetLabel() != "IHDR") {
            throw new GalnoRas.Metadata.Exceptions.InvalidFormatException("The IHDR chunk is missing");
        }

        // Any existing XMP chunk is handed to WriteChunkEntry before the new one is written.
        RecordHeader6 xmpChunk = FindXmpChunk(list);
        if (xmpChunk != null) {
            WriteChunkEntry(xmpChunk);
        }

        // The new chunk goes right after IHDR, at IHDR's offset plus its size with entries.
        WriteChunk(header.GetOffset() + header.GetSizeWithEntries(), "iTXt", SerializeXmp(a));
    }
    /// <summary>
    /// Returns true only when an XMP chunk exists, and in that case it also passes that chunk to
    /// WriteChunkEntry.
    /// </summary>
    public bool IsXmpDirty() {
        RecordHeader6 chunk = FindXmpChunk();
        if (chunk == null) {
            return false;
        }

        WriteChunkEntry(chunk);
        return true;
    }
    /// <summary>
    /// Builds the iTXt payload: the 17-character keyword, five zero bytes, then the XMP text.
    /// </summary>
    private byte[] SerializeXmp(GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper a) {
        byte[] result;
        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream()) {
            GetConverter().arhb((System.IO.Stream)memoryStream, "XML:com.adobe.xmp");
            // Following the PNG iTXt layout, these bytes are the keyword terminator, an
            // uncompressed flag, compression method 0, an empty language-tag terminator and an
            // empty translated-keyword terminator.
            memoryStream.WriteByte(0);
            memoryStream.WriteByte(0);
            memoryStream.WriteByte(0);
            memoryStream.WriteByte(0);
            memoryStream.WriteByte(0);
            GetConverter().arhb((System.IO.Stream)memoryStream, a.GetXmpRepresentation());
            byte[] result2 = memoryStream.ToArray();
            result = result2;
        }

        return result;
    }
    private GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper ReadXmpPacket() {
        RecordHeader6 chunk = FindXmpChunk();
        if (chunk != null) {
            // Skips the 17-character keyword and the five header bytes written by SerializeXmp, 22
            // bytes in all. An entry count of 1022 therefore reads 1000 bytes of XMP.
            ActiveStream().Seek(chunk.GetTotalSize() + 17L + 5L, System.IO.SeekOrigin.Begin);
            int length = chunk.GetEntryCount() - 17 - 5;
            byte[] data = GetConverter().arhc(ActiveStream(), length);
            XmpPacketLoader loader = new XmpPacketLoader(data);
            return loader.GetPacketWrapper();
        }

        return null;
    }
    /// <summary>
    /// Seeks to each chunk's GetTotalSize position in turn. For iTXt chunks, it reads 17 characters
    /// only if more than 17 bytes remain, and returns the first chunk whose keyword matches, or
    /// null. The stream position is left wherever the last check put it.
    /// </summary>
    private RecordHeader6 FindXmpChunk(System.Collections.Generic.List<RecordHeader6> a) {
        using (System.Collections.Generic.List<RecordHeader6>.Enumerator enumerator = a.GetEnumerator()) {
            while (enumerator.MoveNext()) {
                RecordHeader6 current = enumerator.Current;
                ActiveStream().Seek(current.GetTotalSize(), System.IO.SeekOrigin.Begin);
                if (!(current.GetLabel() == "iTXt")) {
                    continue;
                }

                if (ActiveStream().Position + 17L < ActiveStream().Length && GetConverter().arhc(ActiveStream(), 17) == "XML:com.adobe.xmp") {
                    return current;
                }
            }
        }

        return null;
    }
    private RecordHeader6 FindXmpChunk() {
        System.Collections.Generic.List<RecordHeader6> a = ReadChunks();
        return FindXmpChunk(a);
    }
}
/// <summary>
/// Holds a tbody node whose element children must be table rows. Text children are refused by
/// throwing.
/// </summary>
internal sealed class TableBodyElement : ParentElement {
    public const string TagName = "tbody";
    [System.Runtime.CompilerServices.SpecialName]
    public override string __nf4deaff15f475253b420a0a0() {
        return TagName;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override ElementCategory GetNodeType() {
        return ElementCategory.None;
    }
    [System.Runtime.CompilerServices.SpecialName]
    protected internal override ElementCategory ContentCategory() {
        return ElementCategory.None;
    }
    public override ErrorMessage ValidateChild<T>(T a) {
        T arg = a;
        // A null child throws ArgumentNullException instead of returning an error message.
        if (ValueValidator.IsNull((object)arg)) {
            throw new System.ArgumentNullException("childElement");
        }

        T val = a;
        // Compares the exact runtime type, so a type derived from TableRowElement is also rejected
        // with a message naming its tag.
        if (val.GetType() != typeof(TableRowElement)) {
            return new ErrorMessage(string.Format("Only TR element can be added as child to the TBODY element, but not the specified '{0}' element", (object)val.__nf4deaff15f475253b420a0a0()));
        }

        return ErrorMessage.Empty;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool AcceptsChildren() {
        return false;
    }
    public override ParentElement AppendText(string a) {
        throw new System.InvalidOperationException("This operation is permitted - TBODY element cannot have child text nodes");
    }
    public override ParentElement InsertText(string a) {
        throw new System.InvalidOperationException("This operation is permitted - TBODY element cannot have child text nodes");
    }
    /// <summary>
    /// Copies every attribute (the null list excludes none) into a new tbody; children are not
    /// copied here.
    /// </summary>
    protected internal override CssNodeBase CloneNode() {
        TableBodyElement clone = new TableBodyElement();
        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), (string[])null);
        return clone;
    }
    public System.Collections.Generic.List<TableRowElement> GetRows() {
        // Sizes the list for all element children, then trims it after filtering. The rows keep
        // the order that Elements returns.
        System.Collections.Generic.List<TableRowElement> list = new System.Collections.Generic.List<TableRowElement>(ElementChildCount());
        foreach (CssNodeBase item in Elements()) {
            if (item is TableRowElement row && row != null) {
                list.Add(row);
            }
        }

        list.TrimExcess();
        return list;
    }
}
/// <summary>
/// Passes cached comparison, document-info and metadata-reader instances to the base, and registers
/// a cached PdfDocumentLoader3 through agbk. The loaded PDF document is kept in a plain field
/// behind a getter and a setter.
/// </summary>
internal sealed class PdfSignatureDocument : DocumentInfoProcess, ISignatureHandler2 {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private DraneZo.Document pdfDocument;
    internal PdfSignatureDocument(GalnoRas.Signature.SignatureSettings a) : base(TypeCache<ComparisonCacheHolder>.GetOrCreate(), TypeCache<PdfDocumentInfoProvider>.GetOrCreate(), TypeCache<PdfMetadataReader2>.GetOrCreate(), a) {
        agbk((IDocumentLoader2)TypeCache<PdfDocumentLoader3>.GetOrCreate());
    }
    [System.Runtime.CompilerServices.SpecialName]
    public DraneZo.Document PdfDocument() {
        return pdfDocument;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void PdfDocument(DraneZo.Document a) {
        pdfDocument = a;
    }
}
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
internal static class CollectionHelpers {
    internal static T FirstItemOrDefault<T>(System.Collections.Generic.List<T> a) {
        // A null list throws ArgumentNullException. An empty list gives default(T), such as null
        // for reference types or 0 for int.
        _ = (object)a ?? throw new System.ArgumentNullException();
        if (a.Count <= 0) {
            return default(T);
        }

        return a[0];
    }
    internal static bool HasItems<T>(System.Collections.Generic.List<T> a) {
        // Throws on a null list, so null is never treated as simply empty.
        _ = (object)a ?? throw new System.ArgumentNullException();
        return a.Count != 0;
    }
    /// <summary>
    /// Appends b from index c to its end. For "stylesheet" with c = 5 it appends "sheet"; c equal
    /// to b.Length appends nothing.
    /// </summary>
    internal static System.Text.StringBuilder AppendSubstring(System.Text.StringBuilder a, string b, int c) {
        return a.Append(b, c, b.Length - c);
    }
}
/// <summary>
/// Acts as a writer whose only check is the certificate chain. WriteTo always returns null.
/// </summary>
internal sealed class ConditionValidator : IWriter {
    protected IRuleChecker validator;
    public ConditionValidator(IRuleChecker a) {
        validator = a;
    }
    public void Write(CertificateChain a) {
        // Any false result from the rule checker becomes ErrorWrapper with
        // CertificateValidationFailed; success returns without output.
        if (!validator.Validate(a.GetCertificates())) {
            throw new ErrorWrapper(ErrorCode.CertificateValidationFailed);
        }
    }
    public InputItem WriteTo(ItemBundle a) {
        return null;
    }
}
internal sealed class DateFormatOptions : EnumValueInterpreter3<int> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.Dictionary<int, string> names = new System.Collections.Generic.Dictionary<int, string>(){ { 0, "Off" }, { 1, "Date" }, { 2, "Date & Time" } };
}
/// <summary>
/// Applies an image watermark to a PDF page either once or at each computed tile point. imageCache
/// keeps, per renderer instance, the XImage first added for each watermark so later placements
/// reuse it.
/// </summary>
internal sealed class PdfImageWatermarkRenderer2 : WatermarkRendererBase, IWatermarkApplier2<GalnoRas.Watermark.Watermarks.ImageWatermark, GalnoRas.Watermark.Contents.Pdf.PdfPage>, IWatermarkApplierBase {
    private readonly System.Collections.Generic.Dictionary<GalnoRas.Watermark.Watermarks.ImageWatermark, DraneZo.XImage> imageCache = new System.Collections.Generic.Dictionary<GalnoRas.Watermark.Watermarks.ImageWatermark, DraneZo.XImage>();
    public PdfImageWatermarkRenderer2() {
    }
    public void __nb20b65e63aa5abcc5397e30f(GalnoRas.Watermark.Watermarks.ImageWatermark a, GalnoRas.Watermark.Contents.Pdf.PdfPage b, SettingsCollection c) {
        // With tiling, the page size and the image size (converted from pixels to points) go to
        // ComputeTilePoints along with the current rotation.
        if (a.TileOptions != null) {
            GalnoRas.Watermark.Watermarks.TileOptions tileOptions = a.TileOptions;
            double width = b.Width;
            double height = b.Height;
            DoublePoint options = a.CreateOptions();
            double width2 = UnitConverter6.PixelsToPoints(options.GetY());
            DoublePoint options2 = a.CreateOptions();
            using (System.Collections.Generic.IEnumerator<Position2> enumerator = WatermarkTiler.ComputeTilePoints(tileOptions, width, height, width2, UnitConverter6.PixelsToPoints(options2.GetX()), a.RotateAngle, true).GetEnumerator()) {
                while (enumerator.MoveNext()) {
                    Position2 current = enumerator.Current;
                    // Each tile writes its position into the watermark itself, so after the loop X
                    // and Y hold the last tile's position.
                    a.X = current.GetX();
                    a.Y = current.GetY();
                    // A tile without a Z value keeps whatever rotation is current, including one
                    // set by an earlier tile.
                    if (current.GetZ().HasValue) {
                        a.RotateAngle = current.GetZ().Value;
                    }

                    ApplySingle(a, b, c);
                }
            }
        } else {
            ApplySingle(a, b, c);
        }
    }
    /// <summary>
    /// Builds one artifact: it sets empty formatted text, lets ageu configure the artifact from the
    /// watermark, adds it to the page's artifacts, and attaches the image. It then draws the image
    /// in the form, sets its box and rotation matrix, adds it to the page and records a result.
    /// </summary>
    private void ApplySingle(GalnoRas.Watermark.Watermarks.ImageWatermark a, GalnoRas.Watermark.Contents.Pdf.PdfPage b, SettingsCollection c) {
        using (DraneZo.WatermarkArtifact watermarkArtifact = new DraneZo.WatermarkArtifact()) {
            ((DraneZo.Artifact)watermarkArtifact).SetText(new DraneZo.Facades.FormattedText());
            WatermarkRendererBase.ageu(watermarkArtifact, a);
            b.GetAsposePage().Artifacts.Add((DraneZo.Artifact)watermarkArtifact);
            string text;
            // Lookup uses the watermark's own equality and hash. A cached image is added through
            // AddUniqueImage, while a first use adds the decoded image and caches the stored
            // XImage.
            if (imageCache.ContainsKey(a)) {
                text = ImageNameHelper.AddUniqueImage(((DraneZo.Artifact)watermarkArtifact).Form.Resources.Images, imageCache[a]);
            } else {
                text = ((DraneZo.Artifact)watermarkArtifact).Form.Resources.Images.Add(a.GetImage().bzhz());
                imageCache.Add(a, ((DraneZo.Artifact)watermarkArtifact).Form.Resources.Images[text]);
            }

            ((DraneZo.BaseOperatorCollection)((DraneZo.Artifact)watermarkArtifact).Form.Contents).Clear();
            DraneZo.XImage xImage = ((DraneZo.Artifact)watermarkArtifact).Form.Resources.Images[text];
            DraneZo.Rectangle rectangle = new DraneZo.Rectangle(0.0, 0.0, (double)xImage.Width, (double)xImage.Height, true);
            // In PDF an image is drawn into the unit square, so this matrix scales it to its pixel
            // size. A 200×100 image gives Matrix(200, 0, 0, 100, 0, 0) with no translation.
            DraneZo.Matrix matrix = new DraneZo.Matrix(rectangle.Width, 0.0, 0.0, rectangle.Height, 0.0, 0.0);
            PdfWatermarkHelper.AppendFormXObject(((DraneZo.Artifact)watermarkArtifact).Form, matrix, text);
            ((DraneZo.Artifact)watermarkArtifact).Form.BBox = rectangle;
            WatermarkBase2 watermark = a.BuildResult(new PdfPageSizeAdapter(b));
            // Gives the built watermark the image size converted from pixels to points before the
            // rotation matrix is computed from it.
            watermark.bnyg(new DoublePoint(UnitConverter6.PixelsToPoints(rectangle.Width), UnitConverter6.PixelsToPoints(rectangle.Height)));
            ((DraneZo.Artifact)watermarkArtifact).Form.Matrix = PdfWatermarkHelper.ComputeRotationMatrix(watermark, rectangle.Width, rectangle.Height, b);
            b.AddArtifact((DraneZo.Artifact)watermarkArtifact);
            // Records an absolute-aligned result at the watermark's current X and Y with the
            // unconverted image width and height.
            a.GetResults().Add(WatermarkResultFactory.CreateWatermarkResult(a, b.GetPageLimit(), WatermarkAlignment.Absolute, a.X, a.Y, rectangle.Width, rectangle.Height, GalnoRas.Watermark.Watermarks.Results.WatermarkPosition.Default));
        }
    }
    public void ApplyTo(GalnoRas.Watermark.Watermark a, GalnoRas.Watermark.Contents.ContentPart b, SettingsCollection c) {
        // A watermark that is not an ImageWatermark, or a part that is not a PdfPage, throws
        // InvalidCastException here.
        __nb20b65e63aa5abcc5397e30f((GalnoRas.Watermark.Watermarks.ImageWatermark)a, (GalnoRas.Watermark.Contents.Pdf.PdfPage)b, c);
    }
}
/// <summary>
/// Writes the tagged-PDF attribute dictionary /A for one table cell, with owner /Table, an optional
/// /Scope and any span that is not 1.
/// </summary>
internal sealed class TableCellTagWriter : PdfStructureElement {
    private readonly FlagsNode cell;
    public TableCellTagWriter(FormFieldContext a, FlagsNode b) : base(a, DocumentPaths.GetCellPath(b)) {
        cell = b;
    }
    protected override void WriteBody(PdfWriter a) {
        string text = GetScope();
        // A 1×1 cell with no scope writes nothing. With anml 2, anmm 1 and no scope, only /ColSpan
        // 2 is written.
        if (text != null || (cell.anml != 1 || cell.anmm != 1)) {
            a.caws("/A ");
            a.caww();
            a.cawu("/O", "/Table");
            if (text != null) {
                a.cawu("/Scope", text);
            }

            if (cell.anml != 1) {
                a.caws("/ColSpan", cell.anml);
            }

            if (cell.anmm != 1) {
                a.caws("/RowSpan", cell.anmm);
            }

            a.cawx();
        }
    }
    /// <summary>
    /// Both enabled and strict give /Both, only enabled gives /Column, only strict gives /Row, and
    /// neither gives null so no /Scope is written.
    /// </summary>
    private string GetScope() {
        if (cell.enabled && cell.strict) {
            return "/Both";
        }
        if (cell.enabled) {
            return "/Column";
        }
        if (cell.strict) {
            return "/Row";
        }

        return null;
    }
}
internal static class FileTypeDetector12 {
    /// <summary>
    /// Tries FileFormatDetector first and returns its result unless it is Unknown. It then asks the
    /// three detectors in list order, stops at the first known type, and returns Unknown if all
    /// fail.
    /// </summary>
    public static GalnoRas.Conversion.FileTypes.FileType DetectFileType(System.IO.Stream a) {
        System.Collections.Generic.List<IFileTypeDetector2> list = new System.Collections.Generic.List<IFileTypeDetector2>(){ new StreamFileTypeDetector(), new cxe(), new GisFileTypeDetector() };
        GalnoRas.Conversion.FileTypes.FileType fileType = DetectByFormat(a);
        if ((GalnoRas.Conversion.Contracts.Enumeration)fileType != (GalnoRas.Conversion.Contracts.Enumeration)GalnoRas.Conversion.FileTypes.FileType.Unknown) {
            return fileType;
        }
        foreach (IFileTypeDetector2 item in list) {
            fileType = item.DetectFileType(a);
            if ((GalnoRas.Conversion.Contracts.Enumeration)fileType != (GalnoRas.Conversion.Contracts.Enumeration)GalnoRas.Conversion.FileTypes.FileType.Unknown) {
                break;
            }
        }

        return fileType;
    }
    private static GalnoRas.Conversion.FileTypes.FileType DetectByFormat(System.IO.Stream a) {
        FileFormatDetector detector = new FileFormatDetector();
        DocumentFormat2 format = detector.Detect(new StreamSource(a));
        // Looks up the detected format's string form, lowercased, as an extension; a format
        // printing as "Pdf" is looked up as "pdf".
        return GalnoRas.Conversion.FileTypes.FileType.FromExtension(string.Format("{0}", (object)format).ToLowerInvariant());
    }
}
/// <summary>
/// Keeps the Css, Images and AllResources lists that the document returns at construction, so
/// resources added to them are added to the lists the document returned.
/// </summary>
internal sealed class HtmlResourceLoader : ZenbeMex.Loading.IResourceLoadingCallback {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly GalnoRas.Editor.EditableDocument document;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.List<GalnoRas.Editor.HtmlCss.Resources.Textual.CssText> cssResources;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.List<GalnoRas.Editor.HtmlCss.Resources.Images.IImageResource> imageResources;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.List<GalnoRas.Editor.HtmlCss.Resources.IHtmlResource> allResources;
    internal HtmlResourceLoader(GalnoRas.Editor.EditableDocument a) {
        document = a;
        cssResources = document.Css;
        imageResources = document.Images;
        allResources = document.AllResources;
    }
    /// <summary>
    /// Reference wrapper around one mutable string, so a single object can carry a string that is
    /// set or read later.
    /// </summary>
    private sealed class ResourceHolder {
        public string Value;
    }
}
