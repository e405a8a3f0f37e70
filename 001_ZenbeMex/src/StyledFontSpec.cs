/*
 * Adds nothing to FontRun; the constructor forwards size, style and properties.
 */
using System.Drawing;

internal sealed class StyledFontSpec : FontRun
{
    public StyledFontSpec(float size, FontStyle style, TextRunProperties properties) : base(size, style, properties)
    {
    }
}
