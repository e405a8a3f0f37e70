/// <summary>
/// Parses and models pieces of several document formats: an OpenType OS/2 table read field by field
/// from a TrueType reader, a BMP device-independent bitmap header, and an ASN.1
/// semantics-information structure that can be decoded from or encoded to a sequence. Other types
/// plug into document pipelines: an HTML em element, a saver that runs a signature operation's save
/// through its host with logging and progress, a OneNote loader that checks encryption and sets up
/// the library's shared default font subsystem, a SmartArt builder, a page writer and a locator for
/// a layout's body node. The remaining types are small value holders and a label table. Apart from
/// the OneNote loader's static lock and the library-wide font subsystem it guards, the types keep
/// only per-instance state.
/// </summary>
internal sealed class OS2Table : SizedRecordCodec {
    private ushort version;
    private short xAvgCharWidth;
    private GalnoRas.Metadata.Formats.Font.OpenTypeWeight weightClass;
    private GalnoRas.Metadata.Formats.Font.OpenTypeWidth widthClass;
    private GalnoRas.Metadata.Formats.Font.OpenTypeLicensingRights licensingRights;
    private short subscriptXSize;
    private short subscriptYSize;
    private short subscriptXOffset;
    private short subscriptYOffset;
    private short superscriptXSize;
    private short superscriptYSize;
    private short superscriptXOffset;
    private short superscriptYOffset;
    private short strikeoutSize;
    private short strikeoutPosition;
    private short familyClass;
    private byte panose;
    private uint unicodeRange1;
    private uint unicodeRange2;
    private uint unicodeRange3;
    private uint unicodeRange4;
    private string vendorId;
    private ushort selection;
    private ushort firstCharIndex;
    private ushort lastCharIndex;
    public ushort Version() {
        return version;
    }
    private void SetVersion(ushort value) {
        version = value;
    }
    public short XAvgCharWidth() {
        return xAvgCharWidth;
    }
    private void SetXAvgCharWidth(short value) {
        xAvgCharWidth = value;
    }
    public GalnoRas.Metadata.Formats.Font.OpenTypeWeight WeightClass() {
        return weightClass;
    }
    private void SetWeightClass(GalnoRas.Metadata.Formats.Font.OpenTypeWeight value) {
        weightClass = value;
    }
    public GalnoRas.Metadata.Formats.Font.OpenTypeWidth WidthClass() {
        return widthClass;
    }
    private void SetWidthClass(GalnoRas.Metadata.Formats.Font.OpenTypeWidth value) {
        widthClass = value;
    }
    public GalnoRas.Metadata.Formats.Font.OpenTypeLicensingRights LicensingRights() {
        return licensingRights;
    }
    private void SetLicensingRights(GalnoRas.Metadata.Formats.Font.OpenTypeLicensingRights value) {
        licensingRights = value;
    }
    public short SubscriptXSize() {
        return subscriptXSize;
    }
    private void SetSubscriptXSize(short value) {
        subscriptXSize = value;
    }
    public short SubscriptYSize() {
        return subscriptYSize;
    }
    private void SetSubscriptYSize(short value) {
        subscriptYSize = value;
    }
    public short SubscriptXOffset() {
        return subscriptXOffset;
    }
    private void SetSubscriptXOffset(short value) {
        subscriptXOffset = value;
    }
    public short SubscriptYOffset() {
        return subscriptYOffset;
    }
    private void SetSubscriptYOffset(short value) {
        subscriptYOffset = value;
    }
    public short SuperscriptXSize() {
        return superscriptXSize;
    }
    private void SetSuperscriptXSize(short value) {
        superscriptXSize = value;
    }
    public short SuperscriptYSize() {
        return superscriptYSize;
    }
    private void SetSuperscriptYSize(short value) {
        superscriptYSize = value;
    }
    public short SuperscriptXOffset() {
        return superscriptXOffset;
    }
    private void SetSuperscriptXOffset(short value) {
        superscriptXOffset = value;
    }
    public short SuperscriptYOffset() {
        return superscriptYOffset;
    }
    private void SetSuperscriptYOffset(short value) {
        superscriptYOffset = value;
    }
    public short StrikeoutSize() {
        return strikeoutSize;
    }
    private void SetStrikeoutSize(short value) {
        strikeoutSize = value;
    }
    public short StrikeoutPosition() {
        return strikeoutPosition;
    }
    private void SetStrikeoutPosition(short value) {
        strikeoutPosition = value;
    }
    public short FamilyClass() {
        return familyClass;
    }
    private void SetFamilyClass(short value) {
        familyClass = value;
    }
    public byte Panose() {
        return panose;
    }
    private void SetPanose(byte value) {
        panose = value;
    }
    public uint UnicodeRange1() {
        return unicodeRange1;
    }
    private void SetUnicodeRange1(uint value) {
        unicodeRange1 = value;
    }
    public uint UnicodeRange2() {
        return unicodeRange2;
    }
    private void SetUnicodeRange2(uint value) {
        unicodeRange2 = value;
    }
    public uint UnicodeRange3() {
        return unicodeRange3;
    }
    private void SetUnicodeRange3(uint value) {
        unicodeRange3 = value;
    }
    public uint UnicodeRange4() {
        return unicodeRange4;
    }
    private void SetUnicodeRange4(uint value) {
        unicodeRange4 = value;
    }
    public string VendorId() {
        return vendorId;
    }
    private void SetVendorId(string value) {
        vendorId = value;
    }
    public ushort Selection() {
        return selection;
    }
    private void SetSelection(ushort value) {
        selection = value;
    }
    public ushort FirstCharIndex() {
        return firstCharIndex;
    }
    private void SetFirstCharIndex(ushort value) {
        firstCharIndex = value;
    }
    public ushort LastCharIndex() {
        return lastCharIndex;
    }
    private void SetLastCharIndex(ushort value) {
        lastCharIndex = value;
    }
    /// <summary>
    /// The tag is the OpenType table tag "OS/2", four characters including the slash.
    /// </summary>
    public override string GetRecordType() {
        return "OS/2";
    }
    /// <summary>
    /// Reads the table body in layout order, so each call advances the reader, and moving or
    /// dropping any line shifts every later field onto the wrong bytes. The same fields are read
    /// whatever the version value is, and anything the table holds after the last character index
    /// is left unread.
    /// </summary>
    public override void WriteRecordBody(TrueTypeReader reader) {
        SetVersion(reader.ReadUInt16());
        SetXAvgCharWidth(reader.ReadInt16());
        // The raw 16-bit values are cast straight to the enums, so a value that matches no named
        // member is kept as its number rather than rejected.
        SetWeightClass((GalnoRas.Metadata.Formats.Font.OpenTypeWeight)reader.ReadUInt16());
        SetWidthClass((GalnoRas.Metadata.Formats.Font.OpenTypeWidth)reader.ReadUInt16());
        SetLicensingRights((GalnoRas.Metadata.Formats.Font.OpenTypeLicensingRights)reader.ReadUInt16());
        SetSubscriptXSize(reader.ReadInt16());
        SetSubscriptYSize(reader.ReadInt16());
        SetSubscriptXOffset(reader.ReadInt16());
        SetSubscriptYOffset(reader.ReadInt16());
        SetSuperscriptXSize(reader.ReadInt16());
        SetSuperscriptYSize(reader.ReadInt16());
        SetSuperscriptXOffset(reader.ReadInt16());
        SetSuperscriptYOffset(reader.ReadInt16());
        SetStrikeoutSize(reader.ReadInt16());
        SetStrikeoutPosition(reader.ReadInt16());
        SetFamilyClass(reader.ReadInt16());
        // Only the first PANOSE byte is kept; the loop runs for i = 1 through 9 and discards the
        // other nine bytes, so the reader lands on the Unicode range fields ten bytes after the
        // PANOSE start.
        SetPanose(reader.ReadUInt8());
        for (int i = 1; i < 10; i++) {
            reader.ReadUInt8();
        }
        SetUnicodeRange1(reader.ReadUInt32());
        SetUnicodeRange2(reader.ReadUInt32());
        SetUnicodeRange3(reader.ReadUInt32());
        SetUnicodeRange4(reader.ReadUInt32());
        SetVendorId(reader.ReadTag());
        SetSelection(reader.ReadUInt16());
        SetFirstCharIndex(reader.ReadUInt16());
        SetLastCharIndex(reader.ReadUInt16());
    }
}
/// <summary>
/// Represents the HTML em element: it counts as both flow and phrasing content and accepts only
/// phrasing content as children.
/// </summary>
internal sealed class EmphasisElement : ParentElement {
    public const string TagName = "em";
    public override string GetTagName() {
        return TagName;
    }
    public override ElementCategory GetNodeType() {
        return ElementCategory.Flow | ElementCategory.Phrasing;
    }
    protected internal override ElementCategory ContentCategory() {
        return ElementCategory.Phrasing;
    }
    /// <summary>
    /// The clone gets a copy of the attributes with no names excluded, since the exclusion list is
    /// null; no child nodes are added here, so the copy starts without children.
    /// </summary>
    protected internal override CssNodeBase CloneNode() {
        EmphasisElement clone = new EmphasisElement();
        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), (string[])null);
        return clone;
    }
}
/// <summary>
/// Saves a signature operation's document to a stream, wrapping the save in start and result
/// logging and reporting the written length to the progress tracker.
/// </summary>
internal sealed class SignatureDocumentSaver : TypeCache<SignatureDocumentSaver>, IDocumentReader {
    public object ExportToStream(System.IO.Stream output, SignatureOperation operation) {
        return ExportToStream(output, operation, (object)false);
    }
    /// <summary>
    /// Only ImageSignature2 operations produce output; the target stream is created by the
    /// operation's document for the operation's extension, and any other operation yields null
    /// without a stream being created.
    /// </summary>
    public object ExportToImage(SignatureOperation operation) {
        object result = null;
        if (operation is ImageSignature2) {
            ImageSignature2 signature = operation as ImageSignature2;
            string extension = operation.GetDocumentExtension();
            System.IO.Stream output = signature.GetDocument3().CreateStream(extension);
            result = ExportToStream(output, operation, (object)false);
        }
        return result;
    }
    /// <summary>
    /// Returns the operation as ImageSignature2, or null when it is some other type, even though
    /// the save itself still runs.
    /// </summary>
    public object ExportToStream(System.IO.Stream output, SignatureOperation operation, object options) {
        ImageSignature2 processor = operation as ImageSignature2;
        System.Exception error = null;
        try {
            operation.LogSaveStart();
            // The host comes from the operation's document and is extended with the processor; the
            // null-conditional call means a non-image operation skips setting the signature on the
            // processor.
            ISignatureHost host = ((ISignatureHost)operation.GetDocument().GetHost()).Add3((IDocumentProperties2)processor);
            processor?.SetSignature(host.Signature());
            ImageSignature2 saveSource = operation as ImageSignature2;
            GalnoRas.Signature.Options.SaveOptions saveOptions = saveSource != null ? saveSource.GetSaveOptions() : null;
            // Close runs even when Save7 throws, so the host is closed before the exception
            // reaches the outer handler.
            try {
                host.Save7(output, saveOptions);
            } finally {
                host.Close();
            }
            // Reading output.Length needs a stream that reports its length; a stream that cannot
            // seek throws NotSupportedException here, after the save has finished.
            operation.GetProgressTracker().ReportCompleted(output.Length);
        } catch (System.Exception ex) {
            error = ex;
            throw;
        } finally {
            operation.LogSaveResult(error);
        }
        return processor;
    }
}
/// <summary>
/// Pairs two byte arrays; the constructor keeps the caller's array references, so later changes to
/// those arrays show through GetFirst and GetSecond.
/// </summary>
internal sealed class BinaryPayload : BinaryPayloadBase {
    private byte[] second;
    private byte[] first;
    public BinaryPayload(byte[] first, byte[] second) {
        this.first = first;
        this.second = second;
    }
    public byte[] GetFirst() {
        return first;
    }
    public byte[] GetSecond() {
        return second;
    }
}
/// <summary>
/// Maps the values 0 and 1 to their display labels; the dictionary is hidden from the debugger's
/// variable view.
/// </summary>
internal sealed class FocusSearchLabels : EnumValueInterpreter3<int> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.Dictionary<int, string> Labels = new System.Collections.Generic.Dictionary<int, string>(){{ 0, "Focus search on" }, { 1, "Focus search off" }};
}
/// <summary>
/// Mutable holder for a field state, an active flag, a label and a string map of options, each with
/// a public getter and setter, plus a context that has only a getter.
/// </summary>
internal sealed class ViewState2 : StoreProvider {
    private FieldState state;
    private readonly IFontProviderExtended context;
    private bool isActive;
    private StringMap options;
    private string label;
    public FieldState State() {
        return state;
    }
    public void SetState(FieldState value) {
        state = value;
    }
    public bool IsActive() {
        return isActive;
    }
    public void SetIsActive(bool value) {
        isActive = value;
    }
    public IFontProviderExtended Context() {
        return context;
    }
    public string Label() {
        return label;
    }
    public void SetLabel(string value) {
        label = value;
    }
    public StringMap Options() {
        return options;
    }
    public void SetOptions(StringMap value) {
        options = value;
    }
}
/// <summary>
/// Loads OneNote documents for conversion, checking encryption before loading and applying font
/// settings to the library's shared default font subsystem.
/// </summary>
internal sealed class NoteDocumentLoader : ArchiveDocumentBase<Aspose.Note.Document>, IEnabledState {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.List<string> fontDirectories;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Nullable<bool> isEncrypted;
    internal NoteDocumentLoader(ConversionLoader loader, System.Collections.Generic.List<string> fontDirectories, IConverter converter) : base(loader, converter) {
        this.fontDirectories = fontDirectories;
    }
    /// <summary>
    /// Shared by all loaders because the default font subsystem they replace is static; holding it
    /// keeps one loader from swapping the subsystem while another is assigning it or loading fonts
    /// into it.
    /// </summary>
    private static readonly object LockObject = new object();
    /// <summary>
    /// An encrypted source with an empty password fails fast with PasswordRequiredException before
    /// any parsing; a non-empty password is passed on, and a wrong one surfaces as the library's
    /// IncorrectPasswordException, which is mapped to the same exception type.
    /// </summary>
    public override void LoadDocument() {
        GalnoRas.Conversion.Options.Load.NoteLoadOptions options = (GalnoRas.Conversion.Options.Load.NoteLoadOptions)(object)GetLoadOptions();
        if (IsEnabled()) {
            if (string.IsNullOrEmpty(options.Password)) {
                throw new GalnoRas.Conversion.Exceptions.PasswordRequiredException(GetFileType());
            }
        }
        Aspose.Note.LoadOptions loadOptions = new Aspose.Note.LoadOptions();
        if (!string.IsNullOrEmpty(options.Password)) {
            loadOptions.DocumentPassword = options.Password;
        }
        // Fonts are configured before the load call, so the default subsystem has already been
        // replaced when the document is read.
        this.ConfigureFonts(options);
        try {
            LoadedDocument = LoaderFactory2.LoadCadWithOptions((System.IO.Stream)GetSourceStream(), loadOptions);
        } catch (Aspose.Note.IncorrectPasswordException) {
            throw new GalnoRas.Conversion.Exceptions.PasswordRequiredException(GalnoRas.Conversion.FileTypes.NoteFileType.One);
        }
    }
    public override GalnoRas.Conversion.Contracts.IDocumentInfo GetDocumentInfo() {
        Aspose.Note.Document document = GetLoadedDocument();
        GalnoRas.Conversion.FileTypes.FileType fileType = GetFileType();
        return new GalnoRas.Conversion.Contracts.NoteDocumentInfo(document, fileType, GetDocumentSize());
    }
    /// <summary>
    /// Answers whether the source is encrypted. The first call reads the source stream through the
    /// library's check and caches the result; the document that check outputs is discarded.
    /// </summary>
    public bool IsEnabled() {
        if (isEncrypted.HasValue) {
            return isEncrypted.Value;
        }
        Aspose.Note.Document document;
        isEncrypted = new System.Nullable<bool>(Aspose.Note.Document.IsEncrypted((System.IO.Stream)GetSourceStream(), out document));
        return isEncrypted.Value;
    }
    public override int GetPageCount() {
        return GetLoadedDocument().GetChildNodes<Aspose.Note.Page>().Count;
    }
    /// <summary>
    /// Builds a map from original to substitute font names and installs a new default subsystem,
    /// built around the default font when one is given. Dictionary.Add throws ArgumentException if
    /// two substitutes share an original font name.
    /// </summary>
    private void ConfigureFonts(GalnoRas.Conversion.Options.Load.NoteLoadOptions options) {
        if (string.IsNullOrEmpty(options.DefaultFont)) {
            if (options.FontSubstitutes?.Count <= 0) {
                return;
            }
        }
        System.Collections.Generic.Dictionary<string, string> substitutes = new System.Collections.Generic.Dictionary<string, string>();
        if (options.FontSubstitutes != null) {
            foreach (GalnoRas.Conversion.Contracts.FontSubstitute substitute in options.FontSubstitutes) {
                substitutes.Add(substitute.OriginalFontName, substitute.SubstituteFontName);
            }
        }
        lock (LockObject) {
            Aspose.Note.Fonts.DocumentFontsSubsystem.Default = string.IsNullOrEmpty(options.DefaultFont) ? new Aspose.Note.Fonts.DocumentFontsSubsystem(substitutes) : Aspose.Note.Fonts.DocumentFontsSubsystem.UsingDefaultFont(options.DefaultFont, substitutes);
            // Each configured folder is first loaded in one call; if that throws, the folder is
            // retried file by file so one unreadable font does not lose the rest of the folder.
            foreach (string folder in this.GetFontDirectories()) {
                try {
                    ((Aspose.Note.Fonts.FontsSubsystem)Aspose.Note.Fonts.DocumentFontsSubsystem.Default).LoadFontsFromFolder(folder);
                } catch {
                    AddFontsFromFolder(folder);
                }
            }
        }
    }
    /// <summary>
    /// Adds each file separately and swallows any failure for a single file. When called from
    /// ConfigureFonts the lock is already held, and re-entering it works because Monitor locks are
    /// reentrant on the same thread. Directory.GetFiles sits outside the try, so a missing folder
    /// still throws.
    /// </summary>
    private static void AddFontsFromFolder(string folder) {
        foreach (string file in System.IO.Directory.GetFiles(folder)) {
            try {
                lock (LockObject) {
                    ((Aspose.Note.Fonts.FontsSubsystem)Aspose.Note.Fonts.DocumentFontsSubsystem.Default).AddFont(file);
                }
            } catch {
            }
        }
    }
    /// <summary>
    /// Returns a copy of the directory list as an array, so callers iterate a snapshot; the List
    /// constructor throws ArgumentNullException if the loader was given null.
    /// </summary>
    private string[] GetFontDirectories() {
        System.Collections.Generic.List<string> folders = new System.Collections.Generic.List<string>((System.Collections.Generic.IEnumerable<string>)fontDirectories);
        return folders.ToArray();
    }
}
/// <summary>
/// Builds a SmartArt shape on a slide from an element tree, then creates shapes for the children of
/// its container element.
/// </summary>
internal sealed class SmartArtReplicator : ShapeWrapperBase, IComponentBinder {
    private Aspose.Slides.SmartArt.ISmartArt smartArt;
    internal Aspose.Slides.SmartArt.ISmartArt SmartArt() {
        return smartArt;
    }
    private void SetSmartArt(Aspose.Slides.SmartArt.ISmartArt value) {
        smartArt = value;
    }
    /// <summary>
    /// Returns early when the added shape is not SmartArt. Otherwise quick style, color style and
    /// fill are set, and then the element's first child must have the shape kind SmartArtContainer,
    /// compared case-insensitively; each element child of that container becomes its own shape
    /// wrapper, built with this object as the fill container.
    /// </summary>
    public void Apply(Aspose.Slides.ISlideComponent component, Aspose.Slides.ITextFrame textFrame = null) {
        SetSmartArt((object)ShapeWrapperBase.AddShape((ShapeWrapperBase)this) as Aspose.Slides.SmartArt.ISmartArt);
        if ((object)SmartArt() == null) {
            return;
        }
        foreach (Aspose.Slides.SmartArt.ISmartArtNode node in (System.Collections.Generic.IEnumerable<Aspose.Slides.SmartArt.ISmartArtNode>)SmartArt().AllNodes) {
            SmartArt().AllNodes.RemoveNode(node);
        }
        SmartArt().QuickStyle = GetSmartArtQuickStyle();
        SmartArt().ColorStyle = GetSmartArtColor();
        FillApplier.ApplyFill(((Aspose.Slides.IShape)SmartArt()).FillFormat, this);
        {
            // If the element has no element child, or its first child is not the container, no
            // child shapes are created, but the styling already applied stays.
            ElementNode4 element = (object)GetElement().FirstChildElement() as ElementNode4;
            if (element == null) {
                return;
            }
            {
                IEquatableCssValue kind = ShapeKind4.FromElement(element);
                if (kind == null || !kind.GetValueText().Equals("SmartArtContainer", System.StringComparison.InvariantCultureIgnoreCase)) {
                    return;
                }
                element = (object)element.FirstChildElement() as ElementNode4;
                // The as-cast turns anything that is not an ElementNode4 into null, so the loop
                // stops at the first sibling of another type as well as at the end.
                for (; element != null; element = (object)element.FindNextOfType() as ElementNode4) {
                    ShapeWrapperBase.CreateShapeWrapper((FillFormatContainer)this, element).Apply(null, null);
                }
            }
        }
    }
}
/// <summary>
/// Writes one page of HTML by asking the page handler's renderer to write the given page number
/// into the output stream.
/// </summary>
internal sealed class ContentStreamWriter : HtmlViewerBase {
    private readonly ViewerPageHandler pageHandler;
    private ViewerPageHandler GetPageHandler() {
        return pageHandler;
    }
    protected internal override void WritePage(int pageNumber, System.IO.Stream output) {
        VCardHtmlRenderer renderer = GetPageHandler().GetDocument();
        renderer.WriteHtml(output, pageNumber);
    }
}
/// <summary>
/// Base for DIB header codecs; its static Read decodes the header layouts by their declared size
/// into a BlockHeader.
/// </summary>
[CodecMarker]
internal abstract class DibHeader {
    [MarkerAttribute2(true)]
    public abstract void Write(System.IO.BinaryWriter writer);
    public abstract int ComputeSize();
    public abstract int GetHeaderSize();
    /// <summary>
    /// The first four bytes give the header size, which picks the layout. Size 12 is the core
    /// header with 16-bit width and height: 4+2+2+2+2 = 12 bytes. Size 16 reads 32-bit width and
    /// height plus planes and bit count: 4+4+4+2+2 = 16. Any other size also reads the six 32-bit
    /// fields from compression to important colors, 40 bytes in all.
    /// </summary>
    public static BlockHeader Read(System.IO.BinaryReader reader) {
        long start = reader.BaseStream.Position;
        int headerSize = reader.ReadInt32();
        BlockHeader header = new BlockHeader();
        if (headerSize == 12) {
            header.SetWidth((int)reader.ReadUInt16());
            header.SetHeight((int)reader.ReadUInt16());
            header.SetPlanes(reader.ReadUInt16());
            header.SetBitCount(reader.ReadUInt16());
        } else {
            header.SetWidth(reader.ReadInt32());
            header.SetHeight(reader.ReadInt32());
            header.SetPlanes(reader.ReadUInt16());
            header.SetBitCount(reader.ReadUInt16());
            if (headerSize != 16) {
                header.SetCompression((ImageCompression)(int)reader.ReadUInt32());
                header.SetImageSize(reader.ReadUInt32());
                header.SetXPixelsPerMeter(reader.ReadInt32());
                header.SetYPixelsPerMeter(reader.ReadInt32());
                header.SetColorsUsed(reader.ReadUInt32());
                header.SetImportantColors(reader.ReadUInt32());
            }
        }
        // Seeking to start plus the declared size skips the fields this code does not read, so a
        // 124-byte header reads 40 bytes and skips the other 84, leaving the stream at the first
        // byte after the header.
        reader.BaseStream.Position = start + headerSize;
        return header;
    }
}
/// <summary>
/// Finds the body that contains the first line of the layout.
/// </summary>
internal sealed class BodyLocator : NodeProvider {
    public ZenbeMex.Body Body() {
        return (ZenbeMex.Body)(object)GetBodyNode();
    }
    /// <summary>
    /// Takes the first line entity the type search returns; with no line it returns null, otherwise
    /// the Body ancestor of that line's content node, which Body() then casts.
    /// </summary>
    public override ZenbeMex.Node GetBodyNode() {
        ItemCollection5<LayoutEntity2> lines = FindChildrenByType(ZenbeMex.Layout.LayoutEntityType.Line, true);
        if (lines.GetFirst() == null) {
            return null;
        }
        return lines.GetFirst().GetContentNode().GetAncestor(ZenbeMex.NodeType.Body);
    }
}
/// <summary>
/// Holds an optional semantics identifier and an optional array of name registration authorities,
/// decoded from or encoded to a sequence.
/// </summary>
internal sealed class SemanticsInfo : AsnEncodable {
    private readonly ObjectIdentifier semanticsIdentifier;
    private readonly GeneralName[] nameRegistrationAuthorities;
    /// <summary>
    /// The sequence must hold at least one element. If the first is an object identifier it is
    /// stored and the next element, if any, is taken as the authorities; otherwise the first
    /// element itself is the authorities sequence. A sequence of just an identifier leaves the
    /// authorities null, one holding only names leaves the identifier null, and elements past the
    /// second are not read.
    /// </summary>
    public SemanticsInfo(EncodableSequence sequence) {
        if (sequence.GetCount() < 1) {
            throw new System.ArgumentException("no objects in SemanticsInformation");
        }
        System.Collections.IEnumerator enumerator = sequence.GetEnumerator();
        enumerator.MoveNext();
        object current = enumerator.Current;
        if (current is ObjectIdentifier) {
            semanticsIdentifier = ObjectIdentifier.GetInstance(current);
            if (enumerator.MoveNext()) {
                current = enumerator.Current;
            } else {
                current = null;
            }
        }
        if (current != null) {
            EncodableSequence names = EncodableSequence.FromObject(current);
            nameRegistrationAuthorities = new GeneralName[names.GetCount()];
            for (int i = 0; i < names.GetCount(); i++) {
                nameRegistrationAuthorities[i] = GeneralName.GetInstance((object)names[i]);
            }
        }
    }
    public SemanticsInfo(ObjectIdentifier semanticsIdentifier, GeneralName[] nameRegistrationAuthorities) {
        this.semanticsIdentifier = semanticsIdentifier;
        this.nameRegistrationAuthorities = nameRegistrationAuthorities;
    }
    public SemanticsInfo(ObjectIdentifier semanticsIdentifier) {
        this.semanticsIdentifier = semanticsIdentifier;
    }
    public SemanticsInfo(GeneralName[] nameRegistrationAuthorities) {
        this.nameRegistrationAuthorities = nameRegistrationAuthorities;
    }
    /// <summary>
    /// Null and existing instances are returned as they are, sequences are decoded through the
    /// constructor, and any other type throws ArgumentException naming its type.
    /// </summary>
    public static SemanticsInfo GetInstance(object obj) {
        if (obj == null || obj is SemanticsInfo) {
            return (SemanticsInfo)obj;
        }
        if (obj is EncodableSequence) {
            return new SemanticsInfo(EncodableSequence.FromObject(obj));
        }
        throw new System.ArgumentException("unknown object in GetInstance: " + obj.GetType().FullName, "obj");
    }
    public ObjectIdentifier Semantics() {
        return semanticsIdentifier;
    }
    /// <summary>
    /// Returns the stored array itself, which is null when no authorities were given.
    /// </summary>
    public GeneralName[] Items() {
        return nameRegistrationAuthorities;
    }
    /// <summary>
    /// Encodes only the parts that are set, identifier first and then the authorities wrapped in
    /// their own sequence, so when at least one part is set, decoding the result with the sequence
    /// constructor gives the same two values back. With neither set the result is an empty
    /// sequence.
    /// </summary>
    public override PdfObject GetContent() {
        ItemList items = new ItemList(new AsnEncodable[0]);
        if (semanticsIdentifier != null) {
            items.AddRange(new AsnEncodable[] { semanticsIdentifier });
        }
        if (nameRegistrationAuthorities != null) {
            items.AddRange(new AsnEncodable[] { new DerSequence((AsnEncodable[])nameRegistrationAuthorities) });
        }
        return new DerSequence(items);
    }
}
