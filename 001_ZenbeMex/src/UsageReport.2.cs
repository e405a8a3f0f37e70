/// <summary>
/// Mutable usage record that pairs a subscription id with a decimal processed amount and a long
/// credit count. Each property only reads or writes its backing field without checks, so zero and
/// negative values pass through.
/// </summary>
internal sealed class UsageReport {
    private long subscriptionIdValue;
    private decimal processedMb;
    private long creditsUsed;
    public UsageReport() {
    }
    public long subscriptionId {
        get {
            return subscriptionIdValue;
        }
        set {
            subscriptionIdValue = value;
        }
    }
    public decimal ProcessedMB {
        get {
            return processedMb;
        }
        set {
            processedMb = value;
        }
    }
    public long CreditsUsed {
        get {
            return creditsUsed;
        }
        set {
            creditsUsed = value;
        }
    }
}
