/// <summary>
/// Plain data holder for a subscription id, the megabytes processed (kept as a decimal) and the
/// credits used. Nothing is validated, and every value starts at zero.
/// </summary>
internal sealed class SubscriptionUsage
{
    private long _subscriptionId;
    private decimal _processedMB;
    private long _creditsUsed;

    public long subscriptionId
    {
        get { return _subscriptionId; }
        set { _subscriptionId = value; }
    }

    public decimal ProcessedMB
    {
        get { return _processedMB; }
        set { _processedMB = value; }
    }

    public long CreditsUsed
    {
        get { return _creditsUsed; }
        set { _creditsUsed = value; }
    }
}
