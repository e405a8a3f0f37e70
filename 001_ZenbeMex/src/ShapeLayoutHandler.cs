/*
 * Builds a chart layout while a chart keyword group is read. Entering the node creates a wra
 * numbered one past abil() of the document's collection, and keyword attributes fill it. At
 * document end the layout is cleaned, four attributes are moved, it is finalized with evma and
 * added with abik. The enter and end steps act only when bjog().ebmc() is Chart.
 */
using ZenbeMex.Drawing.Charts;

internal sealed class ShapeLayoutHandler : NodeResult, miw
{
    internal ShapeLayoutHandler(RtfReaderContext ctx) : base(ctx)
    {
        this.firstHandler = new wbh(ctx, this);
        this.secondHandler = new oxv(ctx);
    }

    #region NodeResult members

    internal override void OnNodeEnter(KeywordToken args)
    {
        if (this.bjog().ebmc() != KeywordCode.Chart) return;

        this.layout = new wra(bjod.GetDocument().fdeu().abil() + 1);
    }

    internal override void OnDocumentEnd()
    {
        if (this.bjog().ebmc() != KeywordCode.Chart) return;

        StyleCleaner.cklm((wsg) this.layout.evlx());

        // The four attributes must move before evma finalizes the layout.
        MoveAttribute(this.layout.evlx(), 1160, 1592);
        MoveAttribute(this.layout.evlx(), 1150, 1593);
        MoveAttribute(this.layout.evlx(), 1200, 1594);
        MoveAttribute(this.layout.evlx(), 1220, 1595);

        this.layout.evma();

        bjod.GetDocument().fdeu().abik(this.layout);
    }

    /// <summary>
    /// Copies the value stored under id to po, then removes id; removing first would copy a value
    /// that is already gone.
    /// </summary>
    private static void MoveAttribute(AttributeContainer bag, int id, int po)
    {
        bag.eeky(po, bag.eekw(id));
        bag.bedi(id);
    }

    internal override void ProcessAttribute(KeywordToken args)
    {
        string errorText = args.aesq();

        // Two named keywords set layout values directly; any other keyword goes to firstHandler,
        // and to secondHandler only when agwz returns false.
        if (errorText == StringTable.cgza(1247294893))
        {
            this.layout.evlu(args.aeta());
        }
        else if (errorText == StringTable.cgza(1247294917))
        {
            this.layout.evlv(args.aeta());
        }
        else if (!firstHandler.agwz(args))
        {
            secondHandler.agwz(args);
        }
    }

    /// <summary>
    /// Nested chart nodes are handled by this same instance and so share its layout; any other
    /// child gets no handler.
    /// </summary>
    internal override NodeResult GetChildHandler(NodeItem sg)
    {
        if (sg.ebmc() == KeywordCode.Chart)
        {
            return this;
        }

        return null;
    }

    RunFormat miw.ayiw()
    {
        return null;
    }

    ParagraphFormat2 miw.ayix()
    {
        return this.layout.evlx();
    }

    #endregion

    #region Data members

    private wra layout;
    private readonly wbh firstHandler;
    private readonly oxv secondHandler;

    #endregion
}
