/*
 * Base for layout items that hold child items and drive them through measure and arrange passes.
 * RunLayout fixes the order: a size check, measuring, subclass preparation, an optional full
 * second measure, arranging and placing, one more round if the state went dirty, and then the
 * final size and completeness. Subclasses supply the abstract steps and may override the hooks.
 * Each return path calls EndLayout on the drawing options to match BeginLayout.
 */
using System.Collections.Generic;
using System.Drawing;
internal abstract class LayoutBlock : ILayoutInfo
{
    private readonly List<ILayoutInfo> children;
    private SizeF measuredSize = SizeF.Empty;
    protected abstract void PrepareLayout();
    protected abstract void ResetLayout();
    protected abstract bool ShouldSkipLayout();
    protected abstract bool NeedsRelayout();
    protected abstract SizeF ComputeSize();
    protected LayoutBlock(DrawingContext context) : base(context)
    {
        children = new List<ILayoutInfo>();
    }
    public override void ApplyLayoutPass(LayoutPass pass)
    {
        // The pass reaches the whole subtree through the children.
        base.ApplyLayoutPass(pass);
        foreach (ILayoutInfo item in GetChildren())
        {
            item.ApplyLayoutPass(pass);
        }
    }
    protected sealed override void RunLayout()
    {
        GetLayoutState().Reset();
        // The block's own width and height are kept in measuredSize and handed to BeginLayout.
        measuredSize = new SizeF(GetWidth().GetValue(), GetHeight().GetValue());
        GetDrawingContext().GetOptions().BeginLayout(this, measuredSize);
        SetRelayout(false);
        // A zero or negative dimension, or CanLayout returning false, gives an empty size without
        // measuring the children.
        if (measuredSize.Width <= 0f || measuredSize.Height <= 0f || !CanLayout())
        {
            ClearLayout();
            return;
        }
        BeforeLayout();
        // The walker depth is saved so a relayout can restart the children from the same point.
        int depth = GetDrawingContext().GetWalker().GetDepth();
        MeasureAll();
        PrepareLayout();
        if (ShouldSkipLayout())
        {
            ClearLayout();
            return;
        }
        // On relayout the state is reset and the children are measured and prepared again, with
        // SetRelayout(true) visible to subclasses.
        if (NeedsRelayout())
        {
            GetDrawingContext().GetWalker().SetDepth(depth);
            SetRelayout(true);
            ResetLayout();
            MeasureAll();
            PrepareLayout();
        }
        ArrangeChildren();
        PlaceChildren();
        // If the layout state went dirty during placement, the children are remeasured and
        // prepare, arrange and place run once more; this check is not repeated.
        if (RemeasureDirty())
        {
            PrepareLayout();
            ArrangeChildren();
            PlaceChildren();
        }
        SetSize(ComputeSize());
        // Complete only when every child reports complete; a block with no children is complete.
        SetComplete(AreChildrenComplete());
        OnLayoutComplete();
        GetDrawingContext().GetOptions().EndLayout(this);
    }
    private bool AreChildrenComplete()
    {
        foreach (ILayoutInfo item in GetChildren())
        {
            if (!item.IsComplete())
            {
                return false;
            }
        }
        return true;
    }
    private void ClearLayout()
    {
        SetSize(SizeF.Empty);
        GetDrawingContext().GetOptions().EndLayout(this);
    }
    private void MeasureAll()
    {
        MeasureChildren();
        RemeasureDirty();
    }
    /// <summary>
    /// The two dirty flags are checked separately, and each is cleared before its remeasure, so
    /// both can trigger one. Returns whether either did.
    /// </summary>
    private bool RemeasureDirty()
    {
        bool result = false;
        if (GetLayoutState().IsDirty(false))
        {
            GetLayoutState().ClearDirty(false);
            MeasureChildren();
            result = true;
        }
        if (GetLayoutState().IsDirty(true))
        {
            GetLayoutState().ClearDirty(true);
            MeasureChildren();
            result = true;
        }
        return result;
    }
    private void MeasureChildren()
    {
        GetDrawingContext().GetOptions().BeginMeasure(this);
        // Depth is restored after the children, so each measure or arrange pass leaves the walker
        // where it began.
        int depth = GetDrawingContext().GetWalker().GetDepth();
        GetLayoutState().Reset();
        GetLayoutState().Prepare();
        foreach (ILayoutInfo item in GetChildren())
        {
            item.Measure();
        }
        GetDrawingContext().GetWalker().SetDepth(depth);
        GetDrawingContext().GetOptions().EndMeasure();
    }
    private void PlaceChildren()
    {
        GetDrawingContext().GetOptions().BeginArrange(this);
        int depth = GetDrawingContext().GetWalker().GetDepth();
        GetLayoutState().Reset();
        GetLayoutState().Prepare();
        foreach (ILayoutInfo item in GetChildren())
        {
            item.Arrange();
        }
        GetDrawingContext().GetWalker().SetDepth(depth);
        GetDrawingContext().GetOptions().EndArrange();
    }
    protected virtual bool CanLayout()
    {
        return true;
    }
    protected virtual void BeforeLayout()
    {
    }
    protected virtual void ArrangeChildren()
    {
    }
    protected virtual void OnLayoutComplete()
    {
    }
    public SizeF GetMeasuredSize()
    {
        return measuredSize;
    }
    public List<ILayoutInfo> GetChildren()
    {
        return children;
    }
}
