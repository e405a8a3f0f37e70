/*
 * Writes a bitmap record's body to a binary stream. Built without a record, it writes a header
 * (width, height, stride, pixel format, data type) taken from the record passed to WriteTo, and
 * then that record's data. Built with a record, it calls Prepare on that record and writes only
 * its data. The data is written row by row for pixel data or by AueSerializer for compressed data.
 * The bytes written must then match the expected size, or an ArchiveException is thrown.
 */
using System.IO;

internal sealed class BitmapWriter : RecordWriterBase
{
    private readonly BitmapRecord imageData;
    private readonly int dataSize;
    private readonly int extra;

    internal BitmapWriter(BitmapRecord d, int v, int c)
    {
        this.imageData = d;
        this.dataSize = v;
        this.extra = c;
    }

    internal override void WriteTo(Record3 d, BinaryWriter v)
    {
        BitmapRecord value;
        int length;
        if (this.imageData == null)
        {
            value = (BitmapRecord)(object)d;
            v.Write(value.GetWidth());
            v.Write(value.GetHeight());
            v.Write(value.GetStride());
            v.Write((uint)value.GetPixelFormat());
            v.Write((uint)value.GetDataType());
            // The header counts toward dataSize, so the data must fill the rest: a dataSize of 120
            // leaves 100.
            length = this.dataSize - 20;
        }
        else
        {
            value = this.imageData;
            this.imageData.Prepare();
            length = this.dataSize;
        }

        BitmapContent imagea = value.GetBitmapData();
        BitmapDataType type;
        long dataStart = v.BaseStream.Position;
        type = value.GetDataType();

        switch (type)
        {
            case BitmapDataType.BitmapDataTypePixel:
                new PaddedRowWriter(value).Write(imagea, v);
                break;
            case BitmapDataType.BitmapDataTypeCompressed:
                new AueSerializer().WriteValue(imagea, v);
                break;
            default:
                throw new ArchiveException(ResourceStrings.GetString(-1405802459) + value.GetDataType().ToString());
        }

        // The stream must have advanced by exactly the expected length.
        if (dataStart + length != v.BaseStream.Position)
        {
            throw new ArchiveException(ResourceStrings.GetString(-1405797258));
        }
    }
}
