using GalnoRas.Parser.Options;

/// <summary>
/// Represents formatted text options.
/// </summary>
internal sealed class FormattedTextOptions2
{
    #region Fields

    /// <summary>
    /// The mode.
    /// </summary>
    private FormattedTextMode _mode;

    #endregion

    #region <<Constructors>>

    /// <summary>
    /// Initializes a new instance of the <see cref="FormattedTextOptions2"/> class.
    /// </summary>
    /// <param name="mode">The mode.</param>
    public FormattedTextOptions2(FormattedTextMode mode)
    {
        // The mode is fixed at construction; the setter is private.
        Mode = mode;
    }
    #endregion

    #region <<Methods>>

    /// <summary>
    /// Gets the target mode.
    /// </summary>
    public FormattedTextMode Mode
    {
        get { return _mode; }
        private set { _mode = value; }
    }

    #endregion
}
