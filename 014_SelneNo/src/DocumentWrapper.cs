/*
 * Wraps a PageFrameRecord, either a new MetaRecordSecond or one built from another
 * WarpDescriptorBase, and derives snapshot and copy objects from it. CopyProperties moves seven
 * values (warp item list, page index, page count, row count, weights, layout, document id) from
 * one descriptor to another and is used both when wrapping a foreign descriptor and by
 * CreateSnapshot. The two copy methods carry over only the channels.
 */
using System;

[TagAttribute]
internal sealed class DocumentWrapper
{
    private PageFrameRecord document;

    public DocumentWrapper(bool lossy, bool padding)
    {
        // The record gets one new Guid at construction and, after InitializeDerived, a second
        // separate one through SetId.
        document = new MetaRecordSecond(Guid.NewGuid(), lossy, padding);
        document.InitializeDerived();
        document.SetId(Guid.NewGuid());
    }

    public DocumentWrapper(WarpDescriptorBase other)
    {
        // An existing PageFrameRecord is wrapped directly and CopyProperties is skipped.
        if (other is PageFrameRecord b)
        {
            document = b;
            return;
        }

        var instance = new MetaRecordSecond();
        // The copied values are applied after InitializeDerived, so they are the ones the new
        // record ends up with.
        instance.InitializeDerived();
        CopyProperties(instance, other);
        document = instance;
    }

    internal PageFrameRecord GetDocument()
        => document;

    internal void SetDocument(PageFrameRecord value)
        => document = value;

    public ModelSnapshot CreateSnapshot()
    {
        var result = new ModelSnapshot(document.GetDocumentId(), document.GetIsEnabled());
        CopyProperties(result, document);
        return result;
    }

    public MetaRecordSecond CreateMetadataCopy()
    {
        var result = new MetaRecordSecond();
        result.SetChannels(document.__n1973a6f40bef7decad973825());
        return result;
    }

    public MetaRecordFirst CreateLayerCopy()
    {
        var result = new MetaRecordFirst();
        result.SetChannels(document.__n1973a6f40bef7decad973825());
        return result;
    }

    private static void CopyProperties(WarpDescriptorBase a, WarpDescriptorBase b)
    {
        a.SetWarpItemList(b.GetWarpItemList());
        a.SetPageIndex(b.GetPageIndex());
        a.__n4ad1d0deedd0568b04da1303(b.GetPageCount());
        a.SetRowCount(b.GetRowCount());
        a.SetWeights(b.GetWeights());
        a.SetLayout(b.GetLayout());
        a.SetDocumentId(b.GetDocumentId());
    }
}
