using System.Collections.Generic;
using System.Drawing.Drawing2D;

/// <summary>
/// Polyline handler class.
/// </summary>
internal sealed class DashedPathBuilder3 : ShapeSplitterBase
{
    /// <summary>
    /// The dash style
    /// </summary>
    private readonly DashStyle _dashStyle;

    /// <summary>
    /// The dash cap
    /// </summary>
    private readonly DashCap _dashCap;

    /// <summary>
    /// The dash pattern
    /// </summary>
    private readonly float[] _dashPattern;

    /// <summary>
    /// Initializes a new instance of the <see cref="DashedPathBuilder3"/> class.
    /// </summary>
    /// <param name="shape">The shape</param>
    /// <param name="context">The context</param>
    internal DashedPathBuilder3(AnnotationShape shape, OptionFlags context)
        : base(shape, context)
    {
        // Style values are read once here. Later changes to the shape's style are not seen by this
        // builder.
        _dashStyle = shape.GetStyle().bsvr();
        _dashCap = shape.GetStyle().bsvq();
        _dashPattern = shape.GetStyle().bsvt();
    }

    /// <summary>
    /// Splits the line into dashes when required, otherwise adds it as is
    /// </summary>
    /// <param name="shapes">
    /// The shapes.
    /// </param>
    /// <param name="line">line to split</param>
    protected override void CollectSplits(List<AnnotationShape> shapes, AnnotationShape line)
    {
        // When acrm is set, the line is replaced by dash pieces built from the captured style.
        // Otherwise it passes through unchanged.
        if (acrm)
        {
            DashedPathBuilder.Apply(shapes, line, _dashStyle, _dashCap, _dashPattern);
        }
        else
        {
            shapes.Add(line);
        }
    }

    /// <summary>
    /// Does nothing for polylines
    /// </summary>
    /// <param name="shapes">
    /// The shapes.
    /// </param>
    /// <param name="shapesCell">cell shapes</param>
    protected override void MoveSegments(List<PointPath> shapes, List<PointPath> shapesCell)
    {
    }
}
