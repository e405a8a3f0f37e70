/*
 * Carries a Bezier object's flags, start and end points, control points, command bytes and tag as
 * plain get/set properties for JSON. With opt-in member serialization, Newtonsoft.Json writes and
 * reads only members marked JsonProperty, which here are the six public properties.
 */
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;
using Newtonsoft.Json;

/// <summary>
///     Contains a Bezier object.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class CdrBezierObject : CdrGraphicObject
{
    private int flags;
    private PointD startPoint;
    private PointD endPoint;
    private PointD[] controlPoints;
    private byte[] commands;
    private int tag;

    [JsonProperty]
    public int Flags
    {
        get => flags;
        set => flags = value;
    }

    [JsonProperty]
    public PointD StartPoint
    {
        get => startPoint;
        set => startPoint = value;
    }

    [JsonProperty]
    public PointD EndPoint
    {
        get => endPoint;
        set => endPoint = value;
    }

    [JsonProperty]
    public PointD[] ControlPoints
    {
        // The getter and setter pass the array reference through, so a caller that edits the
        // returned array changes this object.
        get => controlPoints;
        set => controlPoints = value;
    }

    [JsonProperty]
    public byte[] Commands
    {
        get => commands;
        set => commands = value;
    }

    [JsonProperty]
    public int Tag
    {
        get => tag;
        set => tag = value;
    }
}
