/*
 * Identifies this handle object by kind byte 80, the ASCII code of 'P'.
 */
using System;

internal sealed class PlotMarkerTag : HandleObject2
{
    internal override byte GetKind()
    {
        return Convert.ToByte('P');
    }
}
