/// <summary>
/// Matches header and item patterns and collects their results into one ContextHolder8. The
/// constructor sets the byte patterns and registers an ehk child followed by an iea child. Accept
/// adds each matched child's result to the list and keeps the list level at the highest level seen.
/// ResetState or SetItemList must supply the list before Accept runs.
/// </summary>
internal sealed class PageListContainer : ChainedRuleBase
{
    private ContextHolder8 mItemList;

    public PageListContainer(DecodeContext context, ChainedRuleBase parent) : base(context, parent)
    {
        SetSkipsOnMatch(true);

        boow = new byte[][]{System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481016))};

        boov = new byte[][]{System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480908)), System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480898)), System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312477108)), System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312477002)), System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312477096)), System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312477118))};

        SetChildren(new PatternNode[]{new ehk(context, this), new iea(context, this)});
    }

    public ContextHolder8 GetItemList()
    {
        return mItemList;
    }

    public void SetItemList(ContextHolder8 itemList)
    {
        mItemList = itemList;
    }

    public override void ResetState()
    {
        mItemList = new ContextHolder8();

        base.ResetState();
    }

    protected override void Advance(int count)
    {
        base.Advance(count);
    }

    public override void Accept(object item)
    {
        iea entry = item as iea;

        // After the first iea item, the ehk child at index 0 is disabled, so header matches stop
        // once items begin.
        if (entry != null)
        {
            ((ehk)GetChildren()[0]).SetEnabled(false);

            mItemList.GetContext().Add(entry.bpdd());

            // The level becomes the larger of the current level and the entry's pmu value; for
            // example, current 2 with 3 gives 3, while current 2 with 1 keeps 2.
            mItemList.SetLevel(mItemList.GetLevel() >= entry.bpdd().pmu() ? mItemList.GetLevel() : entry.bpdd().pmu());
        }
        else
        {
            ehk header = item as ehk;

            if (header != null)
            {
                mItemList.GetContext().Add(header.aupz());

                mItemList.SetLevel(mItemList.GetLevel() >= header.aupz().pmu() ? mItemList.GetLevel() : header.aupz().pmu());
            }
        }

        base.Accept(item);
    }
}
