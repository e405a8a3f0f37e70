/// <summary>
/// Mutable holder of three long properties, with no logic or validation.
/// </summary>
internal sealed class SubscriptionUsage2
{
    public long SubscriptionId { get; set; }

    public long ProcessedMB { get; set; }

    public long CreditsUsed { get; set; }
}
