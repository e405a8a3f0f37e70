/*
 * Style entry whose GetKind returns the kind code 14.
 */
using System;

internal sealed class PaletteKindEntry : TimedStyleBase
{
    internal override byte GetKind()
    {
        return Convert.ToByte('\u000e');
    }
}
