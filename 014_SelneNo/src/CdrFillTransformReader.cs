/*
 * Reads six doubles from a record into a Matrix on a CdrFillTransform target; any other target is
 * left alone and nothing is read.
 */
using SelneNo;
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrFillTransformReader : RecordProcessorBase
{
    public CdrFillTransformReader()
        : base()
    {
    }

    protected override void ProcessRecord(CdrBinaryReader reader, CdrReader cdrReader, CdrObject target, int length)
    {
        CdrFillTransform fillTransform = target as CdrFillTransform;
        if (fillTransform == null)
        {
            return;
        }
        double num = (double)reader.ReadDouble();
        double num1 = (double)reader.ReadDouble();
        // The third and sixth values are divided by 254000 and passed last to Matrix; the other
        // four go in read order, unscaled.
        double num2 = (double)reader.ReadDouble() / 254000;
        double num3 = (double)reader.ReadDouble();
        double num4 = (double)reader.ReadDouble();
        double num5 = (double)reader.ReadDouble() / 254000;
        fillTransform.Transform = new Matrix((float)num, (float)num1, (float)num3, (float)num4, (float)num2, (float)num5);
    }
}
