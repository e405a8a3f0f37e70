/*
 * Stands for a resource with no extent: its maximum position is -1, its bounds are
 * Rectangle.Empty, and position changes have no effect.
 */
using ZenviNor;

internal sealed class EmptyExtent : TrackedResource
{
    [System.Runtime.CompilerServices.SpecialName]
    public override long GetMaxPosition()
    {
        return -1L;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Rectangle GetBounds()
    {
        return Rectangle.Empty;
    }

    protected override void OnPositionChanged(long oldPosition, long newPosition)
    {
    }
}
