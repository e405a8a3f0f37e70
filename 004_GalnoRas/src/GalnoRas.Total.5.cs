/// <summary>
/// Hands out sequential ids for words, parts, pages and folder names, starting from the next-id
/// values held by a SearchIndex4. SaveTo writes the advanced values back to an index. Each counter
/// is advanced under its own lock, except nextDocumentId, which is only advanced inside GetNameId
/// under namesLock.
/// </summary>
internal sealed class InternTable {
    /// <summary>
    /// Each counter holds the next id to be returned, and the Take methods advance it after reading
    /// it. nextDocumentId feeds GetNameId rather than a Take method.
    /// </summary>
    private int nextWordId;
    private int nextDocumentId;
    private int nextPartId;
    private int nextPageId;
    private readonly SearchIndex4 index;
    private readonly object wordIdLock = new object();
    private readonly object partIdLock = new object();
    private readonly object pageIdLock = new object();
    /// <summary>
    /// Folder names that were given an id since the last SaveTo, keyed by their lower-cased form.
    /// Names already in the index's folder map are never added here.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, int> newNames = new System.Collections.Generic.Dictionary<string, int>();
    private readonly object namesLock = new object();
    /// <summary>
    /// Seeding from the index makes new ids continue from where the index stopped, so ids it
    /// already holds are not issued again by this table.
    /// </summary>
    public InternTable(SearchIndex4 index) {
        this.index = index;
        nextWordId = index.GetNextWordId();
        nextDocumentId = index.GetNextDocumentId();
        nextPartId = index.GetNextPartId();
        nextPageId = index.GetNextPageId();
    }
    /// <summary>
    /// Copies the four counters to the target, then moves every pending name into both of its
    /// folder maps: id by name, and name by id. Clearing newNames afterwards keeps a later SaveTo
    /// from adding the same pairs again. Dictionary.Add throws if a key is already present in the
    /// target.
    /// </summary>
    public void SaveTo(SearchIndex4 target) {
        target.SetNextWordId(nextWordId);
        target.SetNextDocumentId(nextDocumentId);
        target.SetNextPartId(nextPartId);
        target.SetNextPageId(nextPageId);
        lock (namesLock) {
            foreach (var pair in newNames) {
                target.GetFolderIds().Add(pair.Key, pair.Value);
                target.GetFolderPaths().Add(pair.Value, pair.Key);
            }
            newNames.Clear();
        }
    }
    /// <summary>
    /// Post-increment returns the current value and then advances the counter. With nextWordId at
    /// 7, the call returns 7 and leaves 8.
    /// </summary>
    public int TakeCodeId() {
        lock (wordIdLock) {
            return nextWordId++;
        }
    }
    /// <summary>
    /// The body is the same as TakeCodeId and uses the same counter and lock, so ids from the two
    /// methods never repeat each other.
    /// </summary>
    public int TakeCodeIdFast() {
        lock (wordIdLock) {
            return nextWordId++;
        }
    }
    /// <summary>
    /// Draws from the part counter under partIdLock, separately from the word and page counters.
    /// </summary>
    public int TakeRefId() {
        lock (partIdLock) {
            return nextPartId++;
        }
    }
    /// <summary>
    /// Draws from the page counter under pageIdLock.
    /// </summary>
    public int TakeLinkId() {
        lock (pageIdLock) {
            return nextPageId++;
        }
    }
    /// <summary>
    /// Looks names up case-insensitively: "Docs" and "DOCS" both become the key "docs" and get the
    /// same id. The index's existing folder map is checked first, then the pending names, and only
    /// then is a new id taken. A null name fails at ToLower before the lock is taken.
    /// </summary>
    public int GetNameId(string name) {
        string key = name.ToLower(System.Globalization.CultureInfo.InvariantCulture);
        lock (namesLock) {
            if (index.GetFolderIds().ContainsKey(key)) {
                return index.GetFolderIds()[key];
            }
            if (newNames.ContainsKey(key)) {
                return newNames[key];
            }
            // The new id comes from nextDocumentId inside namesLock, so the lookup, the increment
            // and the insert happen as one step for concurrent callers.
            int _identifier = nextDocumentId;
            nextDocumentId++;
            newNames.Add(key, _identifier);
            return _identifier;
        }
    }
}
/// <summary>
/// A fixed record of three 16-bit fields. Write and Read handle them in the same order: Flags, then
/// OffsetX, then OffsetY, and that order must stay matched on both sides.
/// </summary>
internal sealed class BinaryRecord {
    public ushort Flags;
    public short OffsetX;
    public short OffsetY;
    public void Write(BigEndianWriter writer) {
        writer.WriteUInt16(Flags);
        writer.WriteInt16((int)OffsetX);
        writer.WriteInt16((int)OffsetY);
    }
    /// <summary>
    /// Builds a new instance per call and fills the fields in the order Write emits them.
    /// </summary>
    public static BinaryRecord Read(BinaryStreamReader2 reader) {
        BinaryRecord result = new BinaryRecord();
        result.Flags = reader.ReadUInt16Reversed();
        result.OffsetX = reader.ReadInt16Reversed();
        result.OffsetY = reader.ReadInt16Reversed();
        return result;
    }
}
/// <summary>
/// Turns an edit map into two parallel lists of cells, one for the source and one for the target,
/// where a null on one side marks a cell that has no counterpart.
/// </summary>
internal sealed class CellAligner {
    /// <summary>
    /// Any exception thrown during alignment is traced with its message and replaced by an
    /// AlignmentException, so callers only have to handle that one type.
    /// </summary>
    internal System.Collections.Generic.List<IChangeCollection>[] Align(string[,] map, IChangeCollection[] sourceCells, IChangeCollection[] targetCells, IChangeProvider provider) {
        System.Collections.Generic.List<IChangeCollection>[] result = null;
        try {
            result = AlignCells(map, sourceCells, targetCells, provider);
        } catch (System.Exception e) {
            LoggerHub.LogTrace("Fatal error in Cells Aligner | " + e.Message);
            throw new AlignmentException("Error occurred in align document's cells");
        }
        return result;
    }
    /// <summary>
    /// Walks the map column by column: x runs over dimension 1 in the outer loop and y over
    /// dimension 0 in the inner loop. Every recognised entry adds exactly one item to each list, so
    /// the two lists always stay the same length. Map strings other than null, "i", "d" and "e" add
    /// nothing.
    /// </summary>
    internal static System.Collections.Generic.List<IChangeCollection>[] AlignCells(string[,] map, IChangeCollection[] sourceCells, IChangeCollection[] targetCells, IChangeProvider provider) {
        // Index 0 collects the source side and index 1 collects the target side.
        System.Collections.Generic.List<IChangeCollection>[] cellsSequence = new System.Collections.Generic.List<IChangeCollection>[2];
        cellsSequence[0] = new System.Collections.Generic.List<IChangeCollection>();
        cellsSequence[1] = new System.Collections.Generic.List<IChangeCollection>();
        // A null map yields two empty lists, not null, so callers can still index both sides.
        if (map == null) {
            LoggerHub.LogWarning("map is null.");
            return cellsSequence;
        }
        int y, x;
        // Forward-only cursors into sourceCells and targetCells. Cells are used in array order,
        // and a map that asks for more cells than an array holds raises IndexOutOfRangeException,
        // which Align converts.
        int firstIndex1 = 0;
        int firstIndex2 = 0;
        for (x = 0; x < map.GetLength(1); x++) {
            for (y = 0; y < map.GetLength(0); y++) {
                // A null entry pairs the next source cell with the next target cell. Example: a
                // 1×3 map [null, "i", "d"] with sources [A, B] and targets [X, Y] gives source [A,
                // null, B] and target [X, Y, null].
                if (map[y, x] == null) {
                    cellsSequence[0].Add(sourceCells[firstIndex1]);
                    firstIndex1++;
                    cellsSequence[1].Add(targetCells[firstIndex2]);
                    firstIndex2++;
                } else if (map[y, x] == "i") {
                    cellsSequence[0].Add(null);
                    cellsSequence[1].Add(targetCells[firstIndex2]);
                    firstIndex2++;
                } else if (map[y, x] == "d") {
                    cellsSequence[0].Add(sourceCells[firstIndex1]);
                    firstIndex1++;
                    cellsSequence[1].Add(null);
                } else if (map[y, x] == "e") {
                    IChangeCollection c1 = provider.GetChanges(GalnoRas.Comparison.Options.ChangeType.Added);
                    IChangeCollection c2 = provider.GetChanges(GalnoRas.Comparison.Options.ChangeType.Added);
                    cellsSequence[0].Add(c1);
                    cellsSequence[1].Add(c2);
                }
            }
        }
        return cellsSequence;
    }
}
/// <summary>
/// Picks a parser for a file, stream, database or email source. File types are grouped by number in
/// a lookup table, and CreateHandler turns each number into a concrete parser.
/// </summary>
internal static class DocumentHandlerFactory {
    /// <summary>
    /// The values are group numbers that are only read by the switch in CreateHandler. A new file
    /// type needs an entry here and a matching case there, or it is rejected.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<GalnoRas.Parser.Options.FileType, int> handlerTypes;
    /// <summary>
    /// The static constructor fills the table once, before the first use of the class. GZ and BZ2
    /// have no entry because TryOpenCompressed handles them before the lookup.
    /// </summary>
    static DocumentHandlerFactory() {
        handlerTypes = new System.Collections.Generic.Dictionary<GalnoRas.Parser.Options.FileType, int>();
        handlerTypes[GalnoRas.Parser.Options.FileType.DOC] = 0;
        handlerTypes[GalnoRas.Parser.Options.FileType.DOCX] = 0;
        handlerTypes[GalnoRas.Parser.Options.FileType.DOCM] = 0;
        handlerTypes[GalnoRas.Parser.Options.FileType.DOT] = 0;
        handlerTypes[GalnoRas.Parser.Options.FileType.DOTX] = 0;
        handlerTypes[GalnoRas.Parser.Options.FileType.DOTM] = 0;
        handlerTypes[GalnoRas.Parser.Options.FileType.ODT] = 0;
        handlerTypes[GalnoRas.Parser.Options.FileType.OTT] = 0;
        handlerTypes[GalnoRas.Parser.Options.FileType.RTF] = 0;
        handlerTypes[GalnoRas.Parser.Options.FileType.TXT] = 0;
        handlerTypes[GalnoRas.Parser.Options.FileType.TEXT] = 0;
        handlerTypes[GalnoRas.Parser.Options.FileType.PDF] = 30;
        handlerTypes[GalnoRas.Parser.Options.FileType.XML] = 52;
        handlerTypes[GalnoRas.Parser.Options.FileType.MD] = 51;
        handlerTypes[GalnoRas.Parser.Options.FileType.MHT] = 53;
        handlerTypes[GalnoRas.Parser.Options.FileType.MHTML] = 53;
        handlerTypes[GalnoRas.Parser.Options.FileType.XHTML] = 53;
        handlerTypes[GalnoRas.Parser.Options.FileType.HTML] = 53;
        handlerTypes[GalnoRas.Parser.Options.FileType.HTM] = 53;
        handlerTypes[GalnoRas.Parser.Options.FileType.FB2] = 73;
        handlerTypes[GalnoRas.Parser.Options.FileType.EPUB] = 72;
        handlerTypes[GalnoRas.Parser.Options.FileType.CHM] = 71;
        handlerTypes[GalnoRas.Parser.Options.FileType.MOBI] = 74;
        handlerTypes[GalnoRas.Parser.Options.FileType.AZW3] = 75;
        handlerTypes[GalnoRas.Parser.Options.FileType.XLS] = 10;
        handlerTypes[GalnoRas.Parser.Options.FileType.XLSX] = 10;
        handlerTypes[GalnoRas.Parser.Options.FileType.XLSB] = 10;
        handlerTypes[GalnoRas.Parser.Options.FileType.XLSM] = 10;
        handlerTypes[GalnoRas.Parser.Options.FileType.XLT] = 10;
        handlerTypes[GalnoRas.Parser.Options.FileType.XLTX] = 10;
        handlerTypes[GalnoRas.Parser.Options.FileType.XLTM] = 10;
        handlerTypes[GalnoRas.Parser.Options.FileType.XLA] = 10;
        handlerTypes[GalnoRas.Parser.Options.FileType.XLAM] = 10;
        handlerTypes[GalnoRas.Parser.Options.FileType.ODS] = 10;
        handlerTypes[GalnoRas.Parser.Options.FileType.OTS] = 10;
        handlerTypes[GalnoRas.Parser.Options.FileType.NUMBERS] = 10;
        handlerTypes[GalnoRas.Parser.Options.FileType.CSV] = 10;
        handlerTypes[GalnoRas.Parser.Options.FileType.ODP] = 20;
        handlerTypes[GalnoRas.Parser.Options.FileType.OTP] = 20;
        handlerTypes[GalnoRas.Parser.Options.FileType.POT] = 20;
        handlerTypes[GalnoRas.Parser.Options.FileType.POTM] = 20;
        handlerTypes[GalnoRas.Parser.Options.FileType.POTX] = 20;
        handlerTypes[GalnoRas.Parser.Options.FileType.PPS] = 20;
        handlerTypes[GalnoRas.Parser.Options.FileType.PPSM] = 20;
        handlerTypes[GalnoRas.Parser.Options.FileType.PPSX] = 20;
        handlerTypes[GalnoRas.Parser.Options.FileType.PPT] = 20;
        handlerTypes[GalnoRas.Parser.Options.FileType.PPTM] = 20;
        handlerTypes[GalnoRas.Parser.Options.FileType.PPTX] = 20;
        handlerTypes[GalnoRas.Parser.Options.FileType.EML] = 61;
        handlerTypes[GalnoRas.Parser.Options.FileType.EMLX] = 61;
        handlerTypes[GalnoRas.Parser.Options.FileType.MSG] = 61;
        handlerTypes[GalnoRas.Parser.Options.FileType.OST] = 62;
        handlerTypes[GalnoRas.Parser.Options.FileType.PST] = 62;
        handlerTypes[GalnoRas.Parser.Options.FileType.ONE] = 40;
        handlerTypes[GalnoRas.Parser.Options.FileType.ZIP] = 81;
        handlerTypes[GalnoRas.Parser.Options.FileType.SEVENZ] = 84;
        handlerTypes[GalnoRas.Parser.Options.FileType.RAR] = 82;
        handlerTypes[GalnoRas.Parser.Options.FileType.TAR] = 83;
        handlerTypes[GalnoRas.Parser.Options.FileType.BMP] = 90;
        handlerTypes[GalnoRas.Parser.Options.FileType.GIF] = 90;
        handlerTypes[GalnoRas.Parser.Options.FileType.JP2] = 90;
        handlerTypes[GalnoRas.Parser.Options.FileType.JPG] = 90;
        handlerTypes[GalnoRas.Parser.Options.FileType.JPEG] = 90;
        handlerTypes[GalnoRas.Parser.Options.FileType.PNG] = 90;
        handlerTypes[GalnoRas.Parser.Options.FileType.TIF] = 90;
        handlerTypes[GalnoRas.Parser.Options.FileType.TIFF] = 90;
        handlerTypes[GalnoRas.Parser.Options.FileType.DJVU] = 90;
    }
    /// <summary>
    /// Builds the database parser directly from an open connection, with no file-type detection.
    /// </summary>
    public static DocumentParserBase CreateDatabaseDocument(System.Data.Common.DbConnection connection, ContainerContext context) {
        return new DbTocSource(connection, context);
    }
    /// <summary>
    /// Builds the email container reader directly from a connection description, with no file-type
    /// detection.
    /// </summary>
    public static DocumentParserBase CreateEmailDocument(GalnoRas.Parser.Options.EmailConnection connection, ContainerContext context) {
        return new EmailContainerReader(connection, context);
    }
    /// <summary>
    /// Resolves a path to a parser. A Database format hands the path string itself to DbTocSource.
    /// An Email format whose string contains a line break is parsed as a connection description.
    /// Anything else is opened as a file.
    /// </summary>
    public static DocumentParserBase OpenFile(string filePath, ParserContext context) {
        // The exception reports the parameter name "options", not "context".
        if (context == null) {
            throw new System.ArgumentNullException("options");
        }
        if (context.LoadOptions() != null && context.LoadOptions().FileFormat == GalnoRas.Parser.Options.FileFormat.Database) {
            return new DbTocSource(filePath, context.ResourceSource());
        }
        if (context.LoadOptions() != null && context.LoadOptions().FileFormat == GalnoRas.Parser.Options.FileFormat.Email && filePath.Contains(System.Environment.NewLine)) {
            return new EmailContainerReader(EmailConnectionParser.Parse(filePath), context.ResourceSource());
        }
        // The type is first guessed from the path. Only when that gives Unknown is the file
        // content examined.
        GalnoRas.Parser.Options.FileType fileType = FileInfoReader2.Instance.GetFileType(filePath);
        // The stream is opened outside the try block. The catch disposes it on any failure after
        // that and rethrows. On success the stream travels to the handler inside ParserInput and
        // is not closed here.
        System.IO.Stream stream = System.IO.File.OpenRead(filePath);
        try {
            if (fileType == GalnoRas.Parser.Options.FileType.Unknown) {
                fileType = FileInfoReader2.Instance.GetFileInfo(stream, context.LoadOptions()).FileType;
                if (fileType == GalnoRas.Parser.Options.FileType.Unknown) {
                    throw new GalnoRas.Parser.Exceptions.UnsupportedDocumentFormatException();
                }
            }
            return CreateHandler(new ParserInput(stream, filePath, fileType), context);
        } catch {
            stream.Dispose();
            throw;
        }
    }
    /// <summary>
    /// Detection here relies only on the stream's content, since no path is given. On failure this
    /// method does not dispose the caller's stream.
    /// </summary>
    public static DocumentParserBase OpenStream2(System.IO.Stream stream, ParserContext context) {
        if (context == null) {
            throw new System.ArgumentNullException("options");
        }
        GalnoRas.Parser.Options.FileType fileType = FileInfoReader2.Instance.GetFileInfo(stream, context.LoadOptions()).FileType;
        if (fileType == GalnoRas.Parser.Options.FileType.Unknown) {
            throw new GalnoRas.Parser.Exceptions.UnsupportedDocumentFormatException();
        }
        return CreateHandler(new ParserInput(stream, fileType), context);
    }
    /// <summary>
    /// Copies the items into a list and opens only the first one. It returns null when there are no
    /// items.
    /// </summary>
    private static System.IO.Stream GetFirstItemStream(System.Collections.Generic.IEnumerable<GalnoRas.Parser.Data.ContainerItem> items) {
        System.Collections.Generic.List<GalnoRas.Parser.Data.ContainerItem> _items = new System.Collections.Generic.List<GalnoRas.Parser.Data.ContainerItem>(items);
        if (_items.Count != 0) {
            return _items[0].OpenStream();
        }
        return null;
    }
    /// <summary>
    /// Handles only GZ and BZ2 and returns null for every other type, which lets CreateHandler go
    /// on to the table. The first item in the archive is copied out and detected again through
    /// OpenStream2. For example, a gzip whose content is detected as TAR ends up at group 83.
    /// </summary>
    private static DocumentParserBase TryOpenCompressed(ParserInput input, ParserContext context) {
        ArchiveReader handler = null;
        if (input.GetFileType().Equals(GalnoRas.Parser.Options.FileType.GZ)) {
            handler = new GzipContainer(input.OpenStream(), context.LoadOptions(), context.ResourceSource());
        }
        if (input.GetFileType().Equals(GalnoRas.Parser.Options.FileType.BZ2)) {
            handler = new Bzip2Container(input.OpenStream(), context.LoadOptions(), context.ResourceSource());
        }
        // A null here means the type is not one of the two compressed types handled above.
        if (handler == null) {
            return null;
        }
        // A MemoryStream is used because the archive handler is disposed before the content is
        // parsed, so the bytes have to live on their own.
        System.IO.Stream st = new System.IO.MemoryStream();
        try {
            using (System.IO.Stream item = GetFirstItemStream(handler.GetItems())) {
                if (item == null) {
                    // An empty archive returns null, and the finally block still disposes the
                    // handler. CreateHandler then looks up GZ or BZ2 in the table, finds no entry,
                    // and throws UnsupportedDocumentFormatException.
                    return null;
                }
                // Rewinds the item stream before the copy so that it starts from the first byte.
                item.Position = 0L;
                AreaFilter.CopyStream(item, st);
            }
        } finally {
            handler.Dispose();
        }
        // The decompressed bytes go through the full detection path again, so nested formats are
        // resolved by their content.
        return OpenStream2(st, context);
    }
    /// <summary>
    /// Tries the compressed types first, then the table, then the switch. A type missing from the
    /// table and a group number without a case both end in UnsupportedDocumentFormatException.
    /// </summary>
    private static DocumentParserBase CreateHandler(ParserInput input, ParserContext context) {
        DocumentParserBase container = TryOpenCompressed(input, context);
        if (container != null) {
            return container;
        }
        if (!handlerTypes.ContainsKey(input.GetFileType())) {
            throw new GalnoRas.Parser.Exceptions.UnsupportedDocumentFormatException();
        }
        int typeId = handlerTypes[input.GetFileType()];
        switch (typeId) {
            case 0:
                return new HtmlParserDocument(input, context);
            case 10:
                return new WorkbookDocumentReader(input, context);
            case 20:
                return new PresentationDocumentHandler(input, context);
            case 30:
                return new PdfPageParser(input, context);
            case 40:
                return new NoteTextExtractor(input, context);
            case 51:
                return new ContentKindFilter(input, context);
            case 52:
                return new SearchableTextSource(input, context);
            case 53:
                return new DocumentTextReader(input, context);
            case 61:
                return new EmailDocument2(input, context);
            case 62:
                return new PstContainerReader(input, context);
            case 71:
                return new TextExtractor(input, context);
            case 72:
                return new ParsedDocumentContent(input, context);
            case 73:
                return new DocumentTextParser(input, context);
            // Groups 74 and 75 share one parser class and differ only in the boolean passed to it.
            case 74:
                return new WordTextExtractor(input, context, true);
            case 75:
                return new WordTextExtractor(input, context, false);
            case 81:
                return new ZipContainerReader(input, context);
            case 82:
                return new RarContainerReader(input, context);
            case 83:
                return new ContainerDataSource(input, context);
            case 84:
                return new ArchiveContainerReader(input, context);
            case 90:
                return new ImageDocumentReader(input, context);
            default:
                throw new GalnoRas.Parser.Exceptions.UnsupportedDocumentFormatException();
        }
    }
}
/// <summary>
/// Holds up to three optional parts: an Envelope, GeneralNames and a PackageHeader. tag 0 marks the
/// form that holds a single tagged part, and tag 1 marks the sequence form. GetContent encodes the
/// object back in the same form.
/// </summary>
internal sealed class ChoiceHolder : AsnEncodable {
    internal readonly Envelope envelope;
    internal readonly GeneralNames names;
    internal readonly PackageHeader header;
    private readonly int tag;
    /// <summary>
    /// The part is chosen by the value of tagged.Size(): 0 gives an envelope, 1 gives names, and
    /// any other value throws. The result always has tag 0.
    /// </summary>
    public ChoiceHolder(Asn1TaggedObject tagged) {
        switch (tagged.Size()) {
            case 0:
                envelope = Envelope.FromWrapped(tagged, false);
                break;
            case 1:
                names = GeneralNames.GetInstance(tagged, false);
                break;
            default:
                throw new System.ArgumentException("unknown tag in Holder");
        }
        tag = 0;
    }
    /// <summary>
    /// Accepts at most three tagged entries and files each one by its Size() value, including 2 for
    /// the header. If two entries share a value, the later one overwrites the earlier. An empty
    /// sequence leaves all three parts null with tag 1, and GetContent then emits an empty
    /// DerSequence.
    /// </summary>
    private ChoiceHolder(EncodableSequence sequence) {
        if (sequence.GetCount() > 3) {
            throw new System.ArgumentException("Bad sequence size: " + sequence.GetCount());
        }
        for (int i = 0; i != sequence.GetCount(); i++) {
            Asn1TaggedObject s = Asn1TaggedObject.GetInstance(sequence[i]);
            switch (s.Size()) {
                case 0:
                    envelope = Envelope.FromWrapped(s, false);
                    break;
                case 1:
                    names = GeneralNames.GetInstance(s, false);
                    break;
                case 2:
                    header = PackageHeader.CreateFrom(s, false);
                    break;
                default:
                    throw new System.ArgumentException("unknown tag in Holder");
            }
        }
        tag = 1;
    }
    /// <summary>
    /// The tag is supplied by the caller. Passing 1 makes GetContent wrap the envelope in a
    /// sequence, and any other value encodes it as a single entry.
    /// </summary>
    public ChoiceHolder(Envelope envelope, int tag) {
        this.envelope = envelope;
        this.tag = tag;
    }
    public ChoiceHolder(GeneralNames names, int tag) {
        this.names = names;
        this.tag = tag;
    }
    /// <summary>
    /// The tag is fixed at 1 because only the sequence form in GetContent writes the header. Any
    /// other tag would fall back to encoding the null envelope.
    /// </summary>
    public ChoiceHolder(PackageHeader header) {
        this.header = header;
        tag = 1;
    }
    /// <summary>
    /// An existing instance is returned as it is. Sequences and tagged objects are parsed, and any
    /// other type throws ArgumentException. A null argument skips every type test and fails at
    /// obj.GetType().
    /// </summary>
    public static ChoiceHolder FromObject(object obj) {
        if (obj is ChoiceHolder) {
            return (ChoiceHolder)obj;
        }
        if (obj is EncodableSequence) {
            return new ChoiceHolder((EncodableSequence)obj);
        }
        if (obj is Asn1TaggedObject) {
            return new ChoiceHolder((Asn1TaggedObject)obj);
        }
        throw new System.ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }
    public int GetTag() {
        return tag;
    }
    public Envelope GetFirstItem() {
        return envelope;
    }
    public GeneralNames GetSecondItem() {
        return names;
    }
    public PackageHeader GetThirdItem() {
        return header;
    }
    /// <summary>
    /// With tag 1, the parts that are present are written in the fixed order 0, 1, 2, each wrapped
    /// with its number. With any other tag, names is written as entry 1 if present, otherwise the
    /// envelope as entry 0. For example, tag 0 with names set gives a single entry numbered 1.
    /// </summary>
    public override PdfObject GetContent() {
        if (tag == 1) {
            ItemList list = new ItemList(new AsnEncodable[0]);
            if (envelope != null) {
                list.AddRange(new AsnEncodable[] { new ByteValueEntry(false, 0, (AsnEncodable)envelope) });
            }
            if (names != null) {
                list.AddRange(new AsnEncodable[] { new ByteValueEntry(false, 1, (AsnEncodable)names) });
            }
            if (header != null) {
                list.AddRange(new AsnEncodable[] { new ByteValueEntry(false, 2, (AsnEncodable)header) });
            }
            return new DerSequence(list);
        }
        if (names != null) {
            return new ByteValueEntry(false, 1, (AsnEncodable)names);
        }
        return new ByteValueEntry(false, 0, (AsnEncodable)envelope);
    }
}
/// <summary>
/// Makes one pass over the input, reading one character and choosing a token kind from it and from
/// the characters ahead. Where a CssParser helper has to see the first character again, the cursor
/// is rewound by one first. ParseDelimiter and ParseIdentifier are called with that character
/// already consumed.
/// </summary>
internal static class CssTokenizer {
    internal static TokenCursor Tokenize(StringCursor input) {
        // The exception reports the parameter name "inputSource".
        if (input == null) {
            throw new System.ArgumentNullException("inputSource");
        }
        System.Collections.Generic.List<ITokenProvider> components = new System.Collections.Generic.List<ITokenProvider>();
        // The body runs at least once before AtEnd is checked.
        do {
            char c = input.ReadChar();
            // The offset of c. Tokens longer than one character take their span from here.
            int currentOffset = input.PreviousIndex();
            if (CharClassifier.IsWhiteSpace(c)) {
                input.Rewind(1);
                WhitespaceRun whitespaceToken = CssParser.ParseWhitespace(input, true);
                components.Add((ITokenProvider)(object)whitespaceToken);
                continue;
            }
            if (CharClassifier.IsQuote(c)) {
                input.Rewind(1);
                QuotedString stringToken = CssParser.ParseQuotedString(input);
                components.Add((ITokenProvider)(object)stringToken);
                continue;
            }
            if (c == '#') {
                // '#' followed by a name character or a valid escape starts a hash token. A '#' on
                // its own, as in "# x", becomes a delimiter.
                if (CharClassifier.IsNameChar(input.PeekAt(1)) || CharRules.IsEscapedChar(input.PeekAt(1), input.PeekAt(2))) {
                    HashTokenNode hashToken = CssParser.ParseIdentifier(input);
                    components.Add((ITokenProvider)(object)hashToken);
                    continue;
                }
                components.Add((ITokenProvider)(object)CssParser.ParseDelimiter(input));
                continue;
            }
            if (c == '$') {
                if (input.PeekChar() == '=') {
                    // The two-character span is built while PreviousIndex still points at '$'. The
                    // following ReadChar then consumes the '='.
                    AttributeOperator suffixMatch = new AttributeOperator(SubString.Create(input.GetSource(), input.PreviousIndex(), 2), CssTokenKind.SuffixMatchToken);
                    input.ReadChar();
                    components.Add((ITokenProvider)(object)suffixMatch);
                } else {
                    components.Add((ITokenProvider)(object)CssParser.ParseDelimiter(input));
                }
                continue;
            }
            if (c == '(') {
                // The bracket, comma, colon, semicolon and curly-brace branches each emit a
                // single-character token without reading further.
                Token openRound = new Token(SubString.Create(input.GetSource(), input.PreviousIndex(), 1), CssTokenKind.OpeningRoundBracketToken);
                components.Add((ITokenProvider)(object)openRound);
                continue;
            }
            if (c == ')') {
                Token closeRound = new Token(SubString.Create(input.GetSource(), input.PreviousIndex(), 1), CssTokenKind.ClosingRoundBracketToken);
                components.Add((ITokenProvider)(object)closeRound);
                continue;
            }
            if (c == '*') {
                if (input.PeekChar() == '=') {
                    AttributeOperator substringMatch = new AttributeOperator(SubString.Create(input.GetSource(), input.PreviousIndex(), 2), CssTokenKind.SubstringMatchToken);
                    input.ReadChar();
                    components.Add((ITokenProvider)(object)substringMatch);
                } else {
                    components.Add((ITokenProvider)(object)CssParser.ParseDelimiter(input));
                }
                continue;
            }
            if (c == '+' || c == '.') {
                // The sign or dot and the next two characters decide whether a number starts here.
                // "+5" and ".5" become numbers, while "+a" becomes a delimiter. The rewind lets
                // ParseNumeric read the sign or dot itself.
                if (CharRules.IsSignedNumber(c, input.PeekAt(1), input.PeekAt(2))) {
                    input.Rewind(1);
                    NumericToken number = CssParser.ParseNumeric(input);
                    components.Add((ITokenProvider)(object)number);
                } else {
                    components.Add((ITokenProvider)(object)CssParser.ParseDelimiter(input));
                }
                continue;
            }
            if (c == ',') {
                Token comma = new Token(SubString.Create(input.GetSource(), input.PreviousIndex(), 1), CssTokenKind.CommaToken);
                components.Add((ITokenProvider)(object)comma);
                continue;
            }
            if (c == '-') {
                // Checks run in order: a number first ("-5"), then the "-->" marker, then a name
                // ("-foo"), and anything else is a single delimiter.
                if (CharRules.IsSignedNumber(c, input.PeekAt(1), input.PeekAt(2))) {
                    input.Rewind(1);
                    NumericToken number = CssParser.ParseNumeric(input);
                    components.Add((ITokenProvider)(object)number);
                } else if (input.PeekAt(1) == '-' && input.PeekAt(2) == '>') {
                    // Consumes the two characters after '-' so that the whole three-character
                    // marker is one token spanning from currentOffset.
                    input.Skip(2);
                    AttributeOperator cdc = new AttributeOperator(SubString.Create(input.GetSource(), currentOffset, 3), CssTokenKind.CdcToken);
                    components.Add((ITokenProvider)(object)cdc);
                } else if (CharRules.IsNameContinuation(c, input.PeekAt(1), input.PeekAt(2))) {
                    input.Rewind(1);
                    NamedItem4 name = CssParser.ParseValue(input);
                    components.Add((ITokenProvider)(object)name);
                } else {
                    components.Add((ITokenProvider)(object)CssParser.ParseDelimiter(input));
                }
                continue;
            }
            if (c == '/') {
                if (input.PeekChar() == '*') {
                    input.Skip(1);
                    input.ReadUntilToken("*/", true);
                } else {
                    components.Add((ITokenProvider)(object)CssParser.ParseDelimiter(input));
                }
                continue;
            }
            if (c == ':') {
                Token colon = new Token(SubString.Create(input.GetSource(), currentOffset, 1), CssTokenKind.ColonToken);
                components.Add((ITokenProvider)(object)colon);
                continue;
            }
            if (c == ';') {
                Token semicolon = new Token(SubString.Create(input.GetSource(), currentOffset, 1), CssTokenKind.SemicolonToken);
                components.Add((ITokenProvider)(object)semicolon);
                continue;
            }
            if (c == '<') {
                // Needs all three following characters, so "<!-" without the last '-' gives a '<'
                // delimiter.
                if (input.PeekAt(1) == '!' && input.PeekAt(2) == '-' && input.PeekAt(3) == '-') {
                    input.Skip(3);
                    AttributeOperator cdo = new AttributeOperator(SubString.Create(input.GetSource(), currentOffset, 4), CssTokenKind.CdoToken);
                    components.Add((ITokenProvider)(object)cdo);
                } else {
                    components.Add((ITokenProvider)(object)CssParser.ParseDelimiter(input));
                }
                continue;
            }
            if (c == '@') {
                // '@' followed by a valid name start becomes an at-keyword. ReadName consumes the
                // name, and the token span runs from '@' to PreviousIndex.
                if (CharRules.IsNameContinuation(input.PeekAt(1), input.PeekAt(2), input.PeekAt(3))) {
                    string keyword = LexicalHelpers.ReadName(input);
                    VerbatimIdentifierToken atKeyword = new VerbatimIdentifierToken(SubString.CreateBetween(input.GetSource(), currentOffset, input.PreviousIndex()), keyword);
                    components.Add((ITokenProvider)(object)atKeyword);
                } else {
                    components.Add((ITokenProvider)(object)CssParser.ParseDelimiter(input));
                }
                continue;
            }
            // From here on the branches form one if/else chain that reaches the end of the loop
            // body, which has the same effect as the continue statements above.
            if (c == '[') {
                Token openSquare = new Token(SubString.Create(input.GetSource(), currentOffset, 1), CssTokenKind.OpeningSquareBracketToken);
                components.Add((ITokenProvider)(object)openSquare);
            } else if (c == ']') {
                Token closeSquare = new Token(SubString.Create(input.GetSource(), currentOffset, 1), CssTokenKind.ClosingSquareBracketToken);
                components.Add((ITokenProvider)(object)closeSquare);
            } else if (c == '\\') {
                // A backslash that starts a valid escape opens a name, so the cursor is rewound
                // for ParseValue to read it from the backslash.
                if (CharRules.IsEscapedChar(c, input.PeekAt(1))) {
                    input.Rewind(1);
                    NamedItem4 name = CssParser.ParseValue(input);
                    components.Add((ITokenProvider)(object)name);
                } else {
                    components.Add((ITokenProvider)(object)CssParser.ParseDelimiter(input));
                }
            } else if (c == '^') {
                if (input.PeekChar() == '=') {
                    input.Skip(1);
                    AttributeOperator prefixMatch = new AttributeOperator(SubString.Create(input.GetSource(), currentOffset, 2), CssTokenKind.PrefixMatchToken);
                    components.Add((ITokenProvider)(object)prefixMatch);
                } else {
                    components.Add((ITokenProvider)(object)CssParser.ParseDelimiter(input));
                }
            } else if (c == '{') {
                Token openCurly = new Token(SubString.Create(input.GetSource(), currentOffset, 1), CssTokenKind.OpeningCurlyBracketToken);
                components.Add((ITokenProvider)(object)openCurly);
            } else if (c == '}') {
                Token closeCurly = new Token(SubString.Create(input.GetSource(), currentOffset, 1), CssTokenKind.ClosingCurlyBracketToken);
                components.Add((ITokenProvider)(object)closeCurly);
            } else if (CharClassifier.IsDecimalDigit(c)) {
                input.Rewind(1);
                NumericToken number = CssParser.ParseNumeric(input);
                components.Add((ITokenProvider)(object)number);
            } else if (c == 'u' || c == 'U') {
                if (input.PeekAt(1) == '+') {
                    if (CharClassifier.IsHexDigit(input.PeekAt(2)) || input.PeekAt(2) == '?') {
                        input.Skip(1);
                        UnicodeRange unicodeRangeToken = CssParser.ParseUnicodeRange(input);
                        components.Add((ITokenProvider)(object)unicodeRangeToken);
                        continue;
                    }
                }
                input.Rewind(1);
                NamedItem4 name = CssParser.ParseValue(input);
                components.Add((ITokenProvider)(object)name);
            } else if (CharClassifier.IsNameStart(c)) {
                input.Rewind(1);
                NamedItem4 name = CssParser.ParseValue(input);
                components.Add((ITokenProvider)(object)name);
            } else if (c == '|') {
                if (input.PeekChar() == '=') {
                    input.Skip(1);
                    AttributeOperator dashMatch = new AttributeOperator(SubString.Create(input.GetSource(), currentOffset, 2), CssTokenKind.DashMatchToken);
                    components.Add((ITokenProvider)(object)dashMatch);
                } else if (input.PeekChar() == '|') {
                    input.Skip(1);
                    AttributeOperator column = new AttributeOperator(SubString.Create(input.GetSource(), currentOffset, 2), CssTokenKind.ColumnToken);
                    components.Add((ITokenProvider)(object)column);
                } else {
                    components.Add((ITokenProvider)(object)CssParser.ParseDelimiter(input));
                }
            } else if (c == '~') {
                if (input.PeekChar() == '=') {
                    input.Skip(1);
                    AttributeOperator includeMatch = new AttributeOperator(SubString.Create(input.GetSource(), currentOffset, 2), CssTokenKind.IncludeMatchToken);
                    components.Add((ITokenProvider)(object)includeMatch);
                } else {
                    components.Add((ITokenProvider)(object)CssParser.ParseDelimiter(input));
                }
            } else {
                // The character U+FFFF stops tokenizing without emitting a token. Any other
                // character that no branch above handles becomes a delimiter.
                if (c == '\uffff') {
                    break;
                }
                components.Add((ITokenProvider)(object)CssParser.ParseDelimiter(input));
            }
        } while (!input.AtEnd());
        // The cursor keeps whitespace tokens, while comments leave no token behind.
        return new TokenCursor(components);
    }
}
