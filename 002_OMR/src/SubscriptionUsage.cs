/*
 * Holds a subscription's identifier, processed megabytes and credits used.
 */
using Newtonsoft.Json;

internal sealed class SubscriptionUsage
{
    public long SubscriptionId { get; set; }    public long ProcessedMB { get; set; }    public long CreditsUsed { get; set; }
}
