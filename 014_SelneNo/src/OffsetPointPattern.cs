using Newtonsoft.Json;

/// <summary>
/// Describes the x, y offset of pattern data.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class OffsetPointPattern : TransformBase
{
    /// <summary>
    /// The x value.
    /// </summary>
    [JsonProperty]
    private float xValue;

    /// <summary>
    /// The y value.
    /// </summary>
    [JsonProperty]
    private float yValue;

    /// <summary>
    /// Initializes a new instance of the <see cref="OffsetPointPattern"/> class.
    /// </summary>
    /// <param name="x">The x value.</param>
    /// <param name="y">The y value.</param>
    public OffsetPointPattern(float x, float y)
    {
        xValue = x;
        yValue = y;
    }

    /// <summary>
    /// Gets the x value.
    /// </summary>
    public float GetX()
    {
        return xValue;
    }

    /// <summary>
    /// Sets the x value.
    /// </summary>
    public void SetX(float value)
    {
        xValue = value;
    }

    /// <summary>
    /// Gets the y value.
    /// </summary>
    public float GetY()
    {
        return yValue;
    }

    /// <summary>
    /// Sets the y value.
    /// </summary>
    public void SetY(float value)
    {
        yValue = value;
    }

    /// <summary>
    /// Gets the matrix to offset the pattern.
    /// </summary>
    internal override System.Drawing.Drawing2D.Matrix __ncf1ffad7c7cde0edaa8ba6a1()
    {
        // Returns a new Matrix on each call, and the caller disposes it. (5,-3) maps the origin to
        // (5,-3).
        var m = new System.Drawing.Drawing2D.Matrix();
        m.Translate(GetX(), GetY());

        return m;
    }
}
