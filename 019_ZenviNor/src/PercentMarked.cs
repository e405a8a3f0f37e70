/*
 * Coefficient subclass whose kind code is the byte value of '%', 37.
 */
using System;

internal sealed class PercentMarked : CoefficientBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind()
    {
        return Convert.ToByte('%');
    }
}
