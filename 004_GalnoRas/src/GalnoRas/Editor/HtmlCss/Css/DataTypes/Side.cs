/*
 * Internal names for the four box sides, in clockwise order from the top.
 */
namespace GalnoRas.Editor.HtmlCss.Css.DataTypes
{
    internal enum Side
    {
        Top, Right, Bottom, Left
    }
}
