/*
 * Vertical alignments numbered 0 to 4, with Top as 0 and the default.
 */
namespace Aspose.Cells.GridDesktop
{
    public enum VerticalAlignmentType
    {
        Top = 0,
        Centred = 1,
        Bottom = 2,
        Justified = 3,
        Distributed = 4,
    }
}
