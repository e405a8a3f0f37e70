/*
 * A solid-type brush descriptor that holds one color and is serialized through Json.NET opt-in.
 * Construction, including deserialization through the JsonConstructor, goes through SetColor, so a
 * null color always throws ArgumentNullException.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class SolidFill : BrushDescriptor
{
    [JsonProperty]
    private ArgbColor color;

    [JsonConstructor]
    public SolidFill(ArgbColor color) : base(FillType.Solid)
    {
        this.SetColor(color);
    }

    public ArgbColor GetColor() => this.color;

    public void SetColor(ArgbColor value)
    {
        if (value == null)
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312607464));
        this.color = value;
    }
}
