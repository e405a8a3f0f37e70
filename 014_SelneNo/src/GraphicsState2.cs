/*
 * Holds a clip region, a region action and a page unit, and replays them on two targets. ApplyTo
 * sets a System.Drawing Graphics directly, while Paint opens a new clipping group in a
 * SelneNo.Graphics scene tree and makes it the current node. In both paths a set action takes
 * precedence over the stored clip. Clone goes through the protected copy constructor.
 */
using System;
using System.Drawing.Drawing2D;
using SelneNo.Extensions;

[Serializable]
internal sealed class GraphicsState2 : IGdiPageSettings, IPageSettings, IGraphicsPainter
{
    private PdfAction action;
    private SelneNo.Region clip;
    private SelneNo.GraphicsUnit pageUnit = SelneNo.GraphicsUnit.Display;

    public GraphicsState2()
    {
    }

    protected GraphicsState2(GraphicsState2 source)
    {
        Action = source.Action;
        // The clip is copied with DeepClone, while the action reference is shared by both states.
        Clip = source.Clip?.DeepClone();
        PageUnit = source.PageUnit;
    }

    public PdfAction Action
    {
        get => action;
        set => action = value;
    }

    public SelneNo.Region Clip
    {
        get => clip;
        set => clip = value;
    }

    public SelneNo.GraphicsUnit PageUnit
    {
        get => pageUnit;
        set => pageUnit = value;
    }

    public void ApplyTo(System.Drawing.Graphics graphics)
    {
        graphics.PageUnit = (System.Drawing.GraphicsUnit)PageUnit;
        if (Action != null)
        {
            // The Graphics.Clip getter returns a new Region copy, so the action edits that copy,
            // the setter copies it back, and the local copy is then disposed.
            var region = graphics.Clip;
            Action.ApplyToRegion(region);
            graphics.Clip = region;
            region.Dispose();
        }
        else
        {
            if (Clip != null)
            {
                // Clip is read here only to dispose the fresh Region the getter creates; Replace
                // then discards the old clip.
                graphics.Clip.Dispose();
                using (var gdiRegion = Clip.ToGdiRegion())
                {
                    graphics.SetClip(gdiRegion, CombineMode.Replace);
                }
            }
            else
            {
                graphics.Clip.Dispose();
                graphics.ResetClip();
            }
        }
    }

    public IPageSettings Clone()
    {
        return new GraphicsState2(this);
    }

    public override bool Equals(object obj)
    {
        if (obj == this)
            return true;
        if (!(obj is GraphicsState2))
            return false;
        var other = (GraphicsState2) obj;
        // PageUnit is left out, so states that differ only in unit compare equal and hash alike.
        return object.Equals((object) Action, (object) other.Action) && object.Equals((object) Clip, (object) other.Clip);
    }

    public override int GetHashCode()
        => (Action != null ? Action.GetHashCode() : 0) * 397 ^
           (Clip != null ? Clip.GetHashCode() : 0);

    public void Paint(SelneNo.Graphics graphics)
    {
        if (Action != null)
        {
            ShapeGroup2 group = new ShapeGroup2();
            // With no clip on the current node, the action starts from an empty CompositeShape.
            // The group is added under the root, not the current node, so it carries the
            // accumulated ancestor transform itself.
            var currentClip = graphics.GetCurrentNode().Clip != null ? graphics.GetCurrentNode().Clip.Clone() : new CompositeShape();
            group.SetClip(GdiConverter.ApplyRegionAction(Action, currentClip, true));
            var transform = GetAccumulatedTransform(graphics.GetCurrentNode());
            group.SetRenderTransform(transform);
            graphics.GetRootNode().AddChild(group);
            graphics.SetCurrentNode(group);
        }
        else if (Clip != null)
        {
            var group = new ShapeGroup2();
            group.SetClip(GdiConverter.ToGdiRegion(Clip, false));
            graphics.GetRootNode().AddChild(group);
            graphics.SetCurrentNode(group);
        }
        else
            graphics.SetCurrentNode(graphics.GetRootNode());
    }

    /// <summary>
    /// Walks up from node through its parents and collects the RenderTransform of each ShapeGroup2,
    /// node included. It then reverses the list so the root-most transform is multiplied first and
    /// each deeper one is prepended after it.
    /// </summary>
    private TransformMatrix GetAccumulatedTransform(SceneNode node)
    {
        ShapeGroup2 group = null;
        SceneNode current = node;
        var transforms = new System.Collections.Generic.List<TransformMatrix>();
        for (; current != null; current = current.GetParent())
        {
            var candidate = current as ShapeGroup2;
            if ((group = candidate) == null)
                continue;
            if (group.RenderTransform != null)
                transforms.Add(group.RenderTransform);
        }

        transforms.Reverse();
        TransformMatrix result = new TransformMatrix();
        foreach (var transform in transforms)
            result.Multiply(transform, MatrixOrder.Prepend);

        return result;
    }
}
