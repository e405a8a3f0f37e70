/*
 * Graphic object holding a path as a point array and a byte array of point types; nothing here
 * checks that their lengths match.
 */
using SelneNo.FileFormats.Cdr.Types;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects;

[JsonObject(MemberSerialization.OptIn)]
public class CdrPathObject : CdrGraphicObject
{
    private PointD[] _points;
    private byte[] _pointTypes;

    [JsonProperty]
    public PointD[] Points
    {
        get => _points;
        set => _points = value;
    }

    [JsonProperty]
    public byte[] PointTypes
    {
        get => _pointTypes;
        set => _pointTypes = value;
    }
}
