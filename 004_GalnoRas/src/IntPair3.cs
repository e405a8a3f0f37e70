using System.Diagnostics;

/// <summary>
/// Size info
/// </summary>
internal struct IntPair3
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int height;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int width;

    /// <summary>
    /// Initializes a new instance of the <see cref="IntPair3" /> struct.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    public IntPair3(int width, int height)
    {
        // The constructor takes width first. First returns the width and Second returns the
        // height, even though height is declared first.
        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    /// <value>The height.</value>
    public int Second()
    {
        return height;
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    /// <value>The width.</value>
    public int First()
    {
        return width;
    }
}
