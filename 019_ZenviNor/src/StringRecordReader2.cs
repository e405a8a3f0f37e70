/*
 * Reads a record body as a label whose byte length comes from GetFlags5, rejecting lengths past
 * the stream's end when the stream can seek.
 */
using System.IO;
using System.Text;

internal sealed class StringRecordReader2 : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 record, BinaryReader reader)
    {
        LabelHolder label = new LabelHolder(record);
        Stream stream = reader.BaseStream;
        if (stream.CanSeek && label.GetFlags5() > stream.Length - stream.Position)
        {
            throw new EndOfStreamException();
        }
        byte[] bytes = reader.ReadBytes((int)label.GetFlags5());
        // ASCII decoding turns each byte above 0x7F into '?', so the label always has exactly as
        // many characters as bytes read.
        label.SetLabel(Encoding.ASCII.GetString(bytes));
        record = label;
        return true;
    }
}
