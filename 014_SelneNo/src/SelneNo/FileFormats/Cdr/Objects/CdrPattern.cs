/*
 * Dictionary item for a pattern: integer width and height plus its image data holder.
 */
using SelneNo.FileFormats.Cdr.Objects.ChildChunks;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects;

[JsonObject(MemberSerialization.OptIn)]
public class CdrPattern : CdrDictionaryItem
{
    private int _width;
    private int _height;
    private ImageBufferHolder _data;

    [JsonProperty]
    public int Width
    {
        get => this._width;
        set => this._width = value;
    }
    [JsonProperty]
    public int Height
    {
        get => this._height;
        set => this._height = value;
    }
    /// <summary>
    /// Data is internal yet serialized, because opt-in Json.NET includes non-public members marked
    /// [JsonProperty].
    /// </summary>
    [JsonProperty]
    internal ImageBufferHolder Data
    {
        get => this._data;
        set => this._data = value;
    }
}
