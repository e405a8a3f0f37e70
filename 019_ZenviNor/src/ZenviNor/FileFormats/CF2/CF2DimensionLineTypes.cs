/*
 * Arrow placements on dimension lines; ArrowsAtBothEnds (3) equals beginning (1) bitwise OR end
 * (2).
 */
namespace ZenviNor.FileFormats.CF2
{
    public enum CF2DimensionLineTypes
    {        
            WithoutArrowsAtEnds = 0x00,

            WithAnArrowAtBeginning = 0x01,

            WithAnArrowAtEnd = 0x02,

            ArrowsAtBothEnds = 0x03
    }
}
