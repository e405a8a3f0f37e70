/*
 * Maps a PathFillMode to the matching System.Drawing FillMode, Alternate or Winding. Any other
 * value raises InvalidOperationException naming that value.
 */
using System;
using System.Drawing.Drawing2D;

internal sealed class FillModeConverter
{
    internal static FillMode ToGdiFillMode(PathFillMode fillMode)
    {
        var result = fillMode switch
        {
           PathFillMode.Alternate => FillMode.Alternate,
           PathFillMode.Winding => FillMode.Winding,
           _ => throw new InvalidOperationException(string.Format("Unknown GDI fill mode[{0}].", fillMode)),
        };
        return result;
    }
}
