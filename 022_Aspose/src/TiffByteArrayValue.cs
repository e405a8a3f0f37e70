using System;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

/// <summary>
/// TIFF tag value holding raw byte data.
/// </summary>
internal sealed class TiffByteArrayValue : TiffDataType
{
    private byte[] m_value;

    public TiffByteArrayValue(TiffTags tag) : base((ushort)tag)
    {
    }

    public TiffByteArrayValue(ushort id) : base(id)
    {
    }

    /// <summary>
    /// Gets the data.
    /// </summary>
    public byte[] GetData()
    {
        return this.m_value;
    }

    /// <summary>
    /// Sets the data.
    /// </summary>
    public void SetData(byte[] value)
    {
        this.m_value = value;
    }

    /// <summary>
    /// Gets the count.
    /// </summary>
    public override uint Count
    {
        get
        {
            uint count = 0;
            if (this.m_value != null)
            {
                count = (uint)m_value.Length;
            }
            return count;
        }
    }

    /// <summary>
    /// Gets the type of the tag.
    /// </summary>
    public override TiffDataTypes TagType
    {
        get { return TiffDataTypes.Undefined; }
    }

    /// <summary>
    /// Gets the size of the data.
    /// </summary>
    public override uint DataSize
    {
        // Values of four bytes or fewer sit inline in the directory entry and need no separate
        // data, so they report zero. Example: 3 bytes give 0, and 10 bytes give 10.
        get
        {
            uint dataSize = this.Count;
            if(dataSize <= sizeof(uint))
            {
                dataSize = 0;
            }
            return dataSize;
        }
    }

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    public override object Value
    {
        get { return this.m_value; }
        set 
        {
            // Null is accepted and clears the data. Any value that is not a byte[] throws.
            if(value != null && !(value is byte[]))
            {
                throw new ArgumentException("Value must have array of bytes data type.");
            }
            this.m_value = value as byte[]; 
        }
    }

    /// <summary>
    /// Writes the additional data.
    /// </summary>
    /// <param name="dataStream">The data stream.</param>
    /// <returns>Returns written bytes count.</returns>
    public override long WriteAdditionalData(TiffStreamWriter dataStream)
    {
        if (dataStream == null)
            throw new ArgumentNullException("dataStream");
       
        // Only values longer than four bytes are written here. Shorter ones are written inline by
        // WriteTagValueOrOffset.
        long result = 0L;
        long count = m_value != null ? m_value.LongLength : 0L;
        if (count > sizeof(uint))
        {
            dataStream.Write(m_value);
            result = count;
        }

        return result;
    }

    /// <summary>
    /// Reads the data.
    /// </summary>
    /// <param name="dataStream">The data stream.</param>
    /// <param name="position">The position.</param>
    /// <param name="count">The count.</param>
    protected override void ReadData(TiffStreamReader dataStream, long position, long count)
    {
        // Up to four bytes are read from the entry itself. Longer data is found through the offset
        // stored there.
        if (count <= sizeof(uint))
        {
            this.m_value = dataStream.ReadBytes(position, count);
        }
        else
        {
            long offset = dataStream.ReadULong(position);
            // An offset whose data would run past the end of the stream is ignored, and m_value
            // keeps its previous contents.
            if ((offset + count) <= dataStream.Length)
            {
                this.m_value = dataStream.ReadBytes(offset, count);
            }
        }
    }

    /// <summary>
    /// Writes the tag value or offset.
    /// </summary>
    /// <param name="directoryStream">The directory stream.</param>
    /// <param name="dataOffset">The data offset.</param>
    protected override void WriteTagValueOrOffset(TiffStreamWriter directoryStream, long dataOffset)
    {
        if (this.Count > sizeof(uint))
        {
            // The data offset is written as a 32-bit value.
            directoryStream.WriteULong((uint)dataOffset);
        }
        else if (this.m_value != null)
        {
            directoryStream.Write(this.m_value);
            // Pads inline data to the full four bytes. Example: a 3-byte value is followed by one
            // zero byte.
            directoryStream.Write(new byte[sizeof(uint) - this.m_value.Length]);
        }
        else
        {
            // Null data is written as four zero bytes, matching a Count of zero.
            directoryStream.Write(new byte[sizeof(uint)]);
        }
    }

    /// <summary>
    /// Creates the instance.
    /// </summary>
    protected override TiffDataType CreateInstance()
    {
        return new TiffByteArrayValue(this.TagId);
    }

    /// <summary>
    /// Copies the instance data.
    /// </summary>
    /// <param name="newInstance">The new instance.</param>
    protected override void CopyInstanceData(TiffDataType newInstance)
    {
        ((TiffByteArrayValue)newInstance).m_value = ArrayHelper.CloneBytes(m_value);
        base.CopyInstanceData(newInstance);
    }
}
