/*
 * Names which edge or diagonal of a grid cell a border applies to, numbered 0 to 5.
 */
namespace Aspose.Cells.GridDesktop
{
    public enum BorderType
    {
        Left = 0,
        Right = 1,
        Top = 2,
        Bottom = 3,
        DiagonalDown = 4,
        DiagonalUp = 5,
    }
}
