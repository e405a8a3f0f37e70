/// <summary>
/// Builds a field result: CreateFieldResult wraps the items and the document context in an
/// OptionsSource, reads a type string from it with bbhz(), and returns null when that string is
/// null, empty or whitespace. Otherwise CreateHandler compares the string with fixed StringTable
/// entries and constructs the matching handler, falling back to FontRunBuilder for any other value.
/// Every handler receives the same opener, cache, image context and asset source. For the type that
/// selects IncludeFieldHandler, ctx.bbic() runs before the handler is built. GetSummary then
/// follows a fixed chain of navigation calls from the handler and returns that node's summary.
/// </summary>
internal sealed class HandlerFactory
{
    private readonly DocumentContext5 mDocumentContext;
    private readonly CacheBase mCache;
    private readonly IDocumentOpener mDocumentOpener;
    private readonly ImageContext mImageContext;
    private readonly AssetSource mAssetSource;
    public HandlerFactory(DocumentContext5 documentContext, CacheBase cache, IDocumentOpener documentOpener, ImageContext imageContext, AssetSource assetSource)
    {
        mDocumentContext = documentContext;
        mCache = cache;
        mDocumentOpener = documentOpener;
        mImageContext = imageContext;
        mAssetSource = assetSource;
    }
    internal ParagraphSource CreateFieldResult(Collection2 items)
    {
        OptionsSource ctx = new OptionsSource(items, mDocumentContext);
        string group = ctx.bbhz();
        if (string.IsNullOrWhiteSpace(group))
        {
            return null;
        }
        ITreeNode handler = CreateHandler(group, ctx);
        return GetSummary(handler);
    }
    private ITreeNode CreateHandler(string handlerType, OptionsSource ctx)
    {
        if (handlerType == StringTable.cgza(1246956953))
        {
            ctx.bbic();
        }
        FontRunBuilder final;
        if (handlerType == StringTable.cgza(1246956949))
        {
            final = new ExpressionFieldHandler(ctx, mDocumentOpener, mCache, mImageContext, mAssetSource);
        }
        else if (handlerType == StringTable.cgza(1246956929))
        {
            final = new LookupStateNode(ctx, mDocumentOpener, mCache, mImageContext, mAssetSource);
        }
        else if (handlerType == StringTable.cgza(1246956953))
        {
            final = new IncludeFieldHandler(ctx, mDocumentOpener, mCache, mImageContext, mAssetSource);
        }
        else if (handlerType == StringTable.cgza(1246956925))
        {
            final = new LayoutBuilder(ctx, mDocumentOpener, mCache, mImageContext, mAssetSource);
        }
        else if (handlerType == StringTable.cgza(1246956911))
        {
            final = new SealedBuilder(ctx, mDocumentOpener, mCache, mImageContext, mAssetSource);
        }
        else
        {
            final = new FontRunBuilder(ctx, mDocumentOpener, mCache, mImageContext, mAssetSource);
        }
        return final;
    }
    private ParagraphSource GetSummary(ITreeNode value)
    {
        return value.Next().First().Previous().Parent().Last().Root().GetSummary();
    }
}
