using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed partial class BlendSource : Brush, BrushProvider
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PathGradientBrush gradientBrush;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private GradientWrapMode wrapMode;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private GraphicsPath path;

    /// <summary>
    /// Constructs a path gradient paint.
    /// </summary>
    public BlendSource(GraphicsPath shapePath, GradientWrapMode mode)
    {
        path = shapePath;
        gradientBrush = new PathGradientBrush(shapePath);
        wrapMode = mode;
    }

    /// <summary>Returns the center color of this paint's gradient.</summary>
    /// <returns>the center color of this paint's gradient</returns>
    public Color GetCenterColor() => gradientBrush.CenterColor;

    /// <summary>Sets the center color of this paint's gradient.</summary>
    /// <param name="color">the center color</param>
    public void SetCenterColor(Color color) => gradientBrush.CenterColor = color;

    /// <summary>
    /// Returns the interpolation colors for this paint's gradient
    /// </summary>
    /// <returns>the interpolation colors for this paint's gradient</returns>
    public ColorBlend GetInterpolationColors() => gradientBrush.InterpolationColors;

    /// <summary>
    /// Sets the interpolation colors and interpolation factors of this paint's gradient.
    /// </summary>
    public void SetInterpolationColors(ColorBlend blend) => gradientBrush.InterpolationColors = blend;

    /// <summary>
    /// Bounding rectangle of the path the brush was made from.
    /// </summary>
    public RectangleF GetBounds() => gradientBrush.Rectangle;

    /// <summary>Returns the surround colors of this paint's gradient.</summary>
    /// <returns>the surround colors of this paint's gradient</returns>
    public Color[] GetSurroundColors() => gradientBrush.SurroundColors;

    /// <summary>Sets the surround colors of this paint's gradient.</summary>
    /// <param name="colors">The surround colors</param>
    public void SetSurroundColors(Color[] colors) => gradientBrush.SurroundColors = colors;

    /// <summary>
    /// Returns the gradient appearance of this paint.
    /// </summary>
    /// <returns>the gradient appearance of this paint</returns>
    public GradientWrapMode GetOwner() => wrapMode;

    /// <summary>
    /// Creates and returns a copy of this object.
    /// </summary>
    /// <returns>A copy of this object.</returns>
    public override object Clone()
    {
        BlendSource copy = new BlendSource();
        copy.gradientBrush = (PathGradientBrush)gradientBrush.Clone();
        copy.path = (GraphicsPath)path.Clone();
        copy.wrapMode = wrapMode;
        return copy;
    }

    /// <summary>
    /// Disposes only the gradient brush, whatever the value of disposing; the path is not disposed
    /// here.
    /// </summary>
    protected override void Dispose(bool disposing) => gradientBrush.Dispose();

    /// <summary>
    /// Returns the inner brush itself, not a copy, and it becomes unusable once this object is
    /// disposed.
    /// </summary>
    public Brush GetBrush() => gradientBrush;

    public ShapeElement4 GetPathShape() => PathConverter2.ConvertPath(path);
}
