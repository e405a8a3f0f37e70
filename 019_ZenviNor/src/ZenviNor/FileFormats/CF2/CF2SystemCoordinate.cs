/*
 * Coordinate system codes where UM is 0 and UI is 1.
 */
namespace ZenviNor.FileFormats.CF2
{
    public enum CF2SystemCoordinate
    {
        UM = 0x00,
        UI = 0x01
    }
}
