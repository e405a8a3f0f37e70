/*
 * Stores an integer location and a LineDirection. Under opt-in JSON serialization, only these two
 * private fields, marked JsonProperty, are serialized.
 */
using Newtonsoft.Json;

[TagAttribute]
[JsonObject(MemberSerialization.OptIn)]
internal sealed class Placement
{
    [JsonProperty]
    private int location;

    [JsonProperty]
    private LineDirection direction;

    public int GetLocation()
    {
        return location;
    }

    public void SetLocation(int value)
    {
        location = value;
    }

    public LineDirection GetDirection()
    {
        return direction;
    }

    public void SetDirection(LineDirection value)
    {
        direction = value;
    }
}
