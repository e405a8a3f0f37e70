/// <summary>
/// Bundles an XmlReaderWrapper with three LookupTable2 tables, for FirstHandler, ContextHolder2 and
/// PathOptions, all created empty in the constructor. Getters return the live tables, and readonly
/// fields keep them from being replaced, so every caller fills and reads the same ones.
/// </summary>
internal sealed class ItemCollections
{
    private readonly XmlReaderWrapper mDocument;

    private readonly LookupTable2<FirstHandler> mDmvList;

    private readonly LookupTable2<ContextHolder2> mXlgList;

    private readonly LookupTable2<PathOptions> mSwkList;

    public ItemCollections(XmlReaderWrapper document)
    {
        mDocument = document;
        mDmvList = new LookupTable2<FirstHandler>();
        mXlgList = new LookupTable2<ContextHolder2>();
        mSwkList = new LookupTable2<PathOptions>();
    }

    public XmlReaderWrapper GetDocument()
    {
        return mDocument;
    }

    public LookupTable2<FirstHandler> GetDmvList()
    {
        return mDmvList;
    }

    public LookupTable2<ContextHolder2> GetXlgList()
    {
        return mXlgList;
    }

    public LookupTable2<PathOptions> GetSwkList()
    {
        return mSwkList;
    }
}
