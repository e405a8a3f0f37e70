using System;
using SelneNo;
using Newtonsoft.Json;

/// <summary>
/// With OptIn, only members marked JsonProperty are serialized: the six private shorts plus the
/// Version, Colorize and Ranges properties. The fields version, colorize and ranges travel through
/// those properties, and Json.NET can use their private setters because of the attribute.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class HueSaturationSettings : BinaryPayload
{
    [JsonProperty]
    private short masterHue;
    [JsonProperty]
    private short masterSaturation;
    [JsonProperty]
    private short masterLightness;
    [JsonProperty]
    private short colorizeHue;
    [JsonProperty]
    private short colorizeSaturation;
    [JsonProperty]
    private short colorizeLightness;
    private short version;
    private bool colorize;
    private ColorBand[] ranges;

    /// <summary>
    /// Json.NET uses this constructor, so a deserialized object starts from these defaults and then
    /// takes the JSON values. Any member missing from the JSON keeps its default.
    /// </summary>
    [JsonConstructor]
    public HueSaturationSettings()
    {
        Data = new byte[100];
        Version = 2;
        Colorize = false;
        // The default bands step by 60, and each band's outer borders lie 30 beyond its inner
        // ones. The first band's values run 315, 345, 15, 45, so it straddles the point where the
        // scale wraps around.
        Ranges = new ColorBand[]
        {
            new ColorBand
            {
                MostLeftBorder = 315,
                LeftBorder = 345,
                RightBorder = 15,
                MostRightBorder = 45
            },
            new ColorBand
            {
                MostLeftBorder = 15,
                LeftBorder = 45,
                RightBorder = 75,
                MostRightBorder = 105
            },
            new ColorBand
            {
                MostLeftBorder = 75,
                LeftBorder = 105,
                RightBorder = 135,
                MostRightBorder = 165
            },
            new ColorBand
            {
                MostLeftBorder = 135,
                LeftBorder = 165,
                RightBorder = 195,
                MostRightBorder = 225
            },
            new ColorBand
            {
                MostLeftBorder = 195,
                LeftBorder = 225,
                RightBorder = 255,
                MostRightBorder = 285
            },
            new ColorBand
            {
                MostLeftBorder = 255,
                LeftBorder = 285,
                RightBorder = 315,
                MostRightBorder = 345
            }
        };
    }

    /// <summary>
    /// Byte offsets: 0 version, 2 colorize, 4-8 colorize triple, 10-14 master triple, then the
    /// bands at 16 + i*14. Band 5 therefore starts at 86 and ends at byte 99, exactly filling 100
    /// bytes. Any other length throws before a field is set.
    /// </summary>
    public HueSaturationSettings(byte[] data)
    {
        if (data.Length != 100)
        {
            throw new ResourceException2("Incorrect format of Selective Color additional information");
        }

        Version = ByteOrderConverter.ReadInt16BigEndian(data, 0);
        var colorizeInt = ByteOrderConverter.ReadInt16BigEndian(data, 2);
        // Any nonzero value counts as true.
        Colorize = Convert.ToBoolean(colorizeInt);

        colorizeHue = ByteOrderConverter.ReadInt16BigEndian(data, 4);
        colorizeSaturation = ByteOrderConverter.ReadInt16BigEndian(data, 6);
        colorizeLightness = ByteOrderConverter.ReadInt16BigEndian(data, 8);

        masterHue = ByteOrderConverter.ReadInt16BigEndian(data, 10);
        masterSaturation = ByteOrderConverter.ReadInt16BigEndian(data, 12);
        masterLightness = ByteOrderConverter.ReadInt16BigEndian(data, 14);

        Ranges = new ColorBand[6];
        // Each band is copied into its own 14-byte array before ColorBand parses it.
        for (var i = 0; i < Ranges.Length; ++i)
        {
            var rangeData = new byte[14];
            Array.Copy(data, 16 + i * rangeData.Length, rangeData, 0, rangeData.Length);
            Ranges[i] = new ColorBand(rangeData);
        }
    }

    [JsonProperty]
    public short Version
    {
        get { return this.version; }
        private set { this.version = value; }
    }

    [JsonProperty]
    public bool Colorize
    {
        get { return this.colorize; }
        set { this.colorize = value; }
    }

    public short GetActiveHue()
    {
        return Colorize ? this.colorizeHue : this.masterHue;
    }

    public void SetActiveHue(short value)
    {
        if (Colorize)
        {
            colorizeHue = value;
        }
        else
        {
            masterHue = value;
        }
    }

    public short GetActiveSaturation()
    {
        return Colorize ? this.colorizeSaturation : this.masterSaturation;
    }

    public void SetActiveSaturation(short value)
    {
        if (Colorize)
        {
            colorizeSaturation = value;
        }
        else
        {
            masterSaturation = value;
        }
    }

    public short GetActiveLightness()
    {
        return Colorize ? this.colorizeLightness : this.masterLightness;
    }

    public void SetActiveLightness(short value)
    {
        if (Colorize)
        {
            colorizeLightness = value;
        }
        else
        {
            masterLightness = value;
        }
    }

    [JsonProperty]
    public ColorBand[] Ranges
    {
        get { return this.ranges; }
        private set { this.ranges = value; }
    }

    public override int GetSecondCode() => 1752524082;

    public override int GetThirdCode() => PaddingHelper.AlignTo4(100);

    public override int GetFourthCode() => 5;

    /// <summary>
    /// The header is written first and the position after it is recorded, so the padding step is
    /// measured from the start of the body.
    /// </summary>
    public override void WriteBody(StreamContainer container, int padding)
    {
        WriteDefaultHeader(container);
        var streamStartPosition = container.Position;

        container.Write(ByteOrderConverter.Int16ToBigEndianBytes(Version));
        // A set flag is written as the bytes {1, 0}. Reading them back big-endian gives 256, which
        // Convert.ToBoolean in the array constructor still maps to true, so the flag survives a
        // round trip.
        var colorizeShort = Convert.ToInt16(Colorize);
        var colorizeBytes = new[] { (byte)colorizeShort, (byte)0 };
        container.Write(colorizeBytes);

        container.Write(ByteOrderConverter.Int16ToBigEndianBytes(colorizeHue));
        container.Write(ByteOrderConverter.Int16ToBigEndianBytes(colorizeSaturation));
        container.Write(ByteOrderConverter.Int16ToBigEndianBytes(colorizeLightness));

        container.Write(ByteOrderConverter.Int16ToBigEndianBytes(masterHue));
        container.Write(ByteOrderConverter.Int16ToBigEndianBytes(masterSaturation));
        container.Write(ByteOrderConverter.Int16ToBigEndianBytes(masterLightness));

        // Ranges must hold six bands for the body to fill the 100 bytes the array constructor
        // insists on; both constructors create six.
        foreach (var item in Ranges)
        {
            item.WriteTo(container);
        }

        PaddingHelper.PadStream(container, streamStartPosition);
    }
}
