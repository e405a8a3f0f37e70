/*
 * Pairs a name with a float array for JSON. Only the two JsonProperty fields are serialized, and
 * the private constructor is the one used on deserialization.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class NamedValues
{
    [JsonProperty]
    internal string Name = string.Empty;

    [JsonProperty]
    internal float[] Values = new float[0];

    public NamedValues(
        string name,
        float[] values)
    {
        this.Name = name;
        this.Values = values;
    }

    [JsonConstructor]
    private NamedValues()
    {
    }
}
