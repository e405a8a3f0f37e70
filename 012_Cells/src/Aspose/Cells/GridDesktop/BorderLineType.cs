/*
 * Numbers the line styles a grid border can use; codes skip 6 and 7, so they are not contiguous.
 */
namespace Aspose.Cells.GridDesktop
{
    public enum BorderLineType
    {
        None = 0,
        Thin = 1,
        Medium = 2,
        Dashed = 3,
        Dotted = 4,
        Thick = 5,
        MediumDashed = 8,
        ThinDashDotted = 9,
        MediumDashDotted = 10,
        ThinDashDotDotted = 11,
        MediumDashDotDotted = 12,
    }
}
