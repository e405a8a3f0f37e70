using Newtonsoft.Json;

/// <summary>
/// The RawImageInfo2 Class
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class RawImageInfo2
{
    /// <summary>
    /// The uint
    /// </summary>
    [JsonProperty]
    private uint olympusExifCfa;
    /// <summary>
    /// The uint
    /// </summary>
    [JsonProperty]
    private uint uniqueId;
    /// <summary>
    /// The uint
    /// </summary>
    [JsonProperty]
    private uint tiffNifds;
    /// <summary>
    /// The int
    /// </summary>
    [JsonProperty]
    private int tiffFlip;

    /// <summary>
    /// Gets the OlympusExifCfa
    /// </summary>
    /// <returns>The uint</returns>
    public uint GetOlympusExifCfa()
    {
        // With OptIn, only the four [JsonProperty] fields are serialized, private ones included,
        // under their field names; renaming a field changes its JSON key.
        return this.olympusExifCfa;
    }

    /// <summary>
    /// Sets the OlympusExifCfa
    /// </summary>
    /// <param name="value">The uint</param>
    public void SetOlympusExifCfa(uint value)
    {
        // Setters store values as given, with no range check.
        this.olympusExifCfa = value;
    }

    /// <summary>
    /// Gets the UniqueId
    /// </summary>
    /// <returns>The uint</returns>
    public uint GetUniqueId()
    {
        return this.uniqueId;
    }

    /// <summary>
    /// Sets the UniqueId
    /// </summary>
    /// <param name="value">The uint</param>
    public void SetUniqueId(uint value)
    {
        this.uniqueId = value;
    }

    /// <summary>
    /// Gets the TiffNifds
    /// </summary>
    /// <returns>The uint</returns>
    public uint GetTiffNifds()
    {
        return this.tiffNifds;
    }

    /// <summary>
    /// Sets the TiffNifds
    /// </summary>
    /// <param name="value">The uint</param>
    public void SetTiffNifds(uint value)
    {
        this.tiffNifds = value;
    }

    /// <summary>
    /// Gets the TiffFlip
    /// </summary>
    /// <returns>The int</returns>
    public int GetTiffFlip()
    {
        return this.tiffFlip;
    }

    /// <summary>
    /// Sets the TiffFlip
    /// </summary>
    /// <param name="value">The int</param>
    public void SetTiffFlip(int value)
    {
        // tiffFlip is the only signed field; negative values are kept unchanged.
        this.tiffFlip = value;
    }
}
