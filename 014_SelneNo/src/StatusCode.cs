/*
 * Defines a fixed set of named status levels, each holding a description and an integer that
 * GetPriority returns, with both fields opted in for JSON.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class StatusCode
{
    /// <summary>
    /// Json.NET writes this field under its own name, decription, because no property name is
    /// given.
    /// </summary>
    [JsonProperty]
    private string decription;

    [JsonProperty]
    private int value;

    public StatusCode(int value, string description)
    {
        this.decription = description;
        this.value = value;
    }

    /// <summary>
    /// The values are 0 for None, 1 for Medium, 2 for High and 3 for Low.
    /// </summary>
    public static readonly StatusCode High = new StatusCode(2, StringDecoder.DecodeString(312906064));

    public static readonly StatusCode Medium = new StatusCode(1, StringDecoder.DecodeString(312905062));

    public static readonly StatusCode None = new StatusCode(0, StringDecoder.DecodeString(312904650));

    public static readonly StatusCode Low = new StatusCode(3, StringDecoder.DecodeString(312654008));

    public override string ToString()
    {
        return this.decription;
    }

    public int GetPriority()
    {
        return this.value;
    }
}
