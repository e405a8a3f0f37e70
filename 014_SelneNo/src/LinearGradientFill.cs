/*
 * Describes a linear gradient fill either by a rectangle with start and end colors, by a rectangle
 * with an angle and a scaling flag, or by explicit start and end points. The color setters reject
 * null, and the point constructor snaps near-zero coordinates to exactly zero. With opt-in JSON,
 * only the fields marked JsonProperty are saved and restored.
 */
using System.Drawing;
using static System.Math;
using Newtonsoft.Json;

/// <summary>	
/// Represents a Linear gradient for any <see cref="T:SelneNo.FillBrushes.FillBrush"> fill settings</see>
/// instance	
/// </summary>	
[JsonObject(MemberSerialization.OptIn)]
internal sealed class LinearGradientFill : Brush2
{
    [JsonProperty]
    private RectangleF rectangle = RectangleF.Empty;

    [JsonProperty]
    private ArgbColor startColor;

    [JsonProperty]
    private ArgbColor endColor;

    [JsonProperty]
    private double angle;

    [JsonProperty]
    private bool isScaled;

    [JsonProperty]
    private PointF startPoint = PointF.Empty;

    [JsonProperty]
    private PointF endPoint = PointF.Empty;

    /// <summary>
    /// Used by Json.NET to create an empty instance before it fills the marked fields, so the color
    /// null checks in the setters are not applied on that path.
    /// </summary>
    [JsonConstructor]
    private LinearGradientFill()
        : base(FillType.LinearGradient)
    {
    }

    public LinearGradientFill(RectangleF rect, ArgbColor startColor, ArgbColor endColor)
        : base(FillType.LinearGradient)
    {
        SetRectangle(rect);
        SetStartColor(startColor);
        SetEndColor(endColor);
    }

    /// <summary>
    /// Starts with both colors transparent; the angle and scaling flag are set only after the
    /// chained constructor has stored the rectangle.
    /// </summary>
    public LinearGradientFill(RectangleF rect, double angle, bool isScaled) : this(rect, ArgbColor.Transparent, ArgbColor.Transparent)
    {
        this.angle = angle;
        this.isScaled = isScaled;
    }

    /// <summary>
    /// This form leaves the rectangle as RectangleF.Empty, and the angle as 0, while the two points
    /// carry the gradient direction.
    /// </summary>
    public LinearGradientFill(PointF startPoint, PointF endPoint, ArgbColor startColor, ArgbColor endColor)
        : base(FillType.LinearGradient)
    {
        SetStartColor(startColor);
        SetEndColor(endColor);
        this.startPoint = NormalizePoint(startPoint);
        this.endPoint = NormalizePoint(endPoint);
    }

    public RectangleF GetRectangle()
    {
        return this.rectangle;
    }

    public void SetRectangle(RectangleF value)
    {
        this.rectangle = value;
    }

    public ArgbColor GetStartColor() => this.startColor;

    public void SetStartColor(ArgbColor value)
    {
        if (value == null) throw new System.ArgumentNullException(StringDecoder.DecodeString(312607637));
        this.startColor = value;
    }

    public ArgbColor GetEndColor() => this.endColor;

    public void SetEndColor(ArgbColor value)
    {
        if (value == null) throw new System.ArgumentNullException(StringDecoder.DecodeString(312607656));

        this.endColor = value;
    }

    public bool GetIsScaled() => this.isScaled;

    public void SetIsScaled(bool value)
    {
        this.isScaled = value;
    }

    public double GetAngle() => this.angle;

    public void SetAngle(double value)
    {
        this.angle = value;
    }

    public PointF GetStartPoint() => this.startPoint;

    public PointF GetEndPoint() => this.endPoint;

    /// <summary>
    /// Any coordinate whose magnitude is below 1e-10 becomes 0, so -1e-12 becomes 0 and -0f becomes
    /// a plain 0, while 0.001 stays unchanged.
    /// </summary>
    private PointF NormalizePoint(PointF point)
    {
        const double infinitesimal = 1e-10;
        float matchedX = Abs(point.X) < infinitesimal ? 0 : point.X;
        float matchedY = Abs(point.Y) < infinitesimal ? 0 : point.Y;
        return new PointF(matchedX, matchedY);
    }
}
