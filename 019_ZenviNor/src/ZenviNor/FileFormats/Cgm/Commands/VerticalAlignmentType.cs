/*
 * Vertical text alignment codes 0 to 6; NORMVERT is zero, the default.
 */
namespace ZenviNor.FileFormats.Cgm.Commands
{

    public enum VerticalAlignmentType
    {
        NORMVERT = 0,
        TOP = 1,
        CAP = 2,
        HALF = 3,
        BASE = 4,
        BOTTOM = 5,
        CONTVERT = 6
    }
}
