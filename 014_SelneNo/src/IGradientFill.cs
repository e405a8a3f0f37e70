/// <summary>
/// Defines a gradient fill's settings: base colour, layer alignment, dithering, reversal, angle,
/// integer scale, horizontal and vertical offsets, colour and transparency stops, gradient kind and
/// name.
/// </summary>
[Tag]
internal interface IGradientFill : IFillable
{
    SelneNo.Color Color
    {
        get;
        set;
    }

    bool AlignWithLayer
    {
        get;
        set;
    }

    bool Dither
    {
        get;
        set;
    }

    bool Reverse
    {
        get;
        set;
    }

    double Angle
    {
        get;
        set;
    }

    int Scale
    {
        get;
        set;
    }

    double HorizontalOffset
    {
        get;
        set;
    }

    double VerticalOffset
    {
        get;
        set;
    }

    /// <summary>
    /// Colour stops and transparency stops are separate arrays, so each can hold a different number
    /// of points.
    /// </summary>
    IGradientStop[] ColorPoints
    {
        get;
        set;
    }

    TransparencyPoint[] TransparencyPoints
    {
        get;
        set;
    }

    GradientKind GradientType
    {
        get;
        set;
    }

    string GradientName
    {
        get;
        set;
    }
}
