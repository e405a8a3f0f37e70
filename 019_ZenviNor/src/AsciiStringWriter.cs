/*
 * Writes a label record's text as ASCII into a byte array whose length comes from GetFlags5, so
 * any space the text leaves stays zero.
 */
using System.IO;
using System.Text;

internal sealed class AsciiStringWriter : SizedRecordWriter3
{
    protected override bool WriteRecord(
        RecordBase3 record,
        BinaryWriter writer)
    {
        LabelHolder holder = (LabelHolder)record;
        byte[] bytes = new byte[(int)holder.GetFlags5()];
        Encoding.ASCII.GetBytes(holder.GetLabel(), 0, holder.GetLabel().Length, bytes, 0);
        writer.Write(bytes);
        return true;
    }
}
