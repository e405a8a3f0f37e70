/// <summary>
/// The margins on the four sides
/// </summary>
internal sealed class Margin
{
    /// <summary>
    /// The left margin
    /// </summary>
    [Serialized]
    internal float left;
    /// <summary>
    /// The top margin
    /// </summary>
    [Serialized]
    internal float top;
    /// <summary>
    /// The right margin
    /// </summary>
    [Serialized]
    internal float right;
    /// <summary>
    /// The bottom margin
    /// </summary>
    [Serialized]
    internal float bottom;

    /// <summary>
    /// Parameterless constructor kept private, so code outside the class must pass all four sides.
    /// </summary>
    private Margin()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Margin"/> class.
    /// </summary>
    /// <param name="left">The left margin.</param>
    /// <param name="top">The top margin.</param>
    /// <param name="right">The right margin.</param>
    /// <param name="bottom">The bottom margin.</param>
    public Margin(float left, float top, float right, float bottom)
    {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
    }
}
