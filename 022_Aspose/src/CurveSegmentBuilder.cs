using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Collects seven points in order and turns them into two Bezier segments; Begin must be called
/// before AddPoint.
/// </summary>
internal sealed class CurveSegmentBuilder
{
    #region Fields

    /// <summary>
    /// Flag showing that points are being collected.
    /// </summary>
    private bool isBuilding;

    /// <summary>
    /// The built curves.
    /// </summary>
    private AffineMatrix[] curves;

    /// <summary>
    /// First curve control points y coordinates.
    /// </summary>
    private double[] firstYs;

    /// <summary>
    /// First curve control points x coordinates.
    /// </summary>
    private double[] firstXs;

    /// <summary>
    /// Second curve control points y coordinates.
    /// </summary>
    private double[] secondYs;

    /// <summary>
    /// Second curve control points x coordinates.
    /// </summary>
    private double[] secondXs;

    /// <summary>
    /// Invoker.
    /// </summary>
    private IVisitorTarget target;

    private int pointIndex;
    private double originX;
    private double originY;
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="CurveSegmentBuilder"/> class.
    /// </summary>
    /// <param name="invoker">The invoker.</param>
    public CurveSegmentBuilder(IVisitorTarget invoker)
    {
        this.isBuilding = false;
        this.target = invoker;
    }

    #region Properties

    /// <summary>
    /// Gets a value indicating whether points are being collected.
    /// </summary>
    public bool IsBuilding() => this.isBuilding;

    /// <summary>
    /// Gets the built curves.
    /// </summary>
    public AffineMatrix[] GetCurves() => this.curves;
    #endregion

    #region Methods
    public void Begin()
    {
        this.isBuilding = true;
        this.pointIndex = 0;
        // Fresh arrays on every Begin, so curves from an earlier build are not overwritten.
        this.curves = new AffineMatrix[2];
        this.firstYs = new double[3];
        this.firstXs = new double[3];
        this.secondYs = new double[3];
        this.secondXs = new double[3];
    }

    public void BuildCurves()
    {
        // Assumes all seven points have been added since Begin; unset slots stay 0.
        this.curves[0] = PathOperations.AddBezier(this.target, this.firstXs[0], this.firstYs[0], this.firstXs[1], this.firstYs[1], this.firstXs[2], this.firstYs[2]);
        this.curves[1] = PathOperations.AddBezier(this.target, this.secondXs[0], this.secondYs[0], this.secondXs[1], this.secondYs[1], this.secondXs[2], this.secondYs[2]);
        this.isBuilding = false;
    }

    /// <summary>
    /// Adds the next point of the curve pair.
    /// </summary>
    /// <param name="xin">X-coordinate in.</param>
    /// <param name="yin">Y-coordinate in.</param>
    public void AddPoint(double xin, double yin)
    {
        var x = xin;
        var y = yin;

        switch (this.pointIndex)
        {
            case 0:
                // The first point is only an origin and is not stored as a control point.
                this.originX = x;
                this.originY = y;
                break;
            case 1:
                // Only the second point is offset by the origin; e.g. origin (10, 20) and point
                // (1, 2) give (11, 22). Points three and four are taken as absolute.
                this.firstXs[this.pointIndex - 1] = x + this.originX;
                this.firstYs[this.pointIndex - 1] = y + this.originY;
                break;
            case 2:
            case 3:
                this.firstXs[this.pointIndex - 1] = x;
                this.firstYs[this.pointIndex - 1] = y;
                break;
            case 4:
            case 5:
            case 6:
                // Points five to seven fill the second curve at indices 0 to 2.
                this.secondXs[this.pointIndex - 4] = x;
                this.secondYs[this.pointIndex - 4] = y;
                break;
        }

        // The index keeps rising after seven points, and later points are ignored.
        this.pointIndex++;
    }
    #endregion
}

/// <summary>
/// Lazily skips source items failing the predicate; it is its own enumerator, so it can be
/// enumerated only once and GetEnumerator does not restart it.
/// </summary>
internal sealed class WhereEnumerator<T0> : System.Collections.Generic.IEnumerable<T0>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<T0>, System.IDisposable, System.Collections.IEnumerator
{
    private readonly Mapper<T0, bool> predicate;
    private readonly System.Collections.Generic.IEnumerator<T0> source;

    public WhereEnumerator(System.Collections.Generic.IEnumerable<T0> source, Mapper<T0, bool> predicate)
    {
        this.predicate = predicate;
        this.source = source.GetEnumerator();
    }

    /// <summary>
    /// Only meaningful after MoveNext has returned true.
    /// </summary>
    public T0 Current => this.source.Current;

    object System.Collections.IEnumerator.Current => Current;

    public bool MoveNext()
    {
        while (source.MoveNext())
        {
            if (predicate.Invoke(source.Current))
            {
                return true;
            }
        }
        return false;
    }

    public void Reset()
    {
        // Reset is passed on to the source enumerator, and many of those throw
        // NotSupportedException.
        source.Reset();
    }

    public System.Collections.Generic.IEnumerator<T0> GetEnumerator() => this;
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    public void Dispose() => source.Dispose();
}
