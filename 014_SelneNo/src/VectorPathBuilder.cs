using System.Collections.Generic;
using System.Linq;

using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;

/// <summary>
/// Builds vector path records from Bezier knots.
/// </summary>
internal sealed class VectorPathBuilder
{
    /// <summary>
    /// Whether the path is closed.
    /// </summary>
    private bool isClosed;

    /// <summary>
    /// The path operations.
    /// </summary>
    private PathOperations pathOperations;

    /// <summary>
    /// The shape index.
    /// </summary>
    private ushort shapeIndex;

    /// <summary>
    /// The knots.
    /// </summary>
    private List<BezierSegment2> knots;

    /// <summary>
    /// Initializes a new instance of the <see cref="VectorPathBuilder"/> class.
    /// </summary>
    public VectorPathBuilder()
    {
        // The list must exist before any getter runs; the parameterised constructor chains here
        // and then replaces it in InitKnots.
        this.SetKnots(new List<BezierSegment2>());

        // CombineShapes is the default until a LengthRecord overrides it.
        this.SetPathOperations(PathOperations.CombineShapes);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="VectorPathBuilder"/> class.
    /// </summary>
    /// <param name="length">The length.</param>
    /// <param name="bezierKnotRecords">The bezier knot records.</param>
    /// <param name="vectorSize">The vector size.</param>
    public VectorPathBuilder(LengthRecord length, List<BezierKnotRecord> bezierKnotRecords, Size vectorSize) : this()
    {
        // The parameterised constructor copies the header fields from the length record; the knot
        // count is not copied but recomputed from the knots in BuildRecords.
        this.SetIsClosed(length.IsClosed);
        this.SetPathOperations(length.PathOperations);
        this.SetShapeIndex(length.ShapeIndex);

        // vectorSize converts record coordinates into segments; BuildRecords takes its own size,
        // so a different size there rescales the output.
        this.InitKnots(bezierKnotRecords, vectorSize);
    }

    /// <summary>
    /// Gets a value indicating whether the path is closed.
    /// </summary>
    /// <returns>The system.boolean.</returns>
    public bool GetIsClosed()
    {
        return this.isClosed;
    }

    /// <summary>
    /// Sets a value indicating whether the path is closed.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetIsClosed(bool value)
    {
        this.isClosed = value;
    }

    /// <summary>
    /// Gets the path operations.
    /// </summary>
    /// <returns>The <see cref="PathOperations"/>.</returns>
    public PathOperations GetPathOperations()
    {
        return this.pathOperations;
    }

    /// <summary>
    /// Sets the path operations.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetPathOperations(PathOperations value)
    {
        this.pathOperations = value;
    }

    /// <summary>
    /// Gets the shape index.
    /// </summary>
    /// <returns>The system.ushort.</returns>
    public ushort GetShapeIndex()
    {
        return this.shapeIndex;
    }

    /// <summary>
    /// Sets the shape index.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetShapeIndex(ushort value)
    {
        this.shapeIndex = value;
    }

    /// <summary>
    /// Gets the knots.
    /// </summary>
    /// <returns>The <see cref="List{BezierSegment2}"/>.</returns>
    public List<BezierSegment2> GetKnots()
    {
        // Returns the live list, so callers adding or removing knots change what BuildRecords
        // writes.
        return this.knots;
    }

    /// <summary>
    /// Sets the knots.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetKnots(List<BezierSegment2> value)
    {
        this.knots = value;
    }

    /// <summary>
    /// Builds the vector path records.
    /// </summary>
    /// <param name="vectorSize">The vector size.</param>
    /// <returns>The <see cref="IEnumerable{VectorPathRecord}"/>.</returns>
    public IEnumerable<VectorPathRecord> BuildRecords(Size vectorSize)
    {
        var retVal = new List<VectorPathRecord>();

        // The length record must come first: it states how many knot records follow.
        var lengthRecord = new LengthRecord();
        lengthRecord.IsClosed = this.GetIsClosed();
        // Count is taken now, so it always matches the knots written below; an empty list yields a
        // lone length record.
        lengthRecord.BezierKnotRecordsCount = this.GetKnots().Count;
        lengthRecord.PathOperations = this.GetPathOperations();
        lengthRecord.ShapeIndex = this.GetShapeIndex();

        retVal.Add(lengthRecord);

        foreach (var knot in this.GetKnots())
        {
            // Each knot record takes the closed flag, so the whole path shares one closed/open
            // state.
            retVal.Add(knot.ToKnotRecord(this.GetIsClosed(), vectorSize));
        }

        return retVal;
    }

    /// <summary>
    /// Initializes the knots from the records.
    /// </summary>
    /// <param name="bezierKnotRecords">The bezier knot records.</param>
    /// <param name="vectorSize">The vector size.</param>
    private void InitKnots(IEnumerable<BezierKnotRecord> bezierKnotRecords, Size vectorSize)
    {
        // Built in a fresh list, so the input order of the records is kept.
        var knots = new List<BezierSegment2>();

        foreach (var knot in bezierKnotRecords)
        {
            knots.Add(new BezierSegment2(knot, vectorSize));
        }

        this.SetKnots(knots);
    }
}
