/*
 * Holds a summary of an image: a gth format, a width and height (each ushort, so at most 65535), a
 * uint length, a color count and a thumb string. Under MemberSerialization.OptIn, Json.NET writes
 * and reads only the six private fields marked JsonProperty, by their field names. The Get/Set
 * methods play no part in serialization.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class ImageSummary
{
    [JsonProperty]
    private gth format;

    [JsonProperty]
    private ushort width;

    [JsonProperty]
    private ushort height;

    [JsonProperty]
    private uint length;

    [JsonProperty]
    private int colors;

    [JsonProperty]
    private string thumb;

    public gth GetFormat()
    {
        return format;
    }

    public void SetFormat(gth value)
    {
        format = value;
    }

    public ushort GetWidth()
    {
        return width;
    }

    public void SetWidth(ushort value)
    {
        width = value;
    }

    public ushort GetHeight()
    {
        return height;
    }

    public void SetHeight(ushort value)
    {
        height = value;
    }

    public uint GetLength()
    {
        return length;
    }

    public void SetLength(uint value)
    {
        length = value;
    }

    public int GetColors()
    {
        return colors;
    }

    public void SetColors(int value)
    {
        colors = value;
    }

    public string GetThumb()
    {
        return thumb;
    }

    public void SetThumb(string value)
    {
        thumb = value;
    }
}
