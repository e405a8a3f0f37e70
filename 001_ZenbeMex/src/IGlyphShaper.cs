/*
 * Holds two contracts. One shapes a string into clusters for a font, a direction and a kerning
 * choice. The other extends IFontFactory to build FontBase layouts from a name, size and style.
 */
using System.Drawing;
using System.Runtime.InteropServices;

internal interface IGlyphShaper
{
    ZenbeMex.Shaping.Cluster[] Shape(string text, FontBase font, bool isRightToLeft, bool useKerning);
}

[ComVisible(false)]
internal interface IStyledFontFactory : IFontFactory
{
    FontBase CreateLayout(string name, float size, FontStyle style);

    FontBase CreateLayout(string name, float size, FontStyle style, FontStyle fallbackStyle, bool isBold, bool isItalic);
}
