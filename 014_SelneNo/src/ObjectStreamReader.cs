/*
 * Splits a byte array into typed binary records. The data begins with a 32-bit total length, which
 * must equal the array length, and a record count. Each record then has a 32-bit size that
 * includes its own 8-byte header, a 32-bit type, and the payload. Each payload is copied into its
 * own buffer and wrapped in the reader class chosen by type. It is then initialized and collected
 * in stream order.
 */
using System;
using System.Collections.Generic;

[LabelAttribute]
internal sealed class ObjectStreamReader
{
    private byte[] data;
    /// <summary>
    /// ReadObjects and ReadInt32 share this read cursor. It is never reset, so a second ReadObjects
    /// call starts where the first stopped.
    /// </summary>
    private int position;
    private ChannelSettings settings;

    public ObjectStreamReader(byte[] data, ChannelSettings settings)
    {
        this.data = data;
        this.position = 0;
        this.settings = settings;
    }

    public List<BinaryBufferReader> ReadObjects()
    {
        var records = new List<BinaryBufferReader>();
        // A null array, or one shorter than the four-byte length field, yields an empty list
        // instead of an error.
        if (this.data == null || this.data.Length < 4)
            return records;
        if (this.ReadInt32() != this.data.Length)
            throw new Exception("Miss...");
        var count = this.ReadInt32();
        // The count is not checked up front. A count larger than the data allows fails on a later
        // bounds check, and any exception discards the records read so far.
        for (var index = 0; index < count; ++index)
        {
            var size = this.ReadInt32();
            var type = (BinaryRecordType)this.ReadInt32();
            // A size of 20 leaves 12 payload bytes. Sizes below 8, or payloads running past the
            // end of the data, throw.
            var length = size - 8;
            if (length < 0 || length > this.data.Length - this.position)
                throw new Exception("Miss...");
            var buffer = new byte[length];
            Array.Copy(this.data, this.position, buffer, 0, length);
            this.position += length;
            BinaryBufferReader record = null;
            switch (type)
            {
                case BinaryRecordType.LinearDimension:
                    record = new LinearDimension(buffer);
                    break;
                case BinaryRecordType.EntityAttributes:
                    record = new CadEntityAttributes(buffer);
                    break;
                case BinaryRecordType.Entity:
                    record = new CadEntityReader(buffer);
                    break;
                case BinaryRecordType.Point3DList:
                    record = new Point3DListReader(buffer);
                    break;
                case BinaryRecordType.EntityImporter:
                    record = new CadEntityImporter(buffer);
                    break;
                case BinaryRecordType.BlockHeader:
                    record = new BlockHeaderReader(buffer);
                    break;
                case BinaryRecordType.Segment:
                    record = new SegmentRecord(buffer);
                    break;
                case BinaryRecordType.SequenceCounter:
                    record = new SequenceCounter(buffer);
                    break;
                case BinaryRecordType.ByteArray:
                    record = new ByteArrayRecord(buffer);
                    break;
                case BinaryRecordType.StateFlag:
                    record = new StateFlagReader(buffer);
                    break;
                case BinaryRecordType.PaletteHeader:
                    record = new PaletteHeaderReader(buffer);
                    break;
                case BinaryRecordType.Integer:
                    record = new IntegerRecord(buffer);
                    break;
                case BinaryRecordType.Measured:
                    record = new MeasuredRecord(buffer);
                    break;
                case BinaryRecordType.DoubleValue:
                    record = new DoubleValueRecord(buffer);
                    break;
                case BinaryRecordType.Header:
                    record = new CadHeaderRecord2(buffer);
                    break;
                case BinaryRecordType.Extrusion:
                    // Only Extrusion, BufferedRecord and Frame records receive the channel
                    // settings.
                    record = new CadExtrusionLoader(buffer, this.settings);
                    break;
                case BinaryRecordType.BufferedRecord:
                    record = new BufferedRecord(buffer, this.settings);
                    break;
                case BinaryRecordType.Frame:
                    record = new FrameRecord(buffer, this.settings);
                    break;
                case BinaryRecordType.DataElement:
                    record = new CadDataElement(buffer);
                    break;
                case BinaryRecordType.EmbeddedFontTable:
                    record = new EmbeddedFontTable(buffer);
                    break;
                case BinaryRecordType.Extended:
                    record = new lxu(buffer);
                    break;
                case BinaryRecordType.Dimension:
                    record = new CadDimensionReader(buffer);
                    break;
                case BinaryRecordType.Section:
                    record = new CadSectionReader(buffer);
                    break;
                // Any type not listed, including values outside the enum, becomes RasterImageData.
                default:
                    record = new RasterImageData(buffer);
                    break;
            }

            // Initialize runs on each record before it is added, so a failure there stops the
            // whole read.
            record.Initialize();
            records.Add(record);
        }
        return records;
    }

    private int ReadInt32()
    {
        // Guards against reading past the end. With a 10-byte array and position 8, only 2 bytes
        // remain, so this throws.
        if (this.position < 0 || this.data.Length - this.position < 4)
            throw new Exception("Miss...");
        var num = ByteConverter3.BytesToInt32(this.data, this.position);
        this.position += 4;
        return num;
    }
}
