/*
 * A BufferView that has no element type, reports empty bounds and ignores size changes.
 */
using System;

internal sealed class ProxyComponent : BufferView
{
    public ProxyComponent(BufferFactory3 pattern)
        : base(pattern)
    {
    }

    public override Type GetElementType()
    {
        return null;
    }

    public override IntRect GetBounds()
    {
        return IntRect.GetEmpty();
    }

    protected override void OnSizeChanged(long h1, long h0)
    {
    }
}
