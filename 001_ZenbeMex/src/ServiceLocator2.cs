/*
 * Builds one shared set of reading and writing components in the static constructor and hands them
 * out through static getters and the CreateReader and CreateHandler factories. Construction order
 * matters: several components need each other, so some are created first and connected afterwards
 * through setter calls. Every reader created here shares the same StylesLoader, ListReader and
 * NodeVisitorBase instances.
 */
using System.IO;

internal static class ServiceLocator2
{
    static ServiceLocator2()
    {
        propertyWriter = new WordMlPropertyWriter();
        nodeVisitor = new NodeVisitorBase();
        defaultPart = new DefaultPart();
        dqr resolver;
        HyperlinkFieldHandler2 hyperlinkHandler;
        NodeFactory nodeFactory;
        oan settings = new oan();
        hyperlinkHandler = new HyperlinkFieldHandler2();
        // The resolver and the hyperlink handler refer to each other: the resolver takes the
        // handler now, and the handler receives the resolver through ewta right after.
        resolver = new dqr(hyperlinkHandler);
        sharedResolver = resolver;
        hyperlinkHandler.ewta((ShapeRenderer4)resolver);
        luw updater = new luw(resolver);
        // CommandRouter and NodeVisitorBase exist before ContentWriter does. Both then receive it
        // through SetTarget and SetContentWriter, closing the cycle between router, parser and
        // writer.
        commandRouter = new CommandRouter(propertyWriter, nodeVisitor);
        formatParser = new PrintfFormatParser(propertyWriter, commandRouter);
        contentWriter = new ContentWriter(formatParser, nodeVisitor);
        commandRouter.SetTarget(contentWriter);
        nodeVisitor.SetContentWriter(contentWriter);
        fieldProcessor = new ParagraphFieldProcessor2(commandRouter, resolver);
        borderCache = new ijo(fieldProcessor);
        elementReader = new WordMlElementReader(resolver);
        // One NodeFactory goes to both the omx builder and the ListReader, so they create nodes
        // through the same instance.
        nodeFactory = new NodeFactory();
        documentBuilder = new omx(elementReader, propertyWriter, fieldProcessor, settings, updater, hyperlinkHandler, nodeFactory);
        stylesLoader = new StylesLoader(commandRouter, propertyWriter);
        listReader = new ListReader(propertyWriter, commandRouter, nodeFactory);
        textRenderer = new lwv(elementReader, commandRouter, borderCache);
    }

    /// <summary>
    /// Uses the caller's LoadOptions and passes false; the overload below builds default
    /// LoadOptions and passes true.
    /// </summary>
    internal static WordMlDocumentReader CreateReader(Stream stream, ZenbeMex.Loading.LoadOptions loadOptions, ZenbeMex.Document document)
    {
        return new WordMlDocumentReader(stream, document, loadOptions, false, stylesLoader, listReader, nodeVisitor);
    }

    internal static WordMlDocumentReader CreateReader(Stream stream, ZenbeMex.Document document)
    {
        return new WordMlDocumentReader(stream, document, new ZenbeMex.Loading.LoadOptions(), true, stylesLoader, listReader, nodeVisitor);
    }

    internal static bqx CreateHandler(DocumentBuilder3 builder)
    {
        // Combines the given builder with ServiceLocator's base services and the same resolver the
        // static components use.
        return new bqx(builder, ServiceLocator.GetBaseServices(), sharedResolver);
    }

    internal static WordMlPropertyWriter GetContext()
    {
        return propertyWriter;
    }

    internal static ContentWriter GetLayoutCache()
    {
        return contentWriter;
    }

    internal static CommandRouter GetLayoutEngine()
    {
        return commandRouter;
    }

    internal static PrintfFormatParser GetPageLayout()
    {
        return formatParser;
    }

    internal static WordMlElementReader GetFontCache()
    {
        return elementReader;
    }

    internal static omx GetDocumentBuilder()
    {
        return documentBuilder;
    }

    internal static StylesLoader GetStyleResolver()
    {
        return stylesLoader;
    }

    internal static ParagraphFieldProcessor2 GetNodeFactory()
    {
        return fieldProcessor;
    }

    internal static lwv GetTextRenderer()
    {
        return textRenderer;
    }

    internal static ijo GetBorderCache()
    {
        return borderCache;
    }

    internal static DefaultPart GetMetadataCache()
    {
        return defaultPart;
    }

    private static readonly WordMlPropertyWriter propertyWriter;

    private static readonly ContentWriter contentWriter;

    private static readonly CommandRouter commandRouter;

    private static readonly PrintfFormatParser formatParser;

    private static readonly WordMlElementReader elementReader;

    private static readonly omx documentBuilder;

    private static readonly StylesLoader stylesLoader;

    private static readonly ListReader listReader;

    private static readonly ParagraphFieldProcessor2 fieldProcessor;

    private static readonly lwv textRenderer;

    private static readonly ijo borderCache;

    private static readonly DefaultPart defaultPart;

    private static readonly dqr sharedResolver;

    private static readonly NodeVisitorBase nodeVisitor;
}
