/*
 * A gradient stop pairs a color with a float position; Json.NET serializes only the two private
 * fields marked JsonProperty and builds instances through the marked constructor.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class GradientStop2
{
    [JsonConstructor]
    public GradientStop2(ArgbColor color, float position)
    {
        this.color = color;
        this.position = position;
    }
    public ArgbColor GetColor()
    {
        return color;
    }
    public void SetColor(ArgbColor value)
    {
        color = value;
    }
    public float GetPosition()
    {
        return position;
    }
    public void SetPosition(float value)
    {
        position = value;
    }
    [JsonProperty]
    private float position;
    [JsonProperty]
    private ArgbColor color = ArgbColor.Transparent;

}
