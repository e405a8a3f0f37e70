/*
 * Reads a package from a byte array, finds its office document part and then the theme part
 * related to that document, and passes both along with the reader to ThemeLoader inside an
 * ImportSession. The handlers and observer held in static fields are created once by the static
 * constructor, so every ImportSession receives the same instances.
 */
using ZenbeMex;

/// <summary>
/// Applies the theme from an embedded document package to a document. The renlevextors are built
/// once and shared by every import.
/// </summary>
internal sealed class DocumentImporter3
{
    private static readonly IOptionsSource optionsSource;

    private static readonly ContentHandler contentHandler;

    private static readonly ImageImporter imageImporter;

    private static readonly ILoadObserver loadObserver;

    static DocumentImporter3()
    {
        loadObserver = new ILoadObserver();
        ServiceContext serviceContext = new ServiceContext();
        HyperlinkFieldWriter hyperlinkWriter = new HyperlinkFieldWriter();
        FontRegistry fontRegistry = new FontRegistry();
        ChangeRecorder changeRecorder = new ChangeRecorder(hyperlinkWriter, fontRegistry);
        CommandDispatcher dispatcher = new CommandDispatcher(serviceContext, loadObserver);
        ShapeCommandWriter commandWriter = new ShapeCommandWriter(new PrintfFormatParser(serviceContext, dispatcher), changeRecorder, loadObserver);
        // ChangeRecorder and ShapeCommandWriter need each other, so the recorder is built without
        // a writer and receives it here once the writer exists; skipping this leaves the recorder
        // without a writer.
        changeRecorder.SetWriter(commandWriter);
        optionsSource = new IOptionsSource(new ParagraphFieldProcessor(dispatcher, changeRecorder));
        NodeFactory nodeFactory = new NodeFactory();
        contentHandler = new ContentHandler(dispatcher, serviceContext);
        imageImporter = new ImageImporter(dispatcher, serviceContext, nodeFactory);
    }

    internal static void ImportDocument(Document doc, byte[] oleData)
    {
        ResourceArchive reader = new ResourceArchive(new System.IO.MemoryStream(oleData));
        // The office document part is looked up with null as the starting part, and its result
        // anchors the theme lookup on the next line.
        DocumentSource3 sourceDocRels = reader.FindPart(null, ListContext.CreateQuery(PackagePartKind.OfficeDocument, false));
        // The theme is searched relative to the document part found above, so the theme that is
        // applied depends on that first lookup.
        DocumentSource3 themeRels = reader.FindPart(sourceDocRels, ListContext.CreateQuery(PackagePartKind.Theme, false));
        ThemeLoader.ImportDocumentTheme(CreateSession(doc, reader, themeRels));
    }

    private static ImportSession CreateSession(Document doc, ResourceArchive reader, DocumentSource3 themeRels)
    {
        return new ImportSession(doc, reader, themeRels, contentHandler, optionsSource, imageImporter, loadObserver);
    }
}
