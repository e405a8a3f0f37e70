/*
 * Holds a content item and a workbook for record type 418. BuildData fills the record's 0x22-byte
 * body with a header from HeaderWriter4, then bounds taken from the item's content, then the
 * item's length as 4 bytes.
 */
using System;
using System.Security;
using System.Text;


internal sealed class KeyHeaderBuilder : RecordBase3
{
    [Tracked]
    internal ContentItem sourceKey;

    [Tracked]
    internal Workbook sourceOptions;

    internal KeyHeaderBuilder(ContentItem obj, Workbook stream)
    {
        this.sourceKey = obj;
        this.sourceOptions = stream;
        this.recordType = 418;
    }

    private void BuildData()
    {
        this.recordData = new byte[0x22];
        HeaderWriter4 writer = new HeaderWriter4(this.sourceKey);
        int offset = writer.Write(this.recordData);
        BinaryCodec.WriteBounds(this.sourceKey.Content, this.recordData, offset);
        // The offset moves 16 bytes past where the bounds start, so the length's four bytes follow
        // the bounds.
        offset += 0x10;
        Array.Copy(BitConverter.GetBytes(this.sourceKey.Length), 0, this.recordData, offset, 4);
    }
}
