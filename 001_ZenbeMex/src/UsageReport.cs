// Holds usage metrics.
internal sealed class UsageReport
{
    /// <summary>
    /// Plain auto-properties with no validation; any long value, including a negative one, is
    /// accepted.
    /// </summary>
    public long SubscriptionId { get; set; }
    public long ProcessedMB { get; set; }
    public long CreditsUsed { get; set; }
}
