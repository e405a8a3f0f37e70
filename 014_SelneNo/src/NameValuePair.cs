/*
 * Holds a name and value pair that Json.NET serializes through its two private fields only and
 * rebuilds through the marked constructor; afterwards only the value can change.
 */
using Newtonsoft.Json;

[JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class NameValuePair
{
    [JsonProperty]
    private string name;
    [JsonProperty]
    private string value;

    [JsonConstructor]
    internal NameValuePair(string name, string value)
    {
        this.name = name;
        this.value = value;
    }

    public string GetName()
    {
        return this.name;
    }

    public string GetValue()
    {
        return this.value;
    }

    public void SetValue(string value)
    {
        this.value = value;
    }
}
