/*
 * Stores five lens values in private fields, each with a plain getter and setter. With opt-in
 * serialization and no properties, Json.NET writes exactly the fields marked JsonProperty, under
 * their field names.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class NikonLensData
{
    /// <summary>
    /// The aperture is a float; the other four values are single bytes, 0 to 255.
    /// </summary>
    [JsonProperty]
    private float nikonEffectiveMaxAp;

    [JsonProperty]
    private byte nikonLensIDNumber;

    [JsonProperty]
    private byte nikonLensFStops;

    [JsonProperty]
    private byte nikonMCUVersion;

    [JsonProperty]
    private byte nikonLensType;

    public float GetEffectiveMaxAperture()
    {
        return nikonEffectiveMaxAp;
    }

    public void SetEffectiveMaxAperture(float value)
    {
        nikonEffectiveMaxAp = value;
    }

    public byte GetLensIdNumber()
    {
        return nikonLensIDNumber;
    }

    public void SetLensIdNumber(byte value)
    {
        nikonLensIDNumber = value;
    }

    public byte GetLensFStops()
    {
        return nikonLensFStops;
    }

    public void SetLensFStops(byte value)
    {
        nikonLensFStops = value;
    }

    public byte GetMcuVersion()
    {
        return nikonMCUVersion;
    }

    public void SetMcuVersion(byte value)
    {
        nikonMCUVersion = value;
    }

    public byte GetLensType()
    {
        return nikonLensType;
    }

    public void SetLensType(byte value)
    {
        nikonLensType = value;
    }
}
