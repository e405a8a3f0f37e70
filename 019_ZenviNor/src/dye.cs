/*
 * Each handler reports a one-byte kind code taken from a character; the wrapper handler also wraps
 * a new handler in a Polyline3 context.
 */
using System;

internal sealed partial class WrapperEntryHandler : MeshBase
{
    internal override BoundedDrawable2 CreateContext()
    {
        return new Polyline3(new WrapperEntryHandler(this));
    }

    internal override byte GetKind()
    {
        return Convert.ToByte('x');
    }
}

internal sealed class PrefixEntryHandler : NamedEntry2
{
    internal override byte GetKind()
    {
        return Convert.ToByte('@');
    }
}
