using System;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

/// <summary>
/// A TIFF tag holding an array of signed bytes.
/// </summary>
internal sealed class TiffSByteArrayTag : TiffTagBase
{
    private sbyte[] _value;
    /// <summary>
    /// Initializes a new instance of the TiffSByteArrayTag class based on a TiffTags value
    /// </summary>
    /// <param name="tagId">Tag ID</param>
    public TiffSByteArrayTag(TiffTags tagId) : base((ushort)tagId)
    {
    }

    /// <summary>
    /// Initializes a new instance of the TiffSByteArrayTag class based on tagId value
    /// </summary>
    /// <param name="tagId">Tag ID</param>
    public TiffSByteArrayTag(ushort tagId) : base(tagId)
    {
    }
    /// <summary>
    /// Method that gets _value
    /// </summary>
    /// <returns>sbyte[]: _value</returns>
    public sbyte[] GetValues()
    {
        return this._value;
    }
    /// <summary>
    /// Method that sets _value
    /// </summary>
    /// <param name="value">The new values</param>
    public void SetValues(sbyte[] value)
    {
        this._value = value;
    }

    /// <summary>
    /// Gets the values of the current tag as an array.
    /// </summary>
    public override System.Array Values
    {
        get { return this._value; }
    }

    /// <summary>
    /// Gets the size in bytes of one value of the current tag.
    /// </summary>
    public override UInt32 TypeSize
    {
        get { return 1; }
    }


    public override TiffDataTypes TagType
    {
        get { return TiffDataTypes.Sbyte; }
    }

    /// <summary>
    /// Gets or sets the value of the current tag instance.
    /// </summary>
    public override object Value
    {
        get { return this._value; }
        set
        {
            if (value != null && !(value is sbyte[]))
            {
                throw new ArgumentException(StringTable.DecodeString(2109699845));
            }
            this._value = value as sbyte[];
        }
    }

    /// <summary>
    /// Writes [tag data - value] if any
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <returns>The count of writen bytes</returns>
    public override long WriteAdditionalData(TiffStreamWriter writer)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109699920));
        }
        long res = 0;
        // A null _value throws NullReferenceException here.
        long length = this._value.LongLength;
        // Arrays of 4 bytes or fewer fit in the entry's value field and are written by WriteData,
        // so nothing extra is written here.
        if (length > 4)
        {
            writer.WriteSByteArray(this._value);
            res = length;
        }
        return res;
    }

    protected override void ReadData(TiffStreamReader reader, long startOffset, long uiLength)
    {
        // Arrays of 4 bytes or fewer are stored inline at the entry itself.
        if (uiLength <= 4)
        {
            this._value = reader.ReadSByteArray(startOffset, uiLength);
            return;
        }

        // For longer arrays the field holds an offset. If the data would run past the end of the
        // stream, _value is left unchanged.
        long nNextStartOffset = reader.ReadULong(startOffset);
        if (nNextStartOffset + uiLength <= reader.Length)
        {
            this._value = reader.ReadSByteArray(nNextStartOffset, uiLength);
        }
    }

    protected override TiffDataType CreateInstance()
    {
        return new TiffSByteArrayTag(this.TagId);
    }

    protected override void CopyInstanceData(TiffDataType instance)
    {
        ((TiffSByteArrayTag)instance)._value = ArrayHelper.CloneSBytes(this._value);
        // The array is copied, so changes to the copy do not reach this tag.
        base.CopyInstanceData(instance);
    }

    protected override void WriteData(TiffStreamWriter writer)
    {
        // Pads with zeros up to the 4-byte field. Example: 1 value gives 3 padding bytes, and 4
        // values give none.
        writer.WriteSByteArray(this._value);
        //write zero bytes
        writer.Write(new byte[3 - this._value.Length + 1]);
    }
}
