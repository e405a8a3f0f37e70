/*
 * Represents a TIFF tag that holds signed rational values of eight bytes each. Values are read
 * from an offset stored in the stream, and they are written as an array in which null or empty
 * becomes one default rational. When the tag is duplicated through CreateInstance and
 * CopyInstanceData, the copy gets its own array.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal sealed class TiffSRationalTag : TiffTagBase
{
    private TiffSRational[] values;

    public TiffSRationalTag(TiffTags a)
        : base((ushort)a)
    {
    }

    public TiffSRationalTag(ushort a)
        : base(a)
    {
    }

    public TiffSRational[] GetValues()
    {
        return values;
    }

    public void SetValues(TiffSRational[] a)
    {
        values = a;
    }

    public override Array Values
    {
        get { return values; }
    }

    public override uint ElementSize
    {
        get { return 8; }
    }

    public override TiffDataTypes TagType
    {
        get { return TiffDataTypes.Srational; }
    }

    public override object Value
    {
        get { return values; }
        set
        {
            // Null is accepted and clears the values; any other non-array type throws.
            if (value != null && !(value is TiffSRational[]))
            {
                throw new ArgumentException(StringTable.DecodeString(2109699732));
            }

            values = value as TiffSRational[];
        }
    }

    public override long WriteAdditionalData(TiffStreamWriter a)
    {
        if (a == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109699745));
        }

        TiffSRational[] b = values;
        // At least one element is always written, and the returned size is 8 times the element
        // count, so null or empty reports 8 bytes.
        if (values == null || values.Length == 0)
        {
            b = new TiffSRational[] { new TiffSRational() };
        }
        a.WriteSRationalArray(b);
        return 8L * b.LongLength;
    }

    protected override void ReadData(TiffStreamReader a, long b, long c)
    {
        long d = a.ReadULong(b);
        // If the offset plus count times eight runs past the stream end, nothing is read and
        // values stay unchanged.
        if (d + c * 8L <= a.Length)
        {
            values = a.ReadSRationalArray(d, c);
        }
    }

    protected override TiffDataType CreateInstance()
    {
        return new TiffSRationalTag(TagId);
    }

    /// <summary>
    /// The copy gets its own array, so replacing elements in one tag does not affect the other.
    /// </summary>
    protected override void CopyInstanceData(TiffDataType a)
    {
        ((TiffSRationalTag)a).values = CopyArray(values);
        base.CopyInstanceData(a);
    }

    protected override void WriteData(TiffStreamWriter a)
    {
        throw new NotImplementedException(StringTable.DecodeString(2109698140));
    }

    private static TiffSRational[] CopyArray(TiffSRational[] a)
    {
        TiffSRational[] b = null;
        // A null source gives a null copy rather than an empty array.
        if (a != null)
        {
            b = new TiffSRational[a.Length];
            for (uint c = 0; c < a.Length; c++)
            {
                b[c] = a[c];
            }
        }
        return b;
    }
}
