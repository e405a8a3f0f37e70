/*
 * Holds the settings of a path gradient brush in plain fields behind serialized properties, with
 * the base built for the PathGradient brush type. The path and center point come from the
 * constructor. The center color and focus point start at their type defaults until set.
 */
using System.Drawing;

[Configuration(FormatKind.PathGradient)]
internal sealed class PathGradientBrush2 : GradientBrush2
{
    private PointF _centerPoint;
    private Aspose.Rendering.GarmenixPath _path;
    private PointF _focusPoint;
    private ArgbColor _centerColor;
    /// <summary>
    /// This is null until set. The setter keeps the caller's array itself, so later changes to that
    /// array show through SurroundColors.
    /// </summary>
    private ArgbColor[] _surroundColors;

    [DefaultConstructor]
    public PathGradientBrush2(Aspose.Rendering.GarmenixPath garmenixPath, PointF point) : base(Aspose.Drawing.DrBrushType.PathGradient)
    {
        _path = garmenixPath;
        _centerPoint = point;
    }

    [Serialized]
    public Aspose.Rendering.GarmenixPath Path
    {
        get => _path;
        set => _path = value;
    }

    [Serialized]
    public ArgbColor CenterColor
    {
        get => _centerColor;
        set => _centerColor = value;
    }

    [Serialized]
    public PointF CenterPoint
    {
        get => _centerPoint;
        set => _centerPoint = value;
    }

    [Serialized]
    public PointF FocusPoint
    {
        get => _focusPoint;
        set => _focusPoint = value;
    }

    [Serialized]
    public ArgbColor[] SurroundColors
    {
        get => _surroundColors;
        set => _surroundColors = value;
    }
}
