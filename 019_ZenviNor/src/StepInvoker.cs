/*
 * Reads its header as a count and then an integer, in that order.
 */
using ZenviNor.FileFormats.Cad;

internal class StepInvoker : SectionedRecord2
{
    protected override void ReadHeader()
    {
        ReadCount();
        ReadInt();
    }
}
