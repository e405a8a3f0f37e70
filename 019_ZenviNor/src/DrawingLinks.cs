/// <summary>
/// Holds two link references with plain get and set accessors and no validation.
/// </summary>
internal sealed class DrawingLinks
{
    private bos primaryLink;
    private DataReadCallback secondaryLink;
    /// <summary>
    /// Gets the primary link.
    /// </summary>
    /// <value>The primary link.</value>
    public bos GetPrimaryLink() => this.primaryLink;

    /// <summary>
    /// Sets the primary link.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetPrimaryLink(bos value) => this.primaryLink = value;

    /// <summary>
    /// Gets the secondary link.
    /// </summary>
    /// <value>The secondary link.</value>
    public DataReadCallback GetSecondaryLink() => this.secondaryLink;

    /// <summary>
    /// Sets the secondary link.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetSecondaryLink(DataReadCallback value) => this.secondaryLink = value;
}
