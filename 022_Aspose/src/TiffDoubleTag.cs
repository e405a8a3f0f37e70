/*
 * A TIFF tag whose value is an array of 8-byte doubles. Value accepts only a double[] or null.
 * WriteAdditionalData writes the array, or a single zero when it is empty, and returns its byte
 * size. ReadData reads count doubles from an offset stored at the given position, but only when
 * they fit inside the stream.
 */
using System;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal sealed class TiffDoubleTag : TiffTagBase
{
    private double[] values;

    public TiffDoubleTag(TiffTags tagId)
        : base((ushort)tagId)
    {
    }

    public TiffDoubleTag(ushort tagId)
        : base(tagId)
    {
    }

    public double[] GetValues()
    {
        return this.values;
    }

    public void SetValues(double[] value)
    {
        this.values = value;
    }

    public override Array GetValueArray()
    {
        return this.values;
    }

    public override TiffDataTypes TagType
    {
        get
        {
            return TiffDataTypes.Double;
        }
    }

    public override uint GetElementSize()
    {
        return 8u;
    }

    public override object Value
    {
        get
        {
            return this.values;
        }
        set
        {
            // Anything other than a double[] throws, and null clears the values.
            if (value != null && !(value is double[]))
            {
                throw new ArgumentException(StringTable.DecodeString(2109698063));
            }

            this.values = value as double[];
        }
    }

    public override long WriteAdditionalData(TiffStreamWriter dataStream)
    {
        if (dataStream == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109698129));
        }

        double[] data = this.values;
        // For null or empty values, one zero double is written, so the returned size is 8 rather
        // than 0.
        if (this.values == null || this.values.Length == 0)
        {
            data = new double[1];
        }

        dataStream.WriteDoubleArray(data);
        return data.LongLength * 8L;
    }

    protected override void ReadData(TiffStreamReader dataStream, long position, long count)
    {
        // If the doubles would run past the stream end, the existing values are left unchanged.
        // For example, offset 100 with count 3 needs a stream length of at least 124.
        long offset = dataStream.ReadULong(position);
        if (offset + count * 8L <= dataStream.Length)
        {
            this.values = dataStream.ReadDoubleArray(offset, count);
        }
    }

    protected override TiffDataType CreateInstance()
    {
        return new TiffDoubleTag(this.TagId);
    }

    protected override void CopyInstanceData(TiffDataType tiffDataType)
    {
        ((TiffDoubleTag)tiffDataType).values = ArrayHelper.CloneDoubles(this.values);
        base.CopyInstanceData(tiffDataType);
    }
}
