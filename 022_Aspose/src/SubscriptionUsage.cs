/// <summary>
/// Represents the subscription usage data.
/// </summary>
internal sealed class SubscriptionUsage
{
    /// <summary>
    /// The subscription identifier
    /// </summary>
    private long subscriptionId;
    /// <summary>
    /// The processed m bytes
    /// </summary>
    private long processedMB;
    /// <summary>
    /// The credits used
    /// </summary>
    private long creditsUsed;

    /// <summary>
    /// Initializes a new instance of the <see cref="SubscriptionUsage"/> class.
    /// </summary>
    public SubscriptionUsage()
    {
    }

    /// <summary>
    /// Gets the subscription identifier.
    /// </summary>
    /// <value>The subscription identifier.</value>
    public long SubscriptionId
    {
        // Plain values with no range checks. Zero and negative numbers are stored as given.
        get
        {
            return this.subscriptionId;
        }
        set
        {
            this.subscriptionId = value;
        }
    }

    /// <summary>
    /// Gets the processed MB.
    /// </summary>
    /// <value>The processed MB.</value>
    public long ProcessedMB
    {
        // Stored as given, with no unit conversion.
        get
        {
            return this.processedMB;
        }
        set
        {
            this.processedMB = value;
        }
    }

    /// <summary>
    /// Gets the credits used.
    /// </summary>
    /// <value>The credits used.</value>
    public long CreditsUsed
    {
        get
        {
            return this.creditsUsed;
        }
        set
        {
            this.creditsUsed = value;
        }
    }
}
