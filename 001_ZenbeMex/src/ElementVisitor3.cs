/*
 * Abstract base declaring one operation, Visit, that subclasses implement against an IEventSink.
 */
using ZenbeMex.Shaping;

internal abstract class ElementVisitor3
{
    internal abstract void Visit(IEventSink sink);
}
