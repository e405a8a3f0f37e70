/*
 * Holds the four float edges of a rectangle; Json.NET serializes each one through JsonProperty
 * even though the fields are internal.
 */
using Newtonsoft.Json;

internal sealed class FloatRect
{
    [JsonProperty]
    internal float Left;

    [JsonProperty]
    internal float Top;

    [JsonProperty]
    internal float Right;

    [JsonProperty]
    internal float Bottom;

    public FloatRect(float left, float top, float right, float bottom)
    {
        this.Left = left;
        this.Top = top;
        this.Right = right;
        this.Bottom = bottom;
    }
}
