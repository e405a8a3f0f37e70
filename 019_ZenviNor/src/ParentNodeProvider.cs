/*
 * Creates one RasterOperation2 bound to this provider at construction and returns that same
 * instance from every GetTarget call.
 */
using System.Runtime.CompilerServices;

internal sealed class ParentNodeProvider : EntryProcessor
{
    private readonly RecordHandlerBase2 target;

    public ParentNodeProvider()
    {
        target = new RasterOperation2(this);
    }

    [SpecialName]
    public override RecordHandlerBase2 GetTarget()
    {
        return target;
    }
}
