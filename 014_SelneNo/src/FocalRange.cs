using Newtonsoft.Json;

/// <summary>
/// Lens properties description
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class FocalRange
{
    /// <summary>
    /// The minimum focal
    /// </summary>
    [JsonProperty] private float minFocal;

    /// <summary>
    /// The maximum focal
    /// </summary>
    [JsonProperty] private float maxFocal;

    /// <summary>
    /// The maximum ap4 minimum focal
    /// </summary>
    [JsonProperty] private float maxAp4MinFocal;

    /// <summary>
    /// The maximum ap4 maximum focal
    /// </summary>
    [JsonProperty]private float maxAp4MaxFocal;

    /// <summary>
    /// Gets the minimum focal.
    /// </summary>
    public float GetMinFocal()
    {
        // These are plain stored values with no checks, so nothing keeps minimum below maximum.
        // All four fields are serialized through their JsonProperty attributes, so renaming a
        // field changes the JSON.
        return this.minFocal;
    }

    /// <summary>
    /// Sets the minimum focal.
    /// </summary>
    public void SetMinFocal(float value)
    {
        this.minFocal = value;
    }

    /// <summary>
    /// Gets the maximum focal.
    /// </summary>
    public float GetMaxFocal()
    {
        return this.maxFocal;
    }

    /// <summary>
    /// Sets the maximum focal.
    /// </summary>
    public void SetMaxFocal(float value)
    {
        this.maxFocal = value;
    }

    /// <summary>
    /// Gets the maximum ap4 minimum focal.
    /// </summary>
    public float GetMaxAp4MinFocal()
    {
        return this.maxAp4MinFocal;
    }

    /// <summary>
    /// Sets the maximum ap4 minimum focal.
    /// </summary>
    public void SetMaxAp4MinFocal(float value)
    {
        this.maxAp4MinFocal = value;
    }

    /// <summary>
    /// Gets the maximum ap4 maximum focal.
    /// </summary>
    public float GetMaxAp4MaxFocal()
    {
        return this.maxAp4MaxFocal;
    }

    /// <summary>
    /// Sets the maximum ap4 maximum focal.
    /// </summary>
    public void SetMaxAp4MaxFocal(float value)
    {
        this.maxAp4MaxFocal = value;
    }
}
