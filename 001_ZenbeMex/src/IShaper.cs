/*
 * Turns text and a font run into clusters, with direction and kerning flags.
 */
using ZenbeMex.Shaping;

internal interface IShaper
{
    Cluster[] Shape(string text, FontRun font, bool isRightToLeft, bool applyKerning);
}
