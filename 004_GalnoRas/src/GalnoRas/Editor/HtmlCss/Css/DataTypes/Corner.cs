/*
 * Internal names for the four box corners, in clockwise order from top left.
 */
namespace GalnoRas.Editor.HtmlCss.Css.DataTypes
{
    internal enum Corner
    {
        TopLeft, TopRight, BottomRight, BottomLeft
    }
}
