/*
 * Centered is 0 and Match is 1. Default aliases Centered, matching default(PictureAlignment).
 */
using ZenbeMex.Fields;

internal enum PictureAlignment
{
    Centered,

    Match,

    Default = Centered
}
