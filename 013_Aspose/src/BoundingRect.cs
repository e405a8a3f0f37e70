/// <summary>
/// Keeps an axis-aligned rectangle in an ArcBounds field and reads and writes its four edges
/// through get/set pairs. The Expand methods only ever move an edge outward, so they grow the
/// rectangle and never shrink it. Intersects and IsExactlyAt compare edges with
/// FloatMath.IsLessOrEqual, while ContainsPoint uses the plain &lt;= and &gt;= operators.
/// </summary>
internal struct BoundingRect {
    private ArcBounds bounds;
    public float GetMinX() {
        return this.bounds.MinX;
    }
    public void SetMinX(float value) {
        this.bounds.MinX = value;
    }
    public float GetMinY() {
        return this.bounds.MinY;
    }
    public void SetMinY(float value) {
        this.bounds.MinY = value;
    }
    public float GetMaxX() {
        return this.bounds.MaxX;
    }
    public void SetMaxX(float value) {
        this.bounds.MaxX = value;
    }
    public float GetMaxY() {
        return this.bounds.MaxY;
    }
    public void SetMaxY(float value) {
        this.bounds.MaxY = value;
    }
    /// <summary>
    /// Read through ArcBounds.GetRawMaxX rather than the MaxX property, so the two getters are not
    /// assumed to agree.
    /// </summary>
    public float GetRawMaxX() {
        return this.bounds.GetRawMaxX();
    }
    public float GetRawMaxY() {
        return this.bounds.GetRawMaxY();
    }
    public ArcBounds GetSource() {
        return this.bounds;
    }
    /// <summary>
    /// Each rectangle's minimum must not exceed the other's maximum on both axes. On X, [0,2] and
    /// [1,5] pass because 0 &lt;= 5 and 1 &lt;= 2, while [0,2] and [3,5] fail on 3 &lt;= 2.
    /// </summary>
    public static bool Intersects(BoundingRect first, BoundingRect second) {
        return FloatMath.IsLessOrEqual(first.GetMinX(), second.GetMaxX()) && FloatMath.IsLessOrEqual(second.GetMinX(), first.GetMaxX()) && FloatMath.IsLessOrEqual(first.GetMinY(), second.GetMaxY()) && FloatMath.IsLessOrEqual(second.GetMinY(), first.GetMaxY());
    }
    /// <summary>
    /// An edge changes only when the argument lies further out. For example, X [2,6] including
    /// [1,4] becomes [1,6]: MinX moves to 1 and MaxX stays at 6.
    /// </summary>
    public void ExpandToInclude(float minX, float minY, float maxX, float maxY) {
        if (minX < this.GetMinX())
            this.SetMinX(minX);
        if (minY < this.GetMinY())
            this.SetMinY(minY);
        if (maxX > this.GetMaxX())
            this.SetMaxX(maxX);
        if (maxY > this.GetMaxY())
            this.SetMaxY(maxY);
    }
    public void ExpandByBounds(BoundingRect other) {
        this.ExpandToInclude(other.GetMinX(), other.GetMinY(), other.GetMaxX(), other.GetMaxY());
    }
    /// <summary>
    /// Same outward-only rule for a single point. Point (7,3) on X [2,6] and Y [0,5] moves only
    /// MaxX, to 7.
    /// </summary>
    public void ExpandByPoint(ControlPoint point) {
        if (point.X < this.GetMinX())
            this.SetMinX(point.X);
        if (point.Y < this.GetMinY())
            this.SetMinY(point.Y);
        if (point.X > this.GetMaxX())
            this.SetMaxX(point.X);
        if (point.Y > this.GetMaxY())
            this.SetMaxY(point.Y);
    }
    public void ExpandByShape(PointEquality shape) {
        this.ExpandByPoint(shape.GetPoint());
    }
    /// <summary>
    /// Same four-edge test as ContainsPoint, but every comparison goes through
    /// FloatMath.IsLessOrEqual instead of the raw operators.
    /// </summary>
    public bool IsExactlyAt(ControlPoint point) {
        return FloatMath.IsLessOrEqual(this.GetMinX(), point.X) && FloatMath.IsLessOrEqual(point.X, this.GetMaxX()) && FloatMath.IsLessOrEqual(this.GetMinY(), point.Y) && FloatMath.IsLessOrEqual(point.Y, this.GetMaxY());
    }
    public bool ContainsPoint(ControlPoint point) {
        return this.GetMinX() <= point.X && this.GetMinY() <= point.Y && this.GetMaxX() >= point.X && this.GetMaxY() >= point.Y;
    }
    public void ComputeFromPoints(ControlPoint[] points, int count) {
        this.bounds.ComputeFromPoints(points, count);
    }
    public void SetBounds(float minX, float minY, float maxX, float maxY) {
        this.bounds.SetBounds(minX, minY, maxX, maxY);
    }
}
