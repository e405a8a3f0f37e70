/*
 * Instruction codes with explicit hexadecimal values 0 through 4, contiguous in listed order.
 */
namespace ZenviNor.FileFormats.CF2
{
    public enum CF2InstructionCodes
    {
        AlongDirPaperFibers = 0x00,

        CrossDirectionOfPaperFibers = 0x01,

        Hole = 0x02,

        PeripheralCutting = 0x03,

        ExpandingChamfer = 0x04,
    }
}
