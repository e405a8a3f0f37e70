/*
 * Horizontal cell alignments numbered 0 to 7, with General as 0 and the default.
 */
namespace Aspose.Cells.GridDesktop
{
    public enum HorizontalAlignmentType
    {
        General = 0,
        Left = 1,
        Centred = 2,
        Right = 3,
        Filled = 4,
        Justified = 5,
        CentredAcross = 6,
        Distributed = 7,
    }
}
