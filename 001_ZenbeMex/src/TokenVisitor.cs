/// <summary>
/// Handles the element the writer's reader is on. cgkx moves to that element, keeps its local name
/// and calls cgky for each step while bcub reports more content under that name. The context and
/// reader are fixed at construction, and SetCurrentItem replaces the CellBorderWriter held between
/// calls.
/// </summary>
internal sealed class TokenVisitor : ElementSink
{
    #region Fields
    private CellBorderWriter mCurrentItem;
    private readonly HyperlinkNodeVisitor mContext;
    private readonly SmartTagReader mReader;
    #endregion

    #region Constructors

    internal TokenVisitor(HyperlinkNodeVisitor context, SmartTagReader reader)
    {
        mContext = context;
        this.mReader = reader;
    }

    #endregion

    #region Methods

    internal override void cgkx(DocumentWriter3 writer, FontProperties font)
    {
        ReaderBase2 elem = writer.akhr();
        elem.MoveToElement();
        string head = elem.GetLocalName();
        while (elem.bcub(head))
        {
            this.cgky(writer, font);
        }
    }

    internal void SetCurrentItem(CellBorderWriter item)
    {
        this.mCurrentItem = item;
    }
    #endregion
}
