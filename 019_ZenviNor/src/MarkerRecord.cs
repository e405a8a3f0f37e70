/*
 * Reports its kind as the byte code of 'h', which is 104.
 */
using System;

internal sealed class MarkerRecord : HandleObject2
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind() => Convert.ToByte('h');
}
