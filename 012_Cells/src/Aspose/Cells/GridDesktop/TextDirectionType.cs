/*
 * Text direction codes: Context at 0, then LeftToRight and RightToLeft.
 */
namespace Aspose.Cells.GridDesktop
{
    public enum TextDirectionType
    {
        Context = 0,
        LeftToRight = 1,
        RightToLeft = 2,
    }
}
