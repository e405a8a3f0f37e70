using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Formats.Image;
using System;

/// <summary>
/// Represents tiff tag
/// </summary>
internal sealed class TiffTag2
{
    private TiffTagID tagId;
    private TiffTagType tagType;
    private uint count;
    private byte[] valueBytes;
    private byte[] dataBytes;

    /// <summary>
    /// Count starts at 0, so the data length is 0 and the value counts as inline until SetCount is
    /// called. Set type and count before any data.
    /// </summary>
    public TiffTag2(TiffTagID id, TiffTagType type)
    {
        this.SetTagId(id);
        this.SetTagType(type);
    }

    /// <summary>
    /// Gets tag id
    /// </summary>
    public TiffTagID GetTagId()
    {
        return tagId;
    }

    /// <summary>
    /// Sets tag id
    /// </summary>
    public void SetTagId(TiffTagID value)
    {
        tagId = value;
    }

    /// <summary>
    /// Gets tag type
    /// </summary>
    public TiffTagType GetTagType()
    {
        return tagType;
    }

    /// <summary>
    /// Sets tag type
    /// </summary>
    public void SetTagType(TiffTagType value)
    {
        tagType = value;
    }

    /// <summary>
    /// Gets tag count, i.e. how many values of specified type the tag has
    /// </summary>
    public uint GetCount()
    {
        return count;
    }

    /// <summary>
    /// Sets tag count, i.e. how many values of specified type the tag has
    /// </summary>
    public void SetCount(uint value)
    {
        count = value;
    }

    /// <summary>
    /// Gets tag value or offset of value if value is greater than 4 bytes
    /// </summary>
    public byte[] GetValueBytes()
    {
        return valueBytes;
    }

    /// <summary>
    /// Sets tag value or offset of value if value is greater than 4 bytes
    /// <para>array must contains 4 bytes</para>
    /// </summary>
    public void SetValueBytes(byte[] value)
    {
        // The array is stored by reference, not copied.
        if (value == null || value.Length != 4)
        {
            throw new GalnoRasMetadataException("4-byte array expected");
        }

        valueBytes = value;
    }

    /// <summary>
    /// Get size of one tag value in the tag
    /// </summary>
    public uint GetValueSize()
    {
        // Rational and SRational take 8 bytes because each holds two 4-byte integers. Any type not
        // listed throws rather than sizing as 0.
        switch (GetTagType())
        {
            case TiffTagType.Byte:
            case TiffTagType.Ascii:
            case TiffTagType.SByte:
            case TiffTagType.Undefined:
                return 1; // 1 byte

            case TiffTagType.Short:
            case TiffTagType.SShort:
                return 2; // 2 bytes

            case TiffTagType.Long:
            case TiffTagType.SLong:
            case TiffTagType.Float:
            case TiffTagType.SubIfd:
                return 4; // 4 bytes

            case TiffTagType.Rational:
            case TiffTagType.SRational:
            case TiffTagType.Double:
                return 8; // 8 bytes

            default:
                throw new GalnoRasMetadataException("Unknown tag type: " + this.GetTagType().ToString());
        }
    }

    /// <summary>
    /// Get size of the tag value in bytes
    /// </summary>
    public uint GetDataLength()
    {
        // Example: a Short with count 3 gives 2 * 3 = 6 bytes, which no longer fits inline. In the
        // default unchecked context the uint product wraps instead of throwing on overflow.
        return this.GetValueSize() * this.GetCount();
    }

    /// <summary>
    /// Sets count of tag values using size of the type
    /// </summary>
    /// <param name="size"></param>
    public void SetDataLength(uint size)
    {
        // Integer division drops any remainder: 7 bytes of Short data gives count 3, so
        // GetDataLength then reports 6.
        switch (this.GetTagType())
        {
            case TiffTagType.Byte:
            case TiffTagType.Ascii:
            case TiffTagType.SByte:
            case TiffTagType.Undefined:
                this.SetCount(size);
                break;

            case TiffTagType.Short:
            case TiffTagType.SShort:
                this.SetCount(size / 2);
                break;

            case TiffTagType.Long:
            case TiffTagType.SLong:
            case TiffTagType.Float:
            case TiffTagType.SubIfd:
                this.SetCount(size / 4);
                break;

            case TiffTagType.Rational:
            case TiffTagType.SRational:
            case TiffTagType.Double:
                this.SetCount(size / 8);
                break;

            default:
                throw new GalnoRasMetadataException("Unknown tag type: " + this.GetTagType().ToString());
        }
    }

    /// <summary>
    /// Is the data array huge? (greater than 4 bytes)
    /// </summary>
    public bool HasExternalData()
    {
        // Depends on both type and count, so changing either can move the value between inline and
        // external storage.
        return (this.GetDataLength() > 4);
    }

    /// <summary>
    /// Is this tag one of the offset tags?
    /// </summary>
    public bool IsKnownTag()
    {
        return (Array.IndexOf(TiffTagUtils.OffsetTags, this.GetTagId()) > -1);
    }

    /// <summary>
    /// Is this tag one of the IFD pointer tags?
    /// </summary>
    public bool IsAllowedTag()
    {
        return (Array.IndexOf(TiffTagUtils.IfdPointerTags, this.GetTagId()) > -1);
    }

    /// <summary>
    /// Gets tag data stored outside the tag when the value is greater than 4 bytes
    /// </summary>
    public byte[] GetDataBytes()
    {
        return this.dataBytes;
    }

    /// <summary>
    /// Sets tag data stored outside the tag when the value is greater than 4 bytes
    /// <para>array must contains more than 4 bytes</para>
    /// </summary>
    public void SetDataBytes(byte[] value) {
        // For inline tags a null or empty array is accepted and ignored, leaving any earlier array
        // in place.
        if (!this.HasExternalData())
        {
            if (value != null && value.Length != 0)
            {
                throw new GalnoRasMetadataException("The tag hasn't data.");
            }

            return;
        }

        // The length is not compared with GetDataLength. GetData trims longer arrays and returns
        // shorter ones as they are.
        if (value == null || value.Length <= 4)
        {
            throw new GalnoRasMetadataException("Expected array of length greater than 4");
        }

        this.dataBytes = value;
    }

    /// <summary>
    /// Get actual value of the tag
    /// </summary>
    public byte[] GetData()
    {
        // Stored external data must exist exactly when the data length exceeds 4 bytes. Any other
        // combination throws.
        if (!((this.GetDataBytes() == null) ^ this.HasExternalData()))
        {
            throw new GalnoRasMetadataException("Invalid tag data");
        }

        byte[] tagData = (this.HasExternalData() ? this.GetDataBytes() : this.GetValueBytes());

        // remove extra bytes
        if (tagData.Length > this.GetDataLength())
        {
            // Example: a single Short stored inline occupies 4 value bytes, but only the first 2
            // are returned.
            byte[] tempArray = new byte[this.GetDataLength()];
            Array.Copy(tagData, tempArray, tempArray.Length);
            tagData = tempArray;
        }

        return tagData;
    }

    /// <summary>
    /// Sets actual value of the tag
    /// </summary>
    public void SetData(byte[] value)
    {
        if (this.HasExternalData())
        {
            this.SetDataBytes(value);
            return;
        }

        // The limit is 4 even when the data length is smaller. A Byte tag with count 1 accepts 4
        // bytes, and GetData later returns only the first.
        if (value == null || value.Length > 4)
        {
            throw new GalnoRasMetadataException("Expected array of length less or equal 4");
        }

        // add extra bytes if needed
        if (value.Length < 4)
        {
            // Pads on the right with zero bytes so SetValueBytes gets exactly 4, e.g. {0x07}
            // becomes {0x07, 0, 0, 0}.
            byte[] tempArray = new byte[4];
            Array.Copy(value, tempArray, value.Length);
            value = tempArray;
        }

        this.SetValueBytes(value);
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// <para />
    /// </summary>
    /// <returns>
    /// A string that represents the current object.
    /// </returns>
    public override string ToString()
    {
        // The byte length is appended only when it differs from the count, e.g. "... Short 3/6".
        // 1-byte types show the count alone.
        return string.Format("{0} {1} {2}{3}", this.GetTagId(), this.GetTagType(), this.GetCount(), (this.GetCount() == this.GetDataLength()) ? "" : "/" + this.GetDataLength());
    }
}
