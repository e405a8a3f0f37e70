/*
 * Creates one RasterOperation2 bound to this wrapper at construction, and returns that same
 * handler from every GetTarget call.
 */
using System.Runtime.CompilerServices;

internal sealed class ObjectWrapper : BatchRecordHandler
{
    private readonly RecordHandlerBase2 handler;

    public ObjectWrapper()
    {
        handler = new RasterOperation2(this);
    }

    [SpecialName]
    public override RecordHandlerBase2 GetTarget()
    {
        return handler;
    }
}
