/*
 * Collects a memo group's properties into an ItemNode2 and adds it to the context's collection
 * when the group ends. Every member acts only for ChunkMemo words. The paragraph handler gets this
 * class as its host, so the paragraph format it fills is the item's own format.
 */
using System.Collections.Generic;

/// <summary>
/// Handles the tokens of a memo group.
/// </summary>
internal sealed class LayoutHandler : ControlWordHandler, IListFormatHost
{
    private ItemNode2 item;

    private readonly RtfParagraphTokenHandler paragraphHandler;
    private readonly wzp fallbackHandler;

    internal LayoutHandler(ParserContext context) : base(context) 
    {
        paragraphHandler = new RtfParagraphTokenHandler(context, (IListFormatHost)this);
        fallbackHandler = new wzp(context);
    }

    internal override void OnStart(ByteBuffer3 data)
    {
        if (cbxk().coze() != NodeKind4.ChunkMemo)
            return;

        // The new item is numbered one above what baaa returns for the collection that azzz adds
        // it to in OnFinish.
        item = new ItemNode2(cbxi.cysg().fcxy().baaa() + 1);
    }

    internal override void OnFinish()
    {
        if (cbxk().coze() != NodeKind4.ChunkMemo)
            return;

        StyleSpacingAdjuster.AdjustStyle((ILegacyCollection)item.cqdf());

        // These four moves run before cqdi and before the item is added.
        MoveProperty(item.cqdf(), 1160, 1592);
        MoveProperty(item.cqdf(), 1150, 1593);
        MoveProperty(item.cqdf(), 1200, 1594);
        MoveProperty(item.cqdf(), 1220, 1595);

        item.cqdi();

        cbxi.cysg().fcxy().azzz(item);
    }

    private static void MoveProperty(PropertyMap map, int oldKey, int newKey)
    {
        // The new key is set only for a non-null value, but the old key is removed either way;
        // reading it first keeps the value from being lost.
        map.SetIfNotNull(newKey, map.GetValue(oldKey));
        map.Remove(oldKey);
    }

    internal override void ProcessField(ByteBuffer3 data)
    {
        string name = data.dzop();
        if (name == StringTable2.Lookup(-2076631497))
            item.cqdc(data.dzoz());
        else if (name == StringTable2.Lookup(-2076631537))
            item.cqdd(data.dzoz());
        else if (!paragraphHandler.efmy(data))
            fallbackHandler.efmy(data);
    }

    internal override ControlWordHandler TryAccept(ControlWord child)
    {
        // Returning this keeps nested memo words with this handler; any other word is declined
        // with null.
        if (child.coze() == NodeKind4.ChunkMemo)
            return this;

        return null;
    }

    FontProperties IListFormatHost.bmum()
    {
        return null;
    }

    ParagraphFormatData2 IListFormatHost.bmun()
    {
        return item.cqdf();
    }
}
