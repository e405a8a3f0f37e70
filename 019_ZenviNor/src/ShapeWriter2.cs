using System.IO;

internal sealed class ShapeWriter2 : BinaryWritableBase
{
    internal override void WriteTo(KindedBase value, BinaryWriter writer)
    {
        RecordSet2 record = (RecordSet2)value;
        writer.Write(record.GetCode());
        BinaryArrayHelper.WriteSingleArray(record.GetValues(), writer);
        ArrayWriters2.WriteSections(record.GetItems(), writer);
    }
}
