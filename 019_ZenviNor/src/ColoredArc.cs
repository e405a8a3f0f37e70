using System;

using ZenviNor;

[Serializable]
internal sealed class ColoredArc : RotatableShape2
{
    /// <summary>
    /// The stroke color.
    /// </summary>
    private Color strokeColor;

    /// <summary>
    /// The fill color.
    /// </summary>
    private Color fillColor;

    /// <summary>
    /// The line style.
    /// </summary>
    private FloatArrayPair lineStyle;

    /// <summary>
    /// Initializes a new instance of the <see cref="ColoredArc"/> class.
    /// </summary>
    public ColoredArc()
    {
        this.strokeColor = Color.Black;
        this.fillColor = Color.White;
        this.lineStyle = BrushConverter3.CreateDefaultBlend();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColoredArc"/> class.
    /// </summary>
    /// <param name="sourceLocation">The source location.</param>
    /// <param name="destinationLocation">The destination location.</param>
    /// <param name="strokeColor">The stroke color.</param>
    /// <param name="fillColor">The fill color.</param>
    public ColoredArc(Point sourceLocation, Point destinationLocation, Color strokeColor, Color fillColor) : base(sourceLocation, destinationLocation)
    {
        this.strokeColor = strokeColor;
        this.fillColor = fillColor;
        this.lineStyle = BrushConverter3.CreateDefaultBlend();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColoredArc"/> class.
    /// </summary>
    /// <param name="sourceLocation">The source location.</param>
    /// <param name="destinationLocation">The destination location.</param>
    /// <param name="strokeColor">The stroke color.</param>
    /// <param name="fillColor">The fill color.</param>
    public ColoredArc(PointF sourceLocation, PointF destinationLocation, Color strokeColor, Color fillColor) : base(sourceLocation, destinationLocation)
    {
        this.strokeColor = strokeColor;
        this.fillColor = fillColor;
        this.lineStyle = BrushConverter3.CreateDefaultBlend();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColoredArc"/> class.
    /// </summary>
    /// <param name="location">The location.</param>
    /// <param name="strokeColor">The stroke color.</param>
    /// <param name="fillColor">The fill color.</param>
    /// <param name="angle">The angle.</param>
    /// <param name="modeAbsolute">if set to <c>true</c> [mode absolute].</param>
    public ColoredArc(RectangleF location, Color strokeColor, Color fillColor, float angle, bool modeAbsolute) : base(location, angle, modeAbsolute)
    {
        this.strokeColor = strokeColor;
        this.fillColor = fillColor;
        this.lineStyle = BrushConverter3.CreateDefaultBlend();
    }

    /// <summary>
    /// Gets the stroke color.
    /// </summary>
    /// <returns>The stroke color.</returns>
    public Color GetStrokeColor()
    {
        return this.strokeColor;
    }

    /// <summary>
    /// Sets the stroke color.
    /// </summary>
    /// <param name="value">The stroke color.</param>
    public void SetStrokeColor(Color value)
    {
        this.strokeColor = value;
    }

    /// <summary>
    /// Gets the fill color.
    /// </summary>
    /// <returns>The fill color.</returns>
    public Color GetFillColor()
    {
        return this.fillColor;
    }

    /// <summary>
    /// Sets the fill color.
    /// </summary>
    /// <param name="value">The fill color.</param>
    public void SetFillColor(Color value)
    {
        this.fillColor = value;
    }

    /// <summary>
    /// Gets the line style.
    /// </summary>
    /// <returns>The line style.</returns>
    public FloatArrayPair GetLineStyle()
    {
        return this.lineStyle;
    }

    /// <summary>
    /// Sets the line style.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetLineStyle(FloatArrayPair value)
    {
        BrushConverter3.ValidateBlend(value, ResourceStrings2.GetString(-923334613));
        this.lineStyle = value;
    }
}
