/*
 * Horizontal text alignment codes 0 to 4; NORMHORIZ is zero, the default.
 */
namespace ZenviNor.FileFormats.Cgm.Commands
{
    public enum HorizontalAlignmentType
    {

        NORMHORIZ = 0,
        LEFT = 1,
        CTR = 2,
        RIGHT = 3,
        CONTHORIZ = 4
    }
}
