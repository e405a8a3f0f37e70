/// <summary>
/// Holds usage counters.
/// </summary>
internal sealed class UsageStats
{
    /// <summary>
    /// These are plain counters with no validation, so any value, including a negative one, is
    /// stored as given.
    /// </summary>
    private long subscriptionId;

    private long processedMB;

    private long creditsUsed;

    /// <summary>
    /// Gets or sets the subscription identifier.
    /// </summary>
    public long SubscriptionId
    {
        get { return subscriptionId; }
        set { subscriptionId = value; }
    }

    /// <summary>
    /// Gets or sets the processed megabytes.
    /// </summary>
    public long ProcessedMB
    {
        get { return processedMB; }
        set { processedMB = value; }
    }

    /// <summary>
    /// Gets or sets the used credits.
    /// </summary>
    public long CreditsUsed
    {
        get { return creditsUsed; }
        set { creditsUsed = value; }
    }
}
