/// <summary>
/// Lays out a paragraph's child items through the LayoutItemBase hooks. OnPrepare adds opcode 30 to
/// the command queue after the base preparation, and ApplyTextSource feeds the options reader.
/// BeginLayout creates a fresh TextLayoutEngine holding every child, so the pending, overflow,
/// flush and extent hooks need it to have run first. FinishItem registers the engine's size under
/// the current item, then resets the engine and seeds it with that item to start the next block.
/// SetBounds transforms the origin and size through the compatibility options and keeps only the
/// resulting location.
/// </summary>
internal sealed class ParagraphLayout : LayoutItemBase
{
    private TextLayoutEngine layoutEngine;
    private readonly LoadOptionsReader optionsReader = new LoadOptionsReader();

    public ParagraphLayout(ContextSource context) : base(context)
    {
    }

    public override void OnPrepare()
    {
        base.OnPrepare();
        GetCommandQueue().Enqueue((OpCode3)30);
    }

    public override void ApplyTextSource(ItemMap<string> source)
    {
        optionsReader.ApplyOptions(source);
    }

    protected override void CommitItems()
    {
        foreach (ItemKey item in GetChildItems())
        {
            optionsReader.GetLoadOptions().Apply(item, GetCurrentItem(), GetLayoutContext().GetMeasureContext());
        }
    }

    protected override void BeginLayout()
    {
        layoutEngine = new TextLayoutEngine(optionsReader, GetLayoutContext().GetMeasureContext());
        foreach (ItemKey item in GetChildItems())
        {
            layoutEngine.Add(item);
        }
    }

    protected override bool HasPendingContent()
    {
        return layoutEngine.HasPending();
    }

    protected override bool IsOverflowing()
    {
        return !layoutEngine.CanFit(GetCurrentItem());
    }

    protected override void FinishItem()
    {
        GetLayoutContext().GetItemRegistry().Register(this, layoutEngine.GetSize(), GetCurrentItem());
        layoutEngine.Reset();
        layoutEngine.Add(GetCurrentItem());
    }

    protected override void FlushLayout()
    {
        layoutEngine.Flush();
    }

    protected override System.Drawing.SizeF GetExtent()
    {
        return layoutEngine.GetSize();
    }

    public override void SetBounds(System.Drawing.SizeF size)
    {
        System.Drawing.RectangleF bounds = optionsReader.GetCompatibilityOptions().Transform(GetOrigin(), new System.Drawing.RectangleF(default(System.Drawing.PointF), size));
        SetLocation(bounds.Location);
    }
}
