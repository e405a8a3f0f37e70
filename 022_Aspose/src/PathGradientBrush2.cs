/*
 * Holds the settings of a path gradient brush: the fill path, center point, focus point, center
 * color and surround colors, each with a getter and setter and no checks. The constructor sets
 * only the path and the center point and passes BrushKind.PathGradient to the base, so the other
 * three keep their default values until set.
 */
using System.Drawing;

using Aspose.Rendering;

internal sealed class PathGradientBrush2 : GradientData
{
    private PointF myCenterPoint;
    private GarmenixPath myPath;
    private PointF myFocusPoint;
    private RgbColor myCenterColor;
    private RgbColor[] mySurroundColors;

    public PathGradientBrush2(GarmenixPath fillPath, PointF centerPoint) : 
        base(BrushKind.PathGradient)
    {
        this.myPath = fillPath;
        myCenterPoint = centerPoint;
    }

    public GarmenixPath GetPath()
    {
        return this.myPath;
    }

    public void SetPath(GarmenixPath value)
    {
        this.myPath = value;
    }

    public RgbColor GetCenterColor()
    {
        return this.myCenterColor;
    }

    public void SetCenterColor(RgbColor value)
    {
        this.myCenterColor = value;
    }

    public PointF GetCenterPoint()
    {
        return myCenterPoint;
    }

    public void SetCenterPoint(PointF value)
    {
        this.myCenterPoint = value;
    }

    public PointF GetFocusPoint()
    {
        return this.myFocusPoint;
    }

    public void SetFocusPoint(PointF value)
    {
        this.myFocusPoint = value;
    }

    public RgbColor[] GetSurroundColors()
    {
        return this.mySurroundColors;
    }

    public void SetSurroundColors(RgbColor[] value)
    {
        // Stores the caller's array reference, so later changes to that array show through
        // GetSurroundColors.
        this.mySurroundColors = value;
    }
}
