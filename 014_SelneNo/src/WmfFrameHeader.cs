/*
 * Holds a fixed 16-byte big-endian record: a 16-bit version at offset 0, then three 32-bit floats
 * for left, top and scale at offsets 2, 6 and 10. Every getter and setter reads or writes straight
 * into the Data buffer through ByteOrderConverter, so that buffer is the only state. The
 * parameterless constructor fills in version 1, origin 0,0 and scale 1, and the byte-array
 * constructor takes an existing buffer of the right size.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class WmfFrameHeader : BinaryPayload
{
    /// <summary>
    /// Sets the buffer size: 2 bytes of version plus three 4-byte floats is 14, so bytes 14 and 15
    /// are never written.
    /// </summary>
    private const int DataLength = 16;

    [JsonConstructor]
    public WmfFrameHeader()
    {
        // The buffer must exist before the setters run, since each one copies into Data.
        Data = new byte[DataLength];
        SetVersion(1);
        SetLeft(0f);
        SetTop(0f);
        SetScale(1f);
    }

    public WmfFrameHeader(float left, float top, float scale) : this()
    {
        SetLeft(left);
        SetTop(top);
        SetScale(scale);
    }

    public WmfFrameHeader(byte[] data)
    {
        // Only the size is checked, not the contents.
        if (data.Length != DataLength)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312979032));
        }

        Data = data;
    }

    public short GetVersion()
    {
        return ByteOrderConverter.ReadInt16BigEndian(Data, 0);
    }

    private void SetVersion(short version)
    {
        ByteOrderConverter.Int16ToBigEndianBytes(version).CopyTo(Data, 0);
    }

    public float GetLeft()
    {
        return ByteOrderConverter.ReadSingleBigEndian(Data, 2);
    }

    public void SetLeft(float left)
    {
        ByteOrderConverter.FloatToBigEndianBytes(left).CopyTo(Data, 2);
    }

    public float GetTop()
    {
        return ByteOrderConverter.ReadSingleBigEndian(Data, 6);
    }

    public void SetTop(float top)
    {
        ByteOrderConverter.FloatToBigEndianBytes(top).CopyTo(Data, 6);
    }

    public float GetScale()
    {
        return ByteOrderConverter.ReadSingleBigEndian(Data, 10);
    }

    public void SetScale(float scale)
    {
        ByteOrderConverter.FloatToBigEndianBytes(scale).CopyTo(Data, 10);
    }

    public override int GetSecondCode()
    {
        return 1702391873;
    }

    public override int GetThirdCode()
    {
        int length = 0;
        if (Data != null)
        {
            length += Data.Length;
        }

        // A null buffer counts as length 0 before alignment.
        length = PaddingHelper.AlignTo4(length);
        return length;
    }

    public override int GetFourthCode()
    {
        return 4;
    }
}
