/// <summary>
/// Holds the start and end line caps.
/// </summary>
[Label]
internal sealed class LineCapSettings
{
    #region Fields

    /// <summary>
    /// The start cap.
    /// </summary>
    private System.Drawing.Drawing2D.LineCap bicubicGenerator1;

    /// <summary>
    /// The end cap.
    /// </summary>
    private System.Drawing.Drawing2D.LineCap bicubicGenerator2;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LineCapSettings"/> class.
    /// </summary>
    public LineCapSettings()
    {
        // Both caps start as Round until set otherwise.
        this.bicubicGenerator1 = System.Drawing.Drawing2D.LineCap.Round;
        this.bicubicGenerator2 = System.Drawing.Drawing2D.LineCap.Round;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the start cap.
    /// </summary>
    /// <returns></returns>
    public System.Drawing.Drawing2D.LineCap GetStartCap()
    {
        return this.bicubicGenerator1;
    }

    /// <summary>
    /// Sets the start cap.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetStartCap(System.Drawing.Drawing2D.LineCap value)
    {
        this.bicubicGenerator1 = value;
    }

    /// <summary>
    /// Gets the end cap.
    /// </summary>
    /// <returns></returns>
    public System.Drawing.Drawing2D.LineCap GetEndCap()
    {
        return this.bicubicGenerator2;
    }

    /// <summary>
    /// Sets the end cap.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetEndCap(System.Drawing.Drawing2D.LineCap value)
    {
        this.bicubicGenerator2 = value;
    }

    #endregion
}
