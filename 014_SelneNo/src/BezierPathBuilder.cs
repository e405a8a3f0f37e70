/// <summary>
/// Gathers seven points and turns them into two curve segments. Reset must run first, because it
/// allocates the point arrays and curve slots, which stay null until then. AddPoint then fills the
/// slots in call order, and Build passes each three-point set to ShapeBuilder2.AddCurveSegment. The
/// dirty flag is true from Reset until Build, so IsDirty reports points that have been gathered but
/// not yet built.
/// </summary>
internal sealed class BezierPathBuilder
{
    private bool dirty;
    private BezierCurve4[] curves;
    private readonly IDocumentParts document;
    private int pointIndex;
    private double[] firstYs;
    private double[] firstXs;
    private double[] secondYs;
    private double[] secondXs;
    private double originX;
    private double originY;

    public BezierPathBuilder(IDocumentParts document)
    {
        this.dirty = false;
        this.document = document;
    }

    public bool IsDirty()
    {
        return this.dirty;
    }

    public BezierCurve4[] GetCurves()
    {
        return this.curves;
    }

    public void Reset()
    {
        this.dirty = true;
        this.pointIndex = 0;
        this.curves = new BezierCurve4[2];
        this.firstYs = new double[3];
        this.firstXs = new double[3];
        this.secondYs = new double[3];
        this.secondXs = new double[3];
    }

    /// <summary>
    /// Uses whatever the arrays hold, so if fewer than seven points were added, the unset slots are
    /// still zero.
    /// </summary>
    public void Build()
    {
        this.curves[0] = ShapeBuilder2.AddCurveSegment(this.document, this.firstXs[0], this.firstYs[0], this.firstXs[1],
            this.firstYs[1], this.firstXs[2], this.firstYs[2]);
        this.curves[1] = ShapeBuilder2.AddCurveSegment(this.document, this.secondXs[0], this.secondYs[0], this.secondXs[1],
            this.secondYs[1], this.secondXs[2], this.secondYs[2]);
        this.dirty = false;
    }

    public void AddPoint(double x, double y)
    {
        double curX = x;
        double curY = y;
        // Index 0 only records the origin. Indices 1–3 fill the first curve and 4–6 the second.
        // From the eighth call on nothing is stored, but the counter still advances.
        switch (this.pointIndex)
        {
            case 0:
                this.originX = curX;
                this.originY = curY;
                break;
            // Only this point is shifted by the origin: with origin (10, 20) and input (1, 2), the
            // stored point is (11, 22).
            case 1:
                this.firstXs[this.pointIndex - 1] = curX + this.originX;
                this.firstYs[this.pointIndex - 1] = curY + this.originY;
                break;
            case 2:
            case 3:
                this.firstXs[this.pointIndex - 1] = curX;
                this.firstYs[this.pointIndex - 1] = curY;
                break;
            case 4:
            case 5:
            case 6:
                this.secondXs[this.pointIndex - 4] = curX;
                this.secondYs[this.pointIndex - 4] = curY;
                break;
        }

        this.pointIndex++;
    }
}
