/*
 * Reads an entry as a rectangle, an Int32 byte count and that many bytes. These go into a
 * HeaderRecord9 built around the incoming image, which then replaces the caller's image through
 * the ref parameter.
 */
using ZenviNor;
using System.IO;

internal sealed class EntryReader2 : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 image, BinaryReader reader, DecoderTables3 tables)
    {
        HeaderRecord9 headerRecord = new HeaderRecord9(image);
        headerRecord.SetRectangle(RectangleIO.ReadRect(reader));
        headerRecord.SetDataSize(reader.ReadInt32());
        // BinaryReader.ReadBytes returns fewer bytes than requested if the stream ends first.
        headerRecord.SetData(reader.ReadBytes(headerRecord.GetDataSize()));
        image = headerRecord;
        return true;
    }
}
