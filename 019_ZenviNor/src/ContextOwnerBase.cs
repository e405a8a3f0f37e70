/*
 * Gives each derived instance its own RasterOperation2, created in the constructor with the
 * instance as owner, and returns it from Holder.
 */
using System.Runtime.CompilerServices;

internal abstract class ContextOwnerBase : ContextRoot
{
    private readonly RasterOperation2 handler;

    private AffineMatrix8 transform;

    protected ContextOwnerBase()
    {
        handler = new RasterOperation2(this);
    }

    [SpecialName]
    public override RecordHandlerBase2 Holder()
    {
        return handler;
    }
}
