/*
 * Serializes a rectangle-holding record as two floats followed by its rectangle data. That data is
 * written either by ItemSerializer or by ShortWriter, chosen by a boolean on the record.
 */
using System.IO;

internal sealed class PointRecordWriter : RecordEncoder
{
    public PointRecordWriter()
    {
    }

    internal override void WriteData(BoxRecord d, Stream v)
    {
        RectangleSourceHolder ft = (RectangleSourceHolder)d;
        BinaryWriter sw = new BinaryWriter(v);
        sw.Write((float)ft.nfg());
        sw.Write((float)ft.v());

        if (ft.d())
        {
            new ItemSerializer().Serialize(ft.nfh(), sw);
        }
        else
        {
            new ShortWriter().Serialize(ft.nfh(), sw);
        }
    }
}
