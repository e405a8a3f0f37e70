/*
 * Abstract font contract for IShapeStyle: a System.Drawing color, a name, an integer size, bold,
 * italic, strikeout, subscript, superscript and height-normalising flags, string strike and
 * underline kinds, a method taking another FontBase, and access to the underlying library object.
 */
using System.Drawing;

internal abstract class FontBase : IShapeStyle
{
    internal abstract Color Color { get; set; }

    internal abstract bool IsBold { get; set; }

    internal abstract bool IsItalic { get; set; }

    internal abstract bool IsNormalizeHeights { get; set; }

    internal abstract bool IsStrikeout { get; set; }

    internal abstract bool IsSubscript { get; set; }

    internal abstract bool IsSuperscript { get; set; }

    internal abstract string Name { get; set; }

    internal abstract int Size { get; set; }

    internal abstract string StrikeType { get; set; }

    internal abstract string Underline { get; set; }

    internal abstract void SetFontProperties(FontBase p0);

    internal abstract object GetAsposeObject();
}
