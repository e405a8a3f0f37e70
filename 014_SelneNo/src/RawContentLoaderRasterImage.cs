/*
 * Holds two small readers. One moves the clip rectangle of an EMF IntersectClipRect record in and
 * out as a single rectangle. The other turns a PNG tIME chunk into a TimestampBlock.
 */
using System;
using System.IO;
using SelneNo.CoreExceptions;

internal sealed class IntersectClipRectHandler2 : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryReader reader, ReadContext context)
    {
        // The generic record is replaced by a typed one built from it. WriteRecord writes back
        // only the rectangle, matching what is read here.
        var emfIntersectClipRect = new SelneNo.FileFormats.Emf.Emf.Records.EmfIntersectClipRect(record);
        emfIntersectClipRect.Clip = RectangleIO.ReadRectangle(reader);
        record = emfIntersectClipRect;
        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryWriter writer, ConfigHolder data)
    {
        var emfIntersectClipRect = record as SelneNo.FileFormats.Emf.Emf.Records.EmfIntersectClipRect;
        RectangleIO.WriteRectangle(writer, emfIntersectClipRect.Clip);
    }
}

internal sealed class TimeChunkLoader : PngChunkReader
{
    public override ChunkType GetChunkType()
    {
        return ChunkType.tIME;
    }

    protected override SerializableBlock LoadImageBody(PngStream stream, int length)
    {
        var block = new TimestampBlock();
        // The chunk needs seven bytes: a big-endian 16-bit year, then one byte each for month,
        // day, hour, minute and second.
        if (length < 7)
        {
            throw new ImageLoadException(string.Format(StringDecoder.DecodeString(312968856), 7));
        }

        // The whole chunk is read, so the stream ends up past it; bytes after the seventh are
        // ignored.
        var array = new byte[length];
        stream.Read(array, 0, array.Length);
        var year = ByteOrderConverter.ReadUInt16BigEndian(array, 0);
        var month = array[2];
        var day = array[3];
        var hour = array[4];
        var minute = array[5];
        var second = array[6];

        // DateTime throws ArgumentOutOfRangeException when a field is out of range, for example
        // month 0; such a timestamp is left unset. A leap second (60) is kept as the last second
        // of its minute.
        try
        {
            block.SetTimestamp(new DateTime(year, month, day, hour, minute, Math.Min((int)second, 59)));
        }
        catch (ArgumentOutOfRangeException)
        {
        }
        return block;
    }
}
