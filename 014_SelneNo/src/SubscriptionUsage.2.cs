/// <summary>
/// Holds a subscription id, a ProcessedMB count and a CreditsUsed count as long values behind plain
/// get and set accessors with no validation; each starts at zero until assigned.
/// </summary>
internal sealed class SubscriptionUsage
{
    long subscriptionId;
    long processedMB;
    long creditsUsed;
    
    public SubscriptionUsage()
    {
    }
    
    public long SubscriptionId
    {
        get
        {
            return this.subscriptionId;
        }
        set
        {
            this.subscriptionId = value;
        }
    }
    
    public long ProcessedMB
    {
        get
        {
            return this.processedMB;
        }
        set
        {
            this.processedMB = value;
        }
    }
    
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
