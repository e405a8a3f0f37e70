/*
 * Serializes an initial fill rule path record as a zeroed buffer of the record's size, setting
 * only the selector byte and the all-pixels flag byte.
 */
using Aspose.PSD.FileFormats.Core.VectorPaths;

internal sealed class InitialFillRuleRecordWrapper : VectorPathBase
{
    internal InitialFillRuleRecordWrapper(VectorPathRecord record) : base(record)
    {
    }

    public override byte[] ToBytes()
    {
        var buffer = new byte[this.pathRecord.SizeOf()];
        //Selector should be 8
        buffer[1] = 8;
        buffer[3] = ((InitialFillRuleRecord)this.pathRecord).IsFillStartsWithAllPixels ? (byte)1 : (byte)0;
        return buffer;
    }
}
