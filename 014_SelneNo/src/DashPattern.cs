using Newtonsoft.Json;

/// <summary>
/// Represents a line style.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class DashPattern
{
    /// <summary>
    /// The pattern
    /// </summary>
    private float[] pattern;

    /// <summary>
    /// The offset
    /// </summary>
    private float offset;

    /// <summary>
    /// Initializes a new instance of the <see cref="DashPattern"/> class.
    /// </summary>
    [JsonConstructor]
    public DashPattern()
    {
        // Starts with an empty pattern and zero offset. The Pattern setter still accepts null.
        this.Pattern = new float[0];
        this.Offset = 0;
    }

    /// <summary>
    /// Gets or sets the pattern.
    /// </summary>
    /// <value>The pattern.</value>
    [JsonProperty]
    public float[] Pattern
    {
        get => this.pattern;
        set => this.pattern = value;
    }

    /// <summary>
    /// Gets or sets the offset.
    /// </summary>
    /// <value>The offset.</value>
    [JsonProperty]
    public float Offset
    {
        get => this.offset;
        set => this.offset = value;
    }

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>The clone.</returns>
    public DashPattern Copy()
    {
        var res = new DashPattern();
        // The array is cloned so the copy does not share it with this instance. A null pattern
        // stays null.
        res.Pattern = this.Pattern == null ? null : (float[])this.Pattern.Clone();
        res.Offset = this.Offset;
        return res;
    }
}
