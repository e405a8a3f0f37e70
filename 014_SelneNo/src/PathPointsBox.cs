using SelneNo;

/// <summary>
/// Holds segments of path points.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class PathPointsBox
{
    /// <summary>
    /// Segments collection.
    /// </summary>
    [Serialized]
    private PointF[][] segments;

    [DefaultConstructor]
    public PathPointsBox(PointF[][] segments)
    {
        // The array is stored as given and returned as is by GetPathPoints, with no copy made.
        this.segments = segments;
    }

    /// <summary>
    /// Returns segments collection.
    /// </summary>
    /// <returns>PointF[][]</returns>
    public PointF[][] GetPathPoints()
    {
        return this.segments;
    }
}
