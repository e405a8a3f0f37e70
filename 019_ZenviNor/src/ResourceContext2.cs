/// <summary>
/// Holds three related resource references with plain get and set accessors and no validation.
/// </summary>
internal sealed class ResourceContext2
{
    private MarkerCode primaryResource;
    private cug secondaryResource;
    private ReadBlockCallback tertiaryResource;
    /// <summary>
    /// Gets the primary resource.
    /// </summary>
    /// <value>The primary resource.</value>
    public MarkerCode GetPrimaryResource() => this.primaryResource;

    /// <summary>
    /// Sets the primary resource.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetPrimaryResource(MarkerCode value) => this.primaryResource = value;

    /// <summary>
    /// Gets the secondary resource.
    /// </summary>
    /// <value>The secondary resource.</value>
    public cug GetSecondaryResource() => this.secondaryResource;

    /// <summary>
    /// Sets the secondary resource.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetSecondaryResource(cug value) => this.secondaryResource = value;

    /// <summary>
    /// Gets the tertiary resource.
    /// </summary>
    /// <value>The tertiary resource.</value>
    public ReadBlockCallback GetTertiaryResource() => this.tertiaryResource;

    /// <summary>
    /// Sets the tertiary resource.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetTertiaryResource(ReadBlockCallback value) => this.tertiaryResource = value;
}
