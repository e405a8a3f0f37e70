/*
 * Holds curve data for a graphic object: a point array, an integer array exposed as KnotVecor, and
 * a closed flag.
 */
using SelneNo.FileFormats.Cdr.Types;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects;

[JsonObject(MemberSerialization.OptIn)]
public class CdrNurbsCurve : CdrGraphicObject
{
    private PointD[] _points;
    private int[] _knotVecor;
    private bool _isClosed;

    [JsonProperty]
    public PointD[] Points
    {
        get => _points;
        set => _points = value;
    }

    [JsonProperty]
    public int[] KnotVecor
    {
        get => _knotVecor;
        set => _knotVecor = value;
    }
    /// <summary>
    /// IsClosed is internal but still serialized, because opt-in Json.NET includes any member
    /// marked [JsonProperty].
    /// </summary>
    [JsonProperty]
    internal bool IsClosed
    {
        get => _isClosed;
        set => _isClosed = value;
    }
}
