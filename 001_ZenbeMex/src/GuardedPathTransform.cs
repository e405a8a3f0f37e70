/*
 * Sends shapes through the base wrapper only when edez or edew on the layout context is true. When
 * both are false, text distance is skipped and CanWrapWithoutSplit returns false. When
 * GetKeepWrapping is set, each fragment first passes through PathSegmentHelper.bban.
 */
using System.Collections.Generic;

internal sealed class GuardedPathTransform : ShapeWrapper2
{
    internal GuardedPathTransform(DrawingShape shape, CollectOptions options) : base(shape, options)
    {
    }

    protected override DrawingShape ApplyTextDistance(DrawingShape shape)
    {
        if (!GetLayoutContext().edez() && !GetLayoutContext().edew())
        {
            return shape;
        }
        return base.ApplyTextDistance(shape);
    }

    protected override void AddShapeFragments(List<DrawingShape> fragments, DrawingShape shape)
    {
        if (GetKeepWrapping())
        {
            shape = PathSegmentHelper.bban(shape);
        }
        fragments.Add(shape);
    }

    protected override bool CanWrapWithoutSplit(DrawingShape shape)
    {
        return (GetLayoutContext().edez() || GetLayoutContext().edew()) && base.CanWrapWithoutSplit(shape);
    }
}
