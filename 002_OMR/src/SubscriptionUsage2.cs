/// <summary>
/// A plain data holder for megabytes processed, credits used and a subscription id, with no logic
/// of its own.
/// </summary>
internal sealed class SubscriptionUsage2
{
    public decimal ProcessedMB { get; set; }
    public long CreditsUsed { get; set; }
    public long subscriptionId { get; set; }
}
