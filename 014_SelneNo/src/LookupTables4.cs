/*
 * Holds a PathCommand mode and two int-to-float dictionaries; with opt-in serialization, Json.NET
 * writes only Mode and the two dictionary properties.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class LookupTables4
{
    [JsonProperty]
    internal PathCommand Mode = PathCommand.Undefined;

    /// <summary>
    /// The dictionaries are readonly and exposed only through getters, so entries go into these
    /// instances in place.
    /// </summary>
    private readonly Dictionary<int, float> primaryValues = new Dictionary<int, float>();
    private readonly Dictionary<int, float> secondaryValues = new Dictionary<int, float>();

    public LookupTables4(PathCommand bze)
    {
        this.Mode = bze;
    }

    [JsonProperty]
    internal Dictionary<int, float> PrimaryValues => this.primaryValues;

    [JsonProperty]
    internal Dictionary<int, float> SecondaryValues => this.secondaryValues;
}
