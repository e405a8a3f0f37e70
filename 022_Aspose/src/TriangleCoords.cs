/// <summary>
/// Value type wrapping three private System.Drawing.PointF fields named first, second and third.
/// </summary>
internal struct TriangleCoords
{
    private System.Drawing.PointF first;
    private System.Drawing.PointF second;
    private System.Drawing.PointF third;
}
