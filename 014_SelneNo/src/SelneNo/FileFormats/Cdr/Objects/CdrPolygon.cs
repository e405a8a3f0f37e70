/*
 * Graphic object storing its points and a parallel byte array of point types. Both are serialized,
 * and nothing here keeps the two lengths in step.
 */
using SelneNo.FileFormats.Cdr.Objects.StyleProperties;
using SelneNo.FileFormats.Cdr.Types;
using Newtonsoft.Json;
namespace SelneNo.FileFormats.Cdr.Objects;

[JsonObject(MemberSerialization.OptIn)]
public class CdrPolygon : CdrGraphicObject
{
    private PointD[] _points;
    private byte[] _pointTypes;

    [JsonProperty]
    public PointD[] Points
    {
        get => this._points;
        set => this._points = value;
    }

    [JsonProperty]
    public byte[] PointTypes
    {
        get => this._pointTypes;
        set => this._pointTypes = value;
    }
}
