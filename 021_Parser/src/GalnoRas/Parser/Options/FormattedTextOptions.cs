namespace GalnoRas.Parser.Options;
/// <summary>
/// Specifies options for extracting formatted text.
/// </summary>
public sealed class FormattedTextOptions
{
    /// <summary>
    /// Gets or sets formatted text mode.
    /// </summary>
    public FormattedTextMode Mode { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="FormattedTextOptions"/> class.
    /// </summary>
    /// <param name="mode">Formatted text mode.</param>
    public FormattedTextOptions(FormattedTextMode mode)
    {
        Mode = mode;
    }

    internal FormattedTextOptions2 ToInternalOptions()
    {
        // This conversion reads Mode at call time, so a change made after construction is carried
        // over.
        return new FormattedTextOptions2(Mode);
    }
}
