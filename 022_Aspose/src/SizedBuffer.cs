/*
 * Value node that passes 20 to its base and carries an unset nuint.
 */
using System;

internal sealed class SizedBuffer : ValueNodeBase
{
    private nuint nativeSize;

    public SizedBuffer()
        : base(20)
    {
    }
}
