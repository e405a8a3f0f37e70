/*
 * Groups items under one font family, size, style and layout; Items starts empty and takes objects
 * of any type.
 */
using System.Collections;
using System.Drawing;

internal sealed class LineGroup
{
    internal string FamilyName;
    internal float FontSize;
    internal FontStyle Style;
    internal FontSpec Layout;
    internal ArrayList Items = new ArrayList();

    public LineGroup()
    {
    }
}
