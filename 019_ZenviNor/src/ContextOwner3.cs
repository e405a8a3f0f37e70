/*
 * Binds one RasterOperation2 to this instance at construction and returns that same handler from
 * every GetTarget call.
 */
using System.Runtime.CompilerServices;

internal sealed class ContextOwner3 : ArcTool
{
    private readonly RecordHandlerBase2 handler;

    public ContextOwner3()
    {
        handler = new RasterOperation2(this);
    }

    [SpecialName]
    public override RecordHandlerBase2 GetTarget()
    {
        return handler;
    }
}
