/*
 * Font size figures that Json.NET serializes through the JsonProperty fields alone. The private
 * JsonConstructor lets deserialization restore the stored adjusted size without recomputing it,
 * while the public constructor derives it from size, adjust factor and x-height.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class FontMetrics
{
    [JsonProperty]
    private float fontSize = 12f;

    [JsonProperty]
    private float fontSizeAdjust = 1f;

    [JsonProperty]
    private float xHeight = 8f;

    [JsonProperty]
    private float fontSizeAdjusted = 14f;

    [JsonConstructor]
    private FontMetrics()
    {
    }

    /// <summary>
    /// Field initializers run first. With the defaults and size 12, 1 / (8 / 12) * 12 = 18.
    /// </summary>
    public FontMetrics(float size)
    {
        fontSize = size;
        fontSizeAdjusted = (fontSizeAdjust / (xHeight / fontSize)) * fontSize;
    }
}
