/*
 * Creates font descriptors from a name, size and style, from a size alone, or from an existing
 * descriptor.
 */
using System.Drawing;

internal interface IFontFactory2
{
    IFontDescriptor CreateFont(string name, float size, FontStyle style);

    IFontDescriptor CreateDefaultFont(float size);

    IFontDescriptor CreateFontFrom(IFontDescriptor font, float size, FontStyle style);
}
