/*
 * Supplies record-reading hooks, including an offset of header size minus buffer length minus 16
 * that ignores the bit arguments, so 100 and 40 give 44.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class SizeCalculator : RecordBuilder3
{
    protected override long ComputeOffset(long headerSize, long bufferlength, int sizeBits, long objBitPos)
    {
        return headerSize - bufferlength - 16;
    }

    protected override int ReadShortCode()
    {
        int value = ReadShortField();
        return value;
    }

    protected override long GetBaseOffset()
    {
        long value = ReadLongValue();
        return value;
    }

    protected override int __nb4a0eccff9ececfa90f2f00f()
    {
        return 0;
    }
}
