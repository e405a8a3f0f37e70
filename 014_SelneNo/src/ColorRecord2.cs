using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// Color record.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class ColorRecord2 : ResourceBase
{
    /// <summary>
    /// Stored as a 16-bit big-endian value inside an 8-byte record body.
    /// </summary>
    private ColorValue _color;

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorRecord2"/> class.
    /// </summary>
    [JsonConstructor]
    public ColorRecord2()
    {
        // A parameterless construction, including JSON deserialization before properties are
        // applied, starts as Black.
        this.Color = ColorValue.Black;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorRecord2" /> class.
    /// </summary>
    /// <param name="color">Initial color</param>
    public ColorRecord2(ColorValue color)
    {
        this.Color = color;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorRecord2"/> class.
    /// </summary>
    /// <param name="bytes">Bytes from record</param>
    public ColorRecord2(byte[] bytes)
    {
        // Exactly 8 bytes are required, but only the first two are read.
        if (bytes.Length != 8)
        {
            throw new ResourceException2("CmxColor record should be 8 bytes long. Got: " + bytes.Length + " bytes.");
        }

        var val = ByteOrderConverter.ReadInt16BigEndian(bytes, 0);
        // The value is cast without checking it is a defined ColorValue.
        this.Color = (ColorValue)val;
    }

    /// <summary>
    /// Gets or sets Color property
    /// </summary>
    [JsonProperty]
    public ColorValue Color
    {
        get
        {
            return this._color;
        }

        set
        {
            this._color = value;
        }
    }

    public override int GetFirstCode()
    {
        return 943868237;
    }

    public override int GetSecondCode()
    {
        return 1818455154;
    }

    public override int GetThirdCode()
    {
        return 8;
    }

    public override int GetFourthCode()
    {
        return 6;
    }

    public override void WriteBody(StreamContainer data, int version)
    {
        this.WriteDefaultHeader(data);
        // The body is always 8 bytes, matching the length check in the byte constructor. Bytes 2–7
        // stay zero, and the header is written first.
        byte[] rawRecord = new byte[8];
        ByteOrderConverter.Int16ToBigEndianBytes((short)this.Color).CopyTo(rawRecord, 0);
        data.Write(rawRecord);
    }
}
