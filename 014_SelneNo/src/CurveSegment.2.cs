/// <summary>
/// A curve segment given by two control points and an end point.
/// </summary>
internal struct CurveSegment
{
    /// <summary>
    /// The first control point
    /// </summary>
    private System.Drawing.PointF control1;

    /// <summary>
    /// The second control point
    /// </summary>
    private System.Drawing.PointF control2;

    /// <summary>
    /// The end point
    /// </summary>
    private System.Drawing.PointF endPoint;

    public System.Drawing.PointF GetControl1()
    {
        return control1;
    }

    public void SetControl1(System.Drawing.PointF value)
    {
        control1 = value;
    }

    public System.Drawing.PointF GetControl2()
    {
        return control2;
    }

    public void SetControl2(System.Drawing.PointF value)
    {
        control2 = value;
    }

    public System.Drawing.PointF GetEndPoint()
    {
        return endPoint;
    }

    public void SetEndPoint(System.Drawing.PointF value)
    {
        endPoint = value;
    }
}
