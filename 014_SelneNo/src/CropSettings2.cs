/*
 * Serializes crop settings with Json.NET: four edge values, three flags and an optional array of
 * values.
 */
using Newtonsoft.Json;

internal sealed class CropSettings2
{
    [JsonProperty]
    internal float left;

    [JsonProperty]
    internal float top;

    [JsonProperty]
    internal float right;

    [JsonProperty]
    internal float bottom;

    [JsonProperty]
    internal bool isEnabled;

    [JsonProperty]
    internal bool isHidden;

    [JsonProperty]
    internal bool isLinked;

    [JsonProperty]
    internal float[] values;

    /// <summary>
    /// Only the four edges are set here; the flags stay false and values stays null until assigned
    /// or deserialized.
    /// </summary>
    public CropSettings2(float left, float top, float right, float bottom)
    {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
    }
}
