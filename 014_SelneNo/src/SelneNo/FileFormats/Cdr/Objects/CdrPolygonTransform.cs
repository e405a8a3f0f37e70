/*
 * Container object carrying polygon parameters: X and Y radii, a Position point, an angle count
 * and a NextPoint value. All are serialized as plain values with no range checks.
 */
using SelneNo.FileFormats.Cdr.Types;
using Newtonsoft.Json;
namespace SelneNo.FileFormats.Cdr.Objects;

[JsonObject(MemberSerialization.OptIn)]
public class CdrPolygonTransform:CdrObjectContainer
{
    private double _xRadius;
    private double _yRadius;
    private PointD _position;
    private int _numAngles;
    /// <summary>
    /// Backing field for NextPoint; JSON output uses the property name NextPoint, not this field's
    /// spelling.
    /// </summary>
    private int _nextpoint;

    [JsonProperty]
    public double XRadius
    {
        get => this._xRadius;
        set => this._xRadius = value;
    }

    [JsonProperty]
    public double YRadius
    {
        get => this._yRadius;
        set => this._yRadius = value;
    }
    [JsonProperty]
    public PointD Position
    {
        get => this._position;
        set => this._position = value;
    }

    [JsonProperty]
    public int NumAngles
    {
        get => this._numAngles;
        set => this._numAngles = value;
    }
    [JsonProperty]
    public int NextPoint
    {
        get => this._nextpoint;
        set => this._nextpoint = value;
    }
}
