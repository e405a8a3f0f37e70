/*
 * Keeps a path length and a start offset as its only state, both written to JSON through opt-in
 * attributes on the private fields. Construction sets both to zero, and only SetStartOffset
 * changes them afterwards.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class PathMeasure
{
    [JsonProperty]
    private float pathLength;
    [JsonProperty]
    private float startOffset;

    /// <summary>
    /// Initializes a new instance of the <see cref="PathMeasure"/> class.
    /// </summary>
    /// <param name="path">The path.</param>
    public PathMeasure(System.Drawing.Drawing2D.GraphicsPath path)
    {
        this.pathLength = 0;
        this.startOffset = 0;
    }

    /// <summary>
    /// The distance argument is not used, so the result equals ReadPathLength.
    /// </summary>
    public float GetPathLength(float distance)
    {
        return pathLength;
    }

    public float ReadPathLength()
    {
        return pathLength;
    }

    public System.Drawing.PointF GetPointAtDistance(float distance)
    {
        System.Drawing.PointF point = new System.Drawing.PointF();
        return point;
    }

    public void SetStartOffset(float value)
    {
        this.startOffset = value;
    }

    public float GetStartOffset()
    {
        return startOffset;
    }
}
