/// <summary>
/// Mutable record of three long values: subscriptionId, ProcessedMB and CreditsUsed. Each is stored
/// and returned unchanged with no validation, and all start at zero.
/// </summary>
internal sealed class UsageStatistics {
    
    private long subscriptionIdValue;
    
    private long processedMb;
    
    private long creditsUsed;
    
    public UsageStatistics() {
    }
    
    public long subscriptionId {
        get {
            return this.subscriptionIdValue;
        }
        set {
            this.subscriptionIdValue = value;
        }
    }
    
    public long ProcessedMB {
        get {
            return this.processedMb;
        }
        set {
            this.processedMb = value;
        }
    }
    
    public long CreditsUsed {
        get {
            return this.creditsUsed;
        }
        set {
            this.creditsUsed = value;
        }
    }
}
