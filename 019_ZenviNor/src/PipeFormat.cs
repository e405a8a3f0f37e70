/*
 * Shape settings tagged by the byte value of '|' that supply no drawing context.
 */
using System;

internal sealed class PipeFormat: ShapeSettings
{
    internal override BoundedDrawable2 CreateContext()
    {
        return null;
    }

    internal override byte GetKind()
    {
        return Convert.ToByte('|');
    }
}
