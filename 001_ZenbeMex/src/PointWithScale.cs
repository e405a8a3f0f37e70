/// <summary>
/// Immutable pair of a point and a scale factor, both fixed at construction.
/// </summary>
internal sealed class PointWithScale
{
    //==========================================
    private readonly System.Drawing.PointF location; 
    private readonly float scale;

    //==========================================
    internal PointWithScale(System.Drawing.PointF point, float scale) { location = point; this.scale = scale; }

    //---
    internal System.Drawing.PointF GetLocation() { return location; } 
    internal float GetScale() { return scale; } 
}
