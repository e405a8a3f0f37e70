/*
 * Unions clip paths into a single region as nested clips close. AddClip saves the current path
 * before handing off to the base implementation. RemoveClip transforms the finished path, merges
 * it into the region and restores the saved path, so the two calls must nest in matching pairs.
 */
using System.Collections.Generic;

/// <summary>
/// Accumulates clip paths into a region.
/// </summary>
internal sealed class ClipRegionBuilder : PathBuilder2
{
    private readonly Stack<SelneNo.GraphicsPath> pathStack;

    private SelneNo.Region region;

    public ClipRegionBuilder()
    {
        pathStack = new Stack<SelneNo.GraphicsPath>();
    }

    public SelneNo.Region ClipRegion() => region;

    public override void AddClip(CompositeShape shape)
    {
        if (GetGraphicsPath() != null)
        {
            pathStack.Push(GetGraphicsPath());
        }
        base.AddClip(shape);
    }

    public override void RemoveClip(CompositeShape shape)
    {
        if (shape.RenderTransform != null)
        {
            var transformMatrix = ImagingConverter.ToImagingMatrix(shape.RenderTransform);
            GetGraphicsPath().Transform(transformMatrix);
        }

        // The first closed clip creates the region; each later one is unioned into it.
        if (region == null)
        {
            region = new SelneNo.Region(GetGraphicsPath());
        }
        else
        {
            region.Union(GetGraphicsPath());
        }

        if (pathStack.Count != 0)
        {
            SetGraphicsPath(pathStack.Pop());
        }
    }
}
