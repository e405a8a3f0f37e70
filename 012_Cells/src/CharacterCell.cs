/*
 * Records a font name and Font, a color, four edge coordinates, and spacing, indent and tracking
 * values as floats.
 */
using System.Drawing;

internal sealed class CharacterCell
{
    internal CharacterCell() { }

    internal string FontName;
    internal float Left;
    internal float Top;
    internal float Right;
    internal float Bottom;
    internal Font Font;
    internal Color Color;
    internal float Spacing;
    internal float Indent;
    internal float Tracking;
}
