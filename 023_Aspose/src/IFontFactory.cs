/*
 * Contract creating a Font2 from a name and style, or a System.Drawing Font that also takes a
 * size.
 */
using System.Drawing;

internal interface IFontFactory
{
    Font2 CreateFamily(string name, FontStyle style);
    Font CreateFont(string name, float size, FontStyle style);
}
