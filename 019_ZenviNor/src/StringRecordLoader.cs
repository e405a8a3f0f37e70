/*
 * Reads a page record made of a length-prefixed ASCII label padded to an even length, followed by
 * two 16-bit fields.
 */
using System.IO;
using System.Text;

internal sealed class StringRecordLoader : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
    {
        PageRecord page = new PageRecord(record);
        BinaryReader reader = new BinaryReader(stream);
        page.SetIndex(reader.ReadInt16());
        // Odd lengths gain one pad byte, so 5 reads 6 bytes, and both the label and the payload
        // include that pad.
        int length = page.GetIndex() + page.GetIndex() % 2;
        byte[] bytes = reader.ReadBytes(length);
        page.SetLabel(Encoding.ASCII.GetString(bytes));
        page.SetPayload(bytes);
        page.SetLevel(reader.ReadInt16());
        page.SetFlags(reader.ReadInt16());
        record = page;
        return true;
    }
}
