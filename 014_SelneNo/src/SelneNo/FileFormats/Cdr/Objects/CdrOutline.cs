/*
 * Dictionary item describing a stroke. It holds line, caps and join codes, width, stretch, angle
 * and color, an optional dash list, and start and end marker ids. Every property is serialized,
 * and each is a plain get/set pair with no validation or derived values.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Cdr.Types;
using Newtonsoft.Json;

namespace SelneNo.FileFormats.Cdr.Objects;

[JsonObject(MemberSerialization.OptIn)]
public class CdrOutline : CdrDictionaryItem
{
    /// <summary>
    /// The line, caps and join types are kept as raw short codes; this class does not interpret
    /// them.
    /// </summary>
    private short _lineType;
    private short _capsType;
    private short _joinType;
    private double _lineWidth;
    private double _stretch;
    private double _angle;
    private CdrColor _color;
    /// <summary>
    /// Stays null until assigned, because no default list is created here.
    /// </summary>
    private List<int> _dashArray;
    /// <summary>
    /// Marker ids are plain integers; nothing in this class resolves them to objects.
    /// </summary>
    private int _startMarkerId;
    private int _endMarkerId;

    [JsonProperty]
    public short LineType
    {
        get => this._lineType;
        set => this._lineType = value;
    }

    [JsonProperty]
    public short CapsType
    {
        get => this._capsType;
        set => this._capsType = value;
    }

    [JsonProperty]
    public short JoinType
    {
        get => this._joinType;
        set => this._joinType = value;
    }

    [JsonProperty]
    public double LineWidth
    {
        get => this._lineWidth;
        set => this._lineWidth = value;
    }

    [JsonProperty]
    public double Stretch
    {
        get => this._stretch;
        set => this._stretch = value;
    }

    /// <summary>
    /// Serialized under the name Aangle, because [JsonProperty] without a name uses the property
    /// name; it reads and writes _angle.
    /// </summary>
    [JsonProperty]
    public double Aangle
    {
        get => this._angle;
        set => this._angle = value;
    }

    [JsonProperty]
    public CdrColor Color
    {
        get => this._color;
        set => this._color = value;
    }

    [JsonProperty]
    public List<int> DashArray
    {
        get => this._dashArray;
        set => this._dashArray = value;
    }

    [JsonProperty]
    public int StartMarkerId
    {
        get => this._startMarkerId;
        set => this._startMarkerId = value;
    }

    [JsonProperty]
    public int EndMarkerId
    {
        get => this._endMarkerId;
        set => this._endMarkerId = value;
    }
}
