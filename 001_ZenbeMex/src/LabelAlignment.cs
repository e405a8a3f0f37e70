/*
 * Top is 0 and Bottom is 1. Default aliases Top, so default(LabelAlignment) is Top.
 */
using ZenbeMex.Fonts;
using System.Drawing.Drawing2D;

internal enum LabelAlignment
{
    Top,

    Bottom,

    Default = Top
}
