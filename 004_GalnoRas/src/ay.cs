/*
 * Creates and opens PDF, presentation, diagram, image, word-processing, workbook, note and archive
 * objects. Each object, or the load options it is built from, is passed to a lazily created
 * singleton processor together with the showWarning flag and the evaluation notice from
 * MergerEnvironment before it is returned. Archives come back wrapped in an ArchiveAdapter and
 * plain streams in a StreamSource. Alongside these, the file holds a page transformer that hands
 * rendered images to WatermarkRenderer2, and a search record that reads its fields in the order
 * Save writes them. It also holds a cmap subtable that yields one FontTable block, a paragraph
 * built from text change nodes, and a stream wrapper that rewinds before each read and disposes
 * the stream it holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Zip;
using Aspose.Zip.Bzip2;
using Aspose.Zip.Gzip;
using Aspose.Zip.Rar;
using Aspose.Zip.Saving;
using Aspose.Zip.SevenZip;
using Aspose.Zip.Tar;
using GalnoRas.Comparison.Options;
using GalnoRas.Parser.Options;
using GalnoRas.Search.Options;
using GalnoRas.Search.Results;
using GalnoRas.Viewer.Fonts;
using Watermark = GalnoRas.Viewer.Options.Watermark;

/// <summary>
/// Opens and creates documents, applying the evaluation notice.
/// </summary>
internal static class DocumentOpener
{
    /// <summary>
    /// Builds a new DraneZo factory on every call and hands it to EncoderText with the flag and the
    /// current notice, so every PDF created or opened below goes through the same factory setup
    /// first.
    /// </summary>
    private static DraneZo.DocumentFactory CreatePdfFactory(bool showWarning)
    {
        var factory = new DraneZo.DocumentFactory();
        LazySingleton<EncoderText>.GetInstance().ProcessString(factory, showWarning, MergerEnvironment.GetInstance6().GetEvaluationNotice());
        return factory;
    }

    /// <summary>
    /// Creates an empty PDF document.
    /// </summary>
    public static DraneZo.Document NewPdfDocument(bool showWarning)
    {
        return CreatePdfFactory(showWarning).CreateDocument();
    }

    /// <summary>
    /// Opens a PDF document from a stream.
    /// </summary>
    public static DraneZo.Document OpenPdfStream(Stream stream, bool showWarning)
    {
        // The stream is passed on at its current position; unlike the archive and stream-source
        // openers further down, nothing here seeks to the start.
        return CreatePdfFactory(showWarning).CreateDocument(stream);
    }

    /// <summary>
    /// Opens a PDF document from a stream with load options.
    /// </summary>
    public static DraneZo.Document OpenDiagram(Stream stream, DraneZo.LoadOptions loadOptions, bool showWarning)
    {
        // Every format's stream opener is named OpenDiagram, and the compiler picks the overload
        // from the static type of loadOptions, so a literal null argument would not compile
        // because it matches several overloads.
        var factory = CreatePdfFactory(showWarning);
        // A null loadOptions falls back to the stream-only overload instead of passing null on to
        // the factory.
        if (loadOptions == null)
        {
            return factory.CreateDocument(stream);
        }
        return factory.CreateDocument(stream, loadOptions);
    }

    /// <summary>
    /// Opens a PDF document from a stream with a password.
    /// </summary>
    public static DraneZo.Document OpenPdfWithPassword(Stream stream, string password, bool showWarning)
    {
        var factory = CreatePdfFactory(showWarning);
        // Null and empty passwords both mean an unprotected document; only a non-empty string
        // selects the password overload.
        if (!string.IsNullOrEmpty(password))
        {
            return factory.CreateDocument(stream, password);
        }
        return factory.CreateDocument(stream);
    }

    /// <summary>
    /// Creates an empty presentation.
    /// </summary>
    public static Aspose.Slides.Presentation NewPresentation(bool showWarning)
    {
        var presentation = new Aspose.Slides.Presentation();
        // Shares the notice step with callers that construct a Presentation themselves and then
        // call ConfigurePresentation.
        return ConfigurePresentation(presentation, showWarning);
    }

    /// <summary>
    /// Applies the evaluation notice to a presentation.
    /// </summary>
    public static Aspose.Slides.Presentation ConfigurePresentation(Aspose.Slides.Presentation presentation, bool showWarning)
    {
        var licenser = LazySingleton<SlidesLicenser>.GetInstance();
        // The notice is applied to the finished presentation object, whereas the stream opener
        // below applies it to the load options before construction.
        licenser.ProcessString(presentation, showWarning, MergerEnvironment.GetInstance6().GetEvaluationNotice());
        return presentation;
    }

    /// <summary>
    /// Opens a presentation from a stream.
    /// </summary>
    public static Aspose.Slides.Presentation OpenDiagram(Stream stream, Aspose.Slides.LoadOptions loadOptions, bool showWarning)
    {
        var licenser = LazySingleton<SlidesLicenser>.GetInstance();
        // The processor receives the load options rather than a presentation, and it runs before
        // the constructor that takes those same options.
        licenser.ProcessString(loadOptions, showWarning, MergerEnvironment.GetInstance6().GetEvaluationNotice());
        return new Aspose.Slides.Presentation(stream, loadOptions);
    }

    /// <summary>
    /// Creates an empty diagram.
    /// </summary>
    public static Aspose.Diagram.Diagram NewDiagram(bool showWarning)
    {
        var diagram = new Aspose.Diagram.Diagram();
        return ConfigureDiagram(diagram, showWarning);
    }

    /// <summary>
    /// Applies the evaluation notice to a diagram.
    /// </summary>
    public static Aspose.Diagram.Diagram ConfigureDiagram(Aspose.Diagram.Diagram diagram, bool showWarning)
    {
        var processor = LazySingleton<TypeIdentifiers>.GetInstance();
        // Same pattern as the presentation path, with the TypeIdentifiers processor applied to an
        // existing diagram.
        processor.ProcessString(diagram, showWarning, MergerEnvironment.GetInstance6().GetEvaluationNotice());
        return diagram;
    }

    /// <summary>
    /// Opens a diagram from a stream.
    /// </summary>
    public static Aspose.Diagram.Diagram OpenDiagram(Stream stream, Aspose.Diagram.LoadOptions loadOptions, bool showWarning)
    {
        var processor = LazySingleton<TypeIdentifiers>.GetInstance();
        // As with presentations, the diagram's load options are processed before the diagram is
        // constructed from the stream.
        processor.ProcessString(loadOptions, showWarning, MergerEnvironment.GetInstance6().GetEvaluationNotice());
        return new Aspose.Diagram.Diagram(stream, loadOptions);
    }

    /// <summary>
    /// Creates a new image.
    /// </summary>
    public static SelneNo.Image CreateImage(SelneNo.ImageOptionsBase options, int width, int height, bool showWarning)
    {
        var image = SelneNo.Image.Create(options, width, height);
        // The image is first created from the options and the width and height, and only then
        // given to the processor.
        LazySingleton<PayloadHasher>.GetInstance().ProcessString(image, showWarning, MergerEnvironment.GetInstance6().GetEvaluationNotice());
        return image;
    }

    /// <summary>
    /// Opens an image from a stream.
    /// </summary>
    public static SelneNo.Image OpenImage(Stream stream, bool showWarning)
    {
        var image = SelneNo.Image.Load(stream);
        LazySingleton<PayloadHasher>.GetInstance().ProcessString(image, showWarning, MergerEnvironment.GetInstance6().GetEvaluationNotice());
        return image;
    }

    /// <summary>
    /// Creates an empty word-processing document.
    /// </summary>
    public static ZenbeMex.Document NewWordDocument(bool showWarning)
    {
        var document = new ZenbeMex.Document();
        // Binds to the ZenbeMex overload of ConfigureNoteDocument because document is a
        // ZenbeMex.Document; the Aspose.Note overload further down uses a different processor.
        return ConfigureNoteDocument(document, showWarning);
    }

    /// <summary>
    /// Applies the evaluation notice to a word-processing document.
    /// </summary>
    public static ZenbeMex.Document ConfigureNoteDocument(ZenbeMex.Document document, bool showWarning)
    {
        var processor = LazySingleton<RegistryKey>.GetInstance();
        processor.ProcessString(document, showWarning, MergerEnvironment.GetInstance6().GetEvaluationNotice());
        return document;
    }

    /// <summary>
    /// Opens a word-processing document from a stream.
    /// </summary>
    public static ZenbeMex.Document OpenDiagram(Stream stream, ZenbeMex.Loading.LoadOptions loadOptions, bool showWarning)
    {
        var processor = LazySingleton<RegistryKey>.GetInstance();
        // The RegistryKey processor is applied to the load options, in the same order as the other
        // stream openers.
        processor.ProcessString(loadOptions, showWarning, MergerEnvironment.GetInstance6().GetEvaluationNotice());
        return new ZenbeMex.Document(stream, loadOptions);
    }

    /// <summary>
    /// Creates an empty workbook.
    /// </summary>
    public static Aspose.Cells.Workbook NewWorkbook(bool showWarning)
    {
        var workbook = new Aspose.Cells.Workbook();
        return ConfigureWorkbook(workbook, showWarning);
    }

    /// <summary>
    /// Applies the evaluation notice to a workbook and reloads it.
    /// </summary>
    public static Aspose.Cells.Workbook ConfigureWorkbook(Aspose.Cells.Workbook workbook, bool showWarning)
    {
        var processor = LazySingleton<SignatureIds>.GetInstance();
        processor.ProcessString(workbook, showWarning, MergerEnvironment.GetInstance6().GetEvaluationNotice());
        // After the processor runs, the workbook is saved to a stream and loaded again through the
        // workbook OpenDiagram overload with default LoadOptions. The returned object is therefore
        // a new Workbook rather than the one passed in, and the processor runs a second time, on
        // those load options.
        return OpenDiagram(workbook.SaveToStream(), new Aspose.Cells.LoadOptions(), showWarning);
    }

    /// <summary>
    /// Opens a workbook from a stream.
    /// </summary>
    public static Aspose.Cells.Workbook OpenDiagram(Stream stream, Aspose.Cells.LoadOptions loadOptions, bool showWarning)
    {
        var processor = LazySingleton<SignatureIds>.GetInstance();
        processor.ProcessString(loadOptions, showWarning, MergerEnvironment.GetInstance6().GetEvaluationNotice());
        return new Aspose.Cells.Workbook(stream, loadOptions);
    }

    /// <summary>
    /// Creates an empty note document.
    /// </summary>
    public static Aspose.Note.Document NewNoteDocument(bool showWarning)
    {
        var document = new Aspose.Note.Document();
        // Binds to the Aspose.Note overload of ConfigureNoteDocument because document is an
        // Aspose.Note.Document.
        return ConfigureNoteDocument(document, showWarning);
    }

    /// <summary>
    /// Applies the evaluation notice to a note document.
    /// </summary>
    public static Aspose.Note.Document ConfigureNoteDocument(Aspose.Note.Document document, bool showWarning)
    {
        var processor = LazySingleton<CachedDataComparer>.GetInstance();
        processor.ProcessString(document, showWarning, MergerEnvironment.GetInstance6().GetEvaluationNotice());
        return document;
    }

    /// <summary>
    /// Opens a note document from a stream.
    /// </summary>
    public static Aspose.Note.Document OpenDiagram(Stream stream, Aspose.Note.LoadOptions loadOptions, bool showWarning)
    {
        var processor = LazySingleton<CachedDataComparer>.GetInstance();
        // The CachedDataComparer processor is applied to the load options before the document
        // reads the stream.
        processor.ProcessString(loadOptions, showWarning, MergerEnvironment.GetInstance6().GetEvaluationNotice());
        return new Aspose.Note.Document(stream, loadOptions);
    }

    /// <summary>
    /// Creates an archive, encrypted when a password is given.
    /// </summary>
    public static IArchiveContainer CreateEncryptedArchive(DocumentFormat format, string password, bool showWarning)
    {
        // Starts with entry settings whose compression and encryption arguments are both null; a
        // non-empty password replaces them with traditional zip encryption built from that
        // password.
        var settings = new ArchiveEntrySettings(null, null);
        if (!string.IsNullOrEmpty(password))
        {
            settings = new ArchiveEntrySettings(null, new TraditionalEncryptionSettings(password));
        }
        return CreateArchiveOfType(settings, format, showWarning);
    }

    /// <summary>
    /// Creates an archive without a password.
    /// </summary>
    public static IArchiveContainer CreateArchive(DocumentFormat format, bool showWarning)
    {
        // Passes a null password, which the IsNullOrEmpty check treats the same as an empty one,
        // giving unencrypted entry settings.
        return CreateEncryptedArchive(format, null, showWarning);
    }

    /// <summary>
    /// Creates an archive of the given format.
    /// </summary>
    public static IArchiveContainer CreateArchiveOfType(ArchiveEntrySettings settings, DocumentFormat format, bool showWarning)
    {
        IArchive archive;
        // Only the default branch, used for any format not listed, consumes settings, so a
        // password given for Gzip, SevenZip, Tar, Rar or Bzip2 has no effect on the created
        // archive.
        switch (format)
        {
            case DocumentFormat.Gzip:
                archive = new GzipArchive();
                break;
            case DocumentFormat.SevenZip:
                // The cast to SevenZipEntrySettings tells the compiler which constructor overload
                // a bare null should bind to.
                archive = new SevenZipArchive((SevenZipEntrySettings)null);
                break;
            case DocumentFormat.Tar:
                archive = new TarArchive();
                break;
            case DocumentFormat.Rar:
                // RarArchive is built over a new empty MemoryStream with null options.
                archive = new RarArchive(new MemoryStream(), null);
                break;
            case DocumentFormat.Bzip2:
                archive = new Bzip2Archive();
                break;
            default:
                archive = new Archive(settings);
                break;
        }
        // Unlike the document paths, ProcessText receives the MergerEnvironment instance itself
        // rather than its evaluation notice.
        LazySingleton<SampleWriter>.GetInstance().ProcessText(archive, showWarning, MergerEnvironment.GetInstance6());
        // The adapter keeps the requested format alongside the archive object.
        return new ArchiveAdapter(archive, format);
    }

    /// <summary>
    /// Opens an archive from a stream.
    /// </summary>
    public static IArchiveContainer OpenArchive(Stream stream, DocumentFormat format, string password, bool showWarning)
    {
        // LoadOptionsFactory packs the format, the password and format-specific load options into
        // one IPayloadItem, which OpenArchiveWithOptions unpacks through Format, Label and
        // Payload.
        IPayloadItem options = LoadOptionsFactory.CreateArchiveWithPassword(format, password);
        return OpenArchiveWithOptions(stream, options, showWarning);
    }

    /// <summary>
    /// Opens an archive from a stream with load options.
    /// </summary>
    public static IArchiveContainer OpenArchiveWithOptions(Stream stream, IPayloadItem options, bool showWarning)
    {
        // Rewinds first so that the archive is read from the stream's beginning even if the stream
        // was written or partly read earlier.
        StreamUtilities2.SeekToStart(stream);
        DocumentFormat format = options.Format();
        IArchive archive;
        switch (format)
        {
            case DocumentFormat.Gzip:
                archive = new GzipArchive(stream, false);
                break;
            case DocumentFormat.SevenZip:
                // The string and Bzip2LoadOptions casts pick the intended constructor overloads
                // for a bare null argument.
                archive = new SevenZipArchive(stream, (string)null);
                break;
            case DocumentFormat.Tar:
                archive = new TarArchive(stream);
                break;
            case DocumentFormat.Rar:
                // Payload is converted with as, so a payload of any other type yields null
                // options.
                var rarOptions = options.Payload() as RarArchiveLoadOptions;
                // The Label value is copied onto the RAR options as the decryption password only
                // when it is non-empty; an empty label leaves the options as they were.
                if (!string.IsNullOrEmpty(options.Label()))
                {
                    rarOptions.DecryptionPassword = options.Label();
                }
                archive = new RarArchive(stream, rarOptions);
                break;
            case DocumentFormat.Bzip2:
                archive = new Bzip2Archive(stream, (Bzip2LoadOptions)null);
                break;
            default:
                // Builds entry settings the same way CreateEncryptedArchive does, so a non-empty
                // Label is used as the traditional encryption password for reading.
                var settings = new ArchiveEntrySettings(null, null);
                if (!string.IsNullOrEmpty(options.Label()))
                {
                    settings = new ArchiveEntrySettings(null, new TraditionalEncryptionSettings(options.Label()));
                }
                // As with RAR, a payload that is not ArchiveLoadOptions gives null, and the
                // Archive constructor then receives null options.
                var loadOptions = options.Payload() as ArchiveLoadOptions;
                archive = new Archive(stream, loadOptions, settings);
                break;
        }
        LazySingleton<SampleWriter>.GetInstance().ProcessText(archive, showWarning, MergerEnvironment.GetInstance6());
        return new ArchiveAdapter(archive, options.Format());
    }

    /// <summary>
    /// Creates an in-memory stream source.
    /// </summary>
    public static IStreamSource CreateMemoryEntry(DocumentFormat format, string password, bool showWarning)
    {
        // Returns a StreamSource over a new, empty MemoryStream tagged only with the format.
        var stream = new MemoryStream();
        return new StreamSource(stream, format);
    }

    /// <summary>
    /// Creates an in-memory stream source without a password.
    /// </summary>
    public static IStreamSource CreateMemoryArchive(DocumentFormat format, bool showWarning)
    {
        // Delegates with a null password.
        return CreateMemoryEntry(format, null, showWarning);
    }

    /// <summary>
    /// Opens a stream source from a file.
    /// </summary>
    public static IStreamSource OpenFileEntry(string path, DocumentFormat format, string password, bool showWarning)
    {
        // The opened FileStream is not closed here; it goes into the returned StreamSource.
        FileStream stream = File.OpenRead(path);
        // The holder carries the format, which OpenStreamWithSettings reads back through
        // holder.Source.
        var holder = new AudioSourceHolder(format);
        return OpenStreamWithSettings(stream, holder, showWarning);
    }

    /// <summary>
    /// Opens a stream source from a stream.
    /// </summary>
    public static IStreamSource OpenStreamEntry(Stream stream, DocumentFormat format, string password, bool showWarning)
    {
        var holder = new AudioSourceHolder(format);
        return OpenStreamWithSettings(stream, holder, showWarning);
    }

    /// <summary>
    /// Opens a stream source with the given settings.
    /// </summary>
    public static IStreamSource OpenStreamWithSettings(Stream stream, AudioSourceHolder holder, bool showWarning)
    {
        // Rewinds before wrapping so that the source starts at the beginning of the stream.
        StreamUtilities2.SeekToStart(stream);
        return new StreamSource(stream, holder.Source);
    }
}

/// <summary>
/// Applies a watermark to rendered pages.
/// </summary>
internal sealed class WatermarkContext : INodeTransformer
{
    private readonly Watermark watermark;
    /// <summary>
    /// Never null after construction: the one-argument constructor gives an empty list, and the
    /// other copies the given sequence.
    /// </summary>
    private readonly List<IFontSource> fontSources;

    internal WatermarkContext(Watermark watermark)
    {
        this.watermark = watermark;
        fontSources = new List<IFontSource>();
    }

    internal WatermarkContext(Watermark watermark, IEnumerable<IFontSource> fontSources)
    {
        this.watermark = watermark;
        // Copying means later changes to the caller's collection do not reach this list; a null
        // sequence makes the List constructor throw ArgumentNullException.
        this.fontSources = new List<IFontSource>(fontSources);
    }

    /// <summary>
    /// The same watermark and fonts are applied to every page; pageNumber does not affect the
    /// result.
    /// </summary>
    public ImageWrapper3 Apply(int pageNumber, ImageWrapper3 image)
    {
        return WatermarkRenderer2.ApplyWatermark(image, watermark, fontSources);
    }
}

/// <summary>
/// A serializable search result record.
/// </summary>
internal sealed class SearchIndexRecord2 : ContentSerializer
{
    private Guid id;
    private SearchResult result;
    private int[] hitPositions;
    private SearchInput source;
    private SearchOptions options;

    /// <summary>
    /// a, b, c and d go straight into the FileHeader together with RecordKind2.SearchRecord, which
    /// marks the record kind.
    /// </summary>
    public SearchIndexRecord2(int a, int b, int c, int d, Guid id, SearchResult result, int[] hitPositions, SearchInput source, SearchOptions options)
        : base(new FileHeader(a, b, c, d, RecordKind2.SearchRecord))
    {
        SetId(id);
        SetResult(result);
        SetHitPositions(hitPositions);
        SetSource(source);
        SetOptions(options);
    }

    /// <summary>
    /// Reads the fields after the already parsed header in exactly the order Save writes them: id,
    /// result, hit positions, source, options. Reordering either side breaks the reading of saved
    /// records.
    /// </summary>
    public SearchIndexRecord2(FileHeader header, Stream stream) : base(header)
    {
        SetId(BinarySerializer.ReadGuid(stream));
        SetResult(SearchResult.Read(stream));
        SetHitPositions(BinarySerializer.ReadInts(stream));
        SetSource(SearchInput.FromStream(stream));
        SetOptions(new SearchOptions(stream));
    }

    public Guid GetId()
    {
        return id;
    }

    private void SetId(Guid value)
    {
        id = value;
    }

    public SearchResult GetResult()
    {
        return result;
    }

    private void SetResult(SearchResult value)
    {
        result = value;
    }

    /// <summary>
    /// Returns the stored array itself, not a copy, so changes made by the caller also change what
    /// Save writes.
    /// </summary>
    public int[] GetHitPositions()
    {
        return hitPositions;
    }

    private void SetHitPositions(int[] value)
    {
        hitPositions = value;
    }

    public SearchInput GetSource()
    {
        return source;
    }

    private void SetSource(SearchInput value)
    {
        source = value;
    }

    public SearchOptions GetOptions()
    {
        return options;
    }

    private void SetOptions(SearchOptions value)
    {
        options = value;
    }

    public override void Save(Stream stream)
    {
        // The header goes first, because the reading constructor receives an already parsed header
        // before it reads the remaining fields.
        GetHeader().Save(stream);
        BinarySerializer.Write(GetId(), stream);
        GetResult().WriteTo(stream);
        BinarySerializer.Write(GetHitPositions(), stream);
        GetSource().Write(stream);
        GetOptions().WriteTo(stream);
    }
}

/// <summary>
/// A character map subtable entry.
/// </summary>
internal sealed class LayoutElement : CmapTable
{
    private readonly int platformId;
    private readonly int encodingId;

    public LayoutElement(SortedValueList<int> ranges, int offset, int platformId, int encodingId) : base(ranges, offset)
    {
        this.platformId = platformId;
        this.encodingId = encodingId;
    }

    protected override IndexedBlock[] CreateBlocks()
    {
        var blocks = new IndexedBlock[1];
        // The single block is built from this subtable's platform and encoding ids and the ranges
        // and offset held by the base class.
        blocks[0] = new FontTable(platformId, encodingId, glyphRanges, glyphOffset);
        return blocks;
    }

    public override bool IsSymbolEncoding
    {
        // True only for platform 3 with encoding 0, which in the TrueType and OpenType cmap table
        // is the Windows symbol encoding; for example (3,1) gives false.
        get { return platformId == 3 && encodingId == 0; }
    }
}

/// <summary>
/// A paragraph made of text change nodes.
/// </summary>
internal sealed partial class ComparisonParagraph2 : IChildNode, IChangeInfo, ICloneable
{
    private ChangeType kind;
    private List<IChangeInfo> children;

    internal ComparisonParagraph2(string text)
    {
        // A new paragraph starts with exactly one TextChangeNode holding the given text.
        Children(new List<IChangeInfo>());
        Children().Add(new TextChangeNode(text));
    }

    public string Text()
    {
        // Returns the same constant whatever the children contain.
        return "Paragraph";
    }

    public string Author()
    {
        string result = "";
        // Concatenates each child's Author without separators; for example, children with authors
        // "A" and "B" give "AB", and an empty child list gives the empty string.
        foreach (IChangeInfo child in Children())
        {
            result += child.Author();
        }
        return result;
    }

    public void SetText(string text)
    {
        // Replaces the whole child list with a new one holding a single text node, so any earlier
        // children are dropped.
        Children(new List<IChangeInfo>());
        Children().Add(new TextChangeNode(text));
    }

    public ChangeType Kind()
    {
        return kind;
    }

    public void SetKind(ChangeType value)
    {
        kind = value;
    }

    public List<IChangeInfo> Children()
    {
        return children;
    }

    public void Children(List<IChangeInfo> value)
    {
        // Stores the given list reference itself, so the caller and this paragraph share one list.
        children = value;
    }

    public object Clone()
    {
        // Clones each child into a new list, so the copy shares no child objects with the
        // original; a clone that is not an IChangeInfo becomes a null entry through as.
        var clonedChildren = new List<IChangeInfo>();
        foreach (IChangeInfo child in Children())
        {
            clonedChildren.Add(child.Clone() as IChangeInfo);
        }
        var copy = new ComparisonParagraph2();
        copy.SetKind(Kind());
        copy.Children(clonedChildren);
        return copy;
    }
}

/// <summary>
/// Wraps a stream to be parsed.
/// </summary>
internal sealed class ParserInput : IDisposable
{
    private Stream stream;
    private FileType fileType;
    private string sourceName;

    public ParserInput(Stream stream, string sourceName, FileType fileType)
    {
        // A null stream is rejected at once; a null sourceName is stored as the empty string, so
        // GetSourceName never returns null.
        if (stream == null)
        {
            throw new ArgumentNullException(nameof(stream));
        }
        this.stream = stream;
        SetSourceName(sourceName == null ? string.Empty : sourceName);
        SetFileType(fileType);
    }

    public FileType GetFileType()
    {
        return fileType;
    }

    private void SetFileType(FileType value)
    {
        fileType = value;
    }

    public string GetSourceName()
    {
        return sourceName;
    }

    private void SetSourceName(string value)
    {
        sourceName = value;
    }

    public Stream OpenStream()
    {
        // Rewinds the one shared stream on every call, so each caller starts at offset zero, but
        // two readers open at the same time share a single position; a stream that cannot seek
        // throws NotSupportedException here.
        stream.Position = 0L;
        return new NonClosingStream(stream, true);
    }

    public long GetLength()
    {
        // Reads Length from the stream directly.
        return stream.Length;
    }

    public void Dispose()
    {
        Dispose(true);
        // Standard dispose pattern; SuppressFinalize stops the finalizer from running once cleanup
        // is done.
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (disposing && stream != null)
        {
            stream.Dispose();
            // Clearing the field makes a second Dispose do nothing; after disposal, OpenStream and
            // GetLength throw NullReferenceException on the null field.
            stream = null;
        }
    }
}
