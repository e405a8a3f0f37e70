/*
 * Holds the buffers and parameter objects of a raw image decode as private fields behind get/set
 * pairs. Setters keep the reference passed in and getters return it, so arrays are shared with
 * callers rather than copied. Every field carries JsonProperty, which lets Json.NET write and read
 * these private fields directly.
 */
using SelneNo.FileFormats.Dng.Decoder;
using Newtonsoft.Json;

/// <summary>
/// Opt-in serialization skips any member without JsonProperty, so a field lacking the attribute is
/// left out of the JSON and not restored.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class RawImageData
{
    [JsonProperty]
    private ushort[] rawAlloc;
    [JsonProperty]
    private ushort[] rawImage;
    /// <summary>
    /// Json.NET writes rectangular arrays such as these as nested JSON arrays, one inner array per
    /// first-dimension row.
    /// </summary>
    [JsonProperty]
    private ushort[,] color4Image;
    [JsonProperty]
    private ushort[,] color3Image;
    [JsonProperty]
    private ushort[,] phase1Cblack;
    [JsonProperty]
    private ushort[,] phase1Rblack;

    /// <summary>
    /// A null object or array field is written as JSON null under default settings.
    /// </summary>
    [JsonProperty]
    private ImageParameters iparams;

    [JsonProperty]
    private RawImageMetadata sizes;

    [JsonProperty]
    private RawDecodingParams ioparams;

    [JsonProperty]
    private RawImageMetadata2 color;

    public ushort[] GetRawAlloc()
    {
        return this.rawAlloc;
    }

    public void SetRawAlloc(ushort[] value)
    {
        this.rawAlloc = value;
    }

    public ushort[] GetRawImage()
    {
        return this.rawImage;
    }

    public void SetRawImage(ushort[] value)
    {
        this.rawImage = value;
    }

    public ushort[,] GetColor4Image()
    {
        return this.color4Image;
    }

    public void SetColor4Image(ushort[,] value)
    {
        this.color4Image = value;
    }

    public ushort[,] GetColor3Image()
    {
        return this.color3Image;
    }

    public void SetColor3Image(ushort[,] value)
    {
        this.color3Image = value;
    }

    public ushort[,] GetPhase1Cblack()
    {
        return this.phase1Cblack;
    }

    public void SetPhase1Cblack(ushort[,] value)
    {
        this.phase1Cblack = value;
    }

    public ushort[,] GetPhase1Rblack()
    {
        return this.phase1Rblack;
    }

    public void SetPhase1Rblack(ushort[,] value)
    {
        this.phase1Rblack = value;
    }

    public ImageParameters GetImageParameters()
    {
        return this.iparams;
    }

    public void SetImageParameters(ImageParameters value)
    {
        this.iparams = value;
    }

    public RawImageMetadata GetSizes()
    {
        return this.sizes;
    }

    public void SetSizes(RawImageMetadata value)
    {
        this.sizes = value;
    }

    public RawDecodingParams GetIoParameters()
    {
        return this.ioparams;
    }

    public void SetIoParameters(RawDecodingParams value)
    {
        this.ioparams = value;
    }

    public RawImageMetadata2 GetColor()
    {
        return this.color;
    }

    public void SetColor(RawImageMetadata2 value)
    {
        this.color = value;
    }
}
