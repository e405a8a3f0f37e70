/*
 * TIFF tag holding an array of 16-bit unsigned values, two bytes per element. Up to two values fit
 * inline in the tag's 4-byte field, so ReadData, WriteData and WriteAdditionalData all depend on
 * whether the count exceeds 2. Small arrays are read and written inline, and larger ones are read
 * from an offset stored in the field. The Value setter accepts only null or a ushort[] and throws
 * ArgumentException for anything else.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using System;
internal sealed class ShortArrayTag : TiffTagBase {
    private ushort[] values;
    public ShortArrayTag(TiffTags tag) : base((ushort)tag) {
    }
    public ShortArrayTag(ushort tagId) : base(tagId) {
    }
    public ushort[] Values() {
        return values;
    }
    public void Values(ushort[] newValues) {
        values = newValues;
    }
    public override uint ElementSize() {
        return 2u;
    }
    public override Array Data() {
        return values;
    }
    public override TiffDataTypes TagType {
        get {
            return TiffDataTypes.Short;
        }
    }
    public override object Value {
        get {
            return values;
        }
        set {
            if (value != null && !(value is ushort[])) {
                throw new ArgumentException(StringTable.DecodeString(2109699815));
            }
            values = value as ushort[];
        }
    }
    /// <summary>
    /// Returns the number of bytes written out of line: 0 for two or fewer values, count × 2
    /// otherwise, so 5 values give 10.
    /// </summary>
    public override long WriteAdditionalData(TiffStreamWriter writer) {
        if (writer == null) {
            throw new ArgumentNullException(StringTable.DecodeString(2109699593));
        }
        long written = 0L;
        long count = values.LongLength;
        if (count > 2L) {
            writer.WriteUShortArray(values);
            written = count * 2L;
        }
        return written;
    }
    /// <summary>
    /// For more than two values the field holds an offset to the data. When that offset plus count
    /// × 2 runs past the stream length, nothing is read and values keeps its previous content.
    /// </summary>
    protected override void ReadData(TiffStreamReader reader, long offset, long count) {
        if (count <= 2L) {
            values = reader.ReadUShortArray(offset, count);
            return;
        }
        long dataOffset = reader.ReadULong(offset);
        if (dataOffset + count * 2L <= reader.Length) {
            values = reader.ReadUShortArray(dataOffset, count);
        }
    }
    protected override TiffDataType CreateInstance() {
        return new ShortArrayTag(TagId);
    }
    protected override void CopyInstanceData(TiffDataType target) {
        ((ShortArrayTag)target).values = ArrayHelper.CloneUShorts(values);
        base.CopyInstanceData(target);
    }
    /// <summary>
    /// Pads the inline field to 4 bytes: one value writes 2 data bytes and 2 zero bytes, and two
    /// values need no padding.
    /// </summary>
    protected override void WriteData(TiffStreamWriter writer) {
        writer.WriteUShortArray(values);
        long size = 2L * values.LongLength;
        writer.Write(new byte[4L - size]);
    }
}
