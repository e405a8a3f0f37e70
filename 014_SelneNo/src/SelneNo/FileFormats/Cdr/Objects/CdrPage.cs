/*
 * Container that represents a page, with a serialized id, width and height, and a bounding box
 * kept outside serialization.
 */
using SelneNo.FileFormats.Cdr.Types;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects;

[JsonObject(MemberSerialization.OptIn)]
public class CdrPage : CdrObjectContainer
{
    private int _id;
    private double _width;
    private double _height;
    private CdrBbox _bbox;

    [JsonProperty]
    public int Id
    {
        get => _id;
        set => _id = value;
    }
    [JsonProperty]
    internal double Width
    {
        get => _width;
        set => _width = value;
    }
    [JsonProperty]
    internal double Height
    {
        get => _height;
        set => _height = value;
    }

    /// <summary>
    /// _bbox has no [JsonProperty], so it is left out of serialized output and can be read or set
    /// only through these two methods.
    /// </summary>
    internal CdrBbox GetBoundingBox()
    {
        return _bbox;
    }
    internal void SetBoundingBox(CdrBbox bbox)
    {
        _bbox = bbox;
    }
}
