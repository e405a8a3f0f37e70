/*
 * A mesh variant that creates no context (it returns null) and reports its kind as the byte code
 * of the character 'T'.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class ByteValueProvider : MeshBase
{
    [SpecialName]
    internal override BoundedDrawable2 CreateContext()
    {
        return null;
    }

    [SpecialName]
    internal override byte GetKind()
    {
        return Convert.ToByte('T');
    }
}
