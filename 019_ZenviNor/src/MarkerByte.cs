/*
 * Sample buffer whose kind is the byte value of 'B', which is 66.
 */
using System;

internal sealed class MarkerByte : SampleBuffer5
{
    internal override byte GetKind()
    {
        return Convert.ToByte('B');
    }
}
