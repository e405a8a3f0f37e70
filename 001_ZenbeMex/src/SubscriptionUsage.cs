/// <summary>
/// Subscription usage details.
/// </summary>
internal sealed class SubscriptionUsage
{
    /// <summary>
    /// Subscription id
    /// </summary>
    public long subscriptionId { get; set; }

    /// <summary>
    /// Processed volume in megabytes, kept as decimal so fractions are not rounded.
    /// </summary>
    public decimal ProcessedMB { get; set; }

    public long CreditsUsed { get; set; }
}
