/*
 * Holds lens values (focal range, maximum apertures, make and model strings, 35mm-equivalent focal
 * length) plus three nested groups, all reached through getter/setter pairs. Json.NET serializes
 * it with opt-in member serialization, so only the [JsonProperty] fields are written and read. The
 * parameterless [JsonConstructor] is used when deserializing.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class LensMetadata
{
    [JsonProperty]
    private float minFocal;
    [JsonProperty]
    private float maxFocal;
    [JsonProperty]
    private float maxAp4MinFocal;
    [JsonProperty]
    private float maxAp4MaxFocal;
    [JsonProperty]
    private float exifMaxAp;
    [JsonProperty]
    private string lensMake;
    [JsonProperty]
    private string lens;
    [JsonProperty]
    private ushort focalLengthIn35mmFormat;
    /// <summary>
    /// The three nested objects start non-null, so GetNikon, GetDng and GetMakernotes return an
    /// instance on a fresh object. The setters do no checking and store whatever they are given.
    /// </summary>
    [JsonProperty]
    private NikonLensData nikon = new();
    [JsonProperty]
    private FocalRange dng = new();
    [JsonProperty]
    private CameraLensInfo makernotes = new();

    [JsonConstructor]
    public LensMetadata()
    {
    }

    /// <summary>
    /// Until they are set, the floats are 0, the strings are null and the focal length is 0.
    /// </summary>
    public float GetMinFocal() => this.minFocal; public void SetMinFocal(float value) => this.minFocal = value;
    public float GetMaxFocal() => this.maxFocal; public void SetMaxFocal(float value) => this.maxFocal = value;
    public float GetMaxAp4MinFocal() => this.maxAp4MinFocal; public void SetMaxAp4MinFocal(float value) => this.maxAp4MinFocal = value;
    public float GetMaxAp4MaxFocal() => this.maxAp4MaxFocal; public void SetMaxAp4MaxFocal(float value) => this.maxAp4MaxFocal = value;
    public float GetExifMaxAp() => this.exifMaxAp; public void SetExifMaxAp(float value) => this.exifMaxAp = value;
    public string GetLensMake() => this.lensMake; public void SetLensMake(string value) => this.lensMake = value;
    public string GetLens() => this.lens; public void SetLens(string value) => this.lens = value;
    public ushort GetFocalLengthIn35mmFormat() => this.focalLengthIn35mmFormat; public void SetFocalLengthIn35mmFormat(ushort value) => this.focalLengthIn35mmFormat = value;
    public NikonLensData GetNikon() => this.nikon; public void SetNikon(NikonLensData value) => this.nikon = value;
    public FocalRange GetDng() => this.dng; public void SetDng(FocalRange value) => this.dng = value;
    public CameraLensInfo GetMakernotes() => this.makernotes; public void SetMakernotes(CameraLensInfo value) => this.makernotes = value;
}
