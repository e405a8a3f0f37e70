/*
 * Builds one shared graph of loading and markup services in a static constructor and hands it out
 * through static accessors and factory methods. The type initializer runs once, before first use,
 * so every caller sees the same instances. Each factory call creates a new loader, reader or
 * writer wired to the shared services, while the accessors return the shared objects themselves.
 * Several services need each other, so they are created first and linked afterwards through
 * AttachRecorder and SetRenderer calls, all before the constructor returns.
 */
using ZenbeMex;
using ZenbeMex.BuildingBlocks;
using ZenbeMex.Loading;
using ZenbeMex.Markup;
internal sealed class ServiceLocator
{
    private static readonly ServiceContext serviceContext;
    private static readonly ShapeCommandWriter shapeCommandWriter;
    private static readonly CommandDispatcher commandDispatcher;
    private static readonly PrintfFormatParser formatParser;
    private static readonly IOptionsSource optionsSource;
    private static readonly CustomFieldHandler customFieldHandler;
    private static readonly ContentHandler contentHandler;
    private static readonly ImageImporter imageImporter;
    private static readonly ChartFrameLayout chartFrameLayout;
    private static readonly ResourceRegistry resourceRegistry;
    private static readonly ItemCache itemCache;
    private static readonly ChangeRecorder changeRecorder;
    private static readonly ILoadObserver loadObserver;
    static ServiceLocator()
    {
        loadObserver = new ILoadObserver();
        itemCache = new ItemCache();
        ServiceSettings settings = new ServiceSettings();
        HyperlinkFieldWriter hyperlinkWriter = new HyperlinkFieldWriter();
        FontRegistry fontRegistry = new FontRegistry();
        // settings is shared by serviceContext here and by customFieldHandler further down.
        serviceContext = new ServiceContext(settings);
        // The recorder and its two renlevextors reference each other. The recorder is built first
        // and then attached back to them.
        changeRecorder = new ChangeRecorder(hyperlinkWriter, fontRegistry);
        hyperlinkWriter.AttachRecorder(changeRecorder);
        fontRegistry.AttachRecorder(changeRecorder);
        // changeListener is used only by customFieldHandler.
        ChangeListener changeListener = new ChangeListener(changeRecorder);
        commandDispatcher = new CommandDispatcher(serviceContext, loadObserver);
        formatParser = new PrintfFormatParser(serviceContext, commandDispatcher);
        // shapeCommandWriter needs the parser, the recorder and the observer, so it is built after
        // them; the lines below then hand it to four services created earlier.
        shapeCommandWriter = new ShapeCommandWriter(formatParser, changeRecorder, loadObserver);
        changeRecorder.SetRenderer(shapeCommandWriter);
        commandDispatcher.SetRenderer(shapeCommandWriter);
        serviceContext.SetRenderer(shapeCommandWriter);
        loadObserver.SetRenderer(shapeCommandWriter);
        // Built after the renderer wiring; it feeds resourceRegistry, optionsSource and
        // customFieldHandler.
        ParagraphFieldProcessor fieldProcessor = new ParagraphFieldProcessor(commandDispatcher, changeRecorder);
        resourceRegistry = new ResourceRegistry(fieldProcessor);
        optionsSource = new IOptionsSource(fieldProcessor);
        // One nodeFactory is shared by customFieldHandler and imageImporter.
        NodeFactory nodeFactory = new NodeFactory();
        customFieldHandler = new CustomFieldHandler(optionsSource, serviceContext, fieldProcessor, settings, changeListener, hyperlinkWriter, shapeCommandWriter, nodeFactory);
        contentHandler = new ContentHandler(commandDispatcher, serviceContext);
        imageImporter = new ImageImporter(commandDispatcher, serviceContext, nodeFactory);
        chartFrameLayout = new ChartFrameLayout(optionsSource, commandDispatcher, resourceRegistry);
    }
    /// <summary>
    /// Each call returns a new DocumentContext for the caller's document and options, sharing
    /// contentHandler, optionsSource, imageImporter and loadObserver.
    /// </summary>
    internal static DocumentContext CreateLoader(AssemblyModel model, DocumentSource3 source, Document document, LoadOptions loadOptions, LoadContext context)
    {
        return new DocumentContext(model, source, document, loadOptions, context, contentHandler, optionsSource, imageImporter, loadObserver);
    }
    internal static DocumentContext CreateDefaultLoader(DocumentSource3 source)
    {
        // Same shared services, but with a fresh ResourceArchive, a blank Document and default
        // LoadOptions and LoadContext.
        return new DocumentContext(new ResourceArchive(), source, new Document(DocumentKind.Blank), new LoadOptions(), new LoadContext(), contentHandler, optionsSource, imageImporter, loadObserver);
    }
    internal static InlineMarkupWriter CreateInlineMarkupWriter()
    {
        // The four writer factories differ only in markup level, and the row and cell ones also
        // take the row format; all share changeRecorder.
        return new InlineMarkupWriter(changeRecorder, MarkupLevel.Inline);
    }
    internal static InlineMarkupWriter CreateBlockMarkupWriter()
    {
        return new InlineMarkupWriter(changeRecorder, MarkupLevel.Block);
    }
    internal static InlineMarkupWriter CreateRowMarkupWriter(RowFormat rowFormat)
    {
        return new InlineMarkupWriter(changeRecorder, MarkupLevel.Row, rowFormat);
    }
    internal static InlineMarkupWriter CreateCellMarkupWriter(RowFormat rowFormat)
    {
        return new InlineMarkupWriter(changeRecorder, MarkupLevel.Cell, rowFormat);
    }
    internal static MarkupLevelExporter CreateInlineMarkupReader()
    {
        // The reader factories mirror the writer ones, building MarkupLevelExporter on the same
        // recorder.
        return new MarkupLevelExporter(changeRecorder, MarkupLevel.Inline);
    }
    internal static MarkupLevelExporter CreateBlockMarkupReader()
    {
        return new MarkupLevelExporter(changeRecorder, MarkupLevel.Block);
    }
    internal static MarkupLevelExporter CreateRowMarkupReader(RowFormat rowFormat)
    {
        return new MarkupLevelExporter(changeRecorder, MarkupLevel.Row, rowFormat);
    }
    internal static MarkupLevelExporter CreateCellMarkupReader(RowFormat rowFormat)
    {
        return new MarkupLevelExporter(changeRecorder, MarkupLevel.Cell, rowFormat);
    }
    internal static FieldScanner CreateFieldScanner(DocumentBuilder3 builder)
    {
        return new FieldScanner(builder, serviceContext, changeRecorder, shapeCommandWriter);
    }
    internal static GlossaryLoader CreateGlossaryLoader(AssemblyModel model, DocumentSource3 source, GlossaryDocument glossary, LoadOptions loadOptions, LoadContext context)
    {
        // Like CreateLoader, but builds a GlossaryLoader for a glossary document.
        return new GlossaryLoader(model, source, glossary, loadOptions, context, contentHandler, optionsSource, imageImporter, loadObserver);
    }
    internal static ServiceContext GetBaseServices()
    {
        // The accessors from here on return the single shared instance each time, never a new
        // object.
        return serviceContext;
    }
    internal static ShapeCommandWriter GetParagraphRegistry()
    {
        return shapeCommandWriter;
    }
    internal static CommandDispatcher GetStyleHost()
    {
        return commandDispatcher;
    }
    internal static PrintfFormatParser GetFieldResolver()
    {
        return formatParser;
    }
    internal static IOptionsSource GetStateTracker()
    {
        return optionsSource;
    }
    internal static CustomFieldHandler GetBookmarkProcessor()
    {
        return customFieldHandler;
    }
    internal static ContentHandler GetPageLayouter()
    {
        return contentHandler;
    }
    internal static ImageImporter GetTableLayouter()
    {
        return imageImporter;
    }
    internal static ChartFrameLayout GetMarkupBuilder()
    {
        return chartFrameLayout;
    }
    internal static ResourceRegistry GetResourceRegistry()
    {
        return resourceRegistry;
    }
    internal static ItemCache GetItemCache()
    {
        return itemCache;
    }
    internal static ILoadObserver GetTextBuffer()
    {
        return loadObserver;
    }
}
