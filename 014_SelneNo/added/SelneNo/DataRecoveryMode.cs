namespace SelneNo
{
    /// <summary>
    /// How far a loader goes to recover damaged data: not at all, as far as the data stays consistent, or as far as it
    /// can. The callers compare the values by order.
    /// </summary>
    public enum DataRecoveryMode
    {
        None = 0,
        Disabled = 0,
        NoRecover = 0,
        NoRecovery = 0,
        ConsistentRecover = 1,
        ConsistentRecovery = 1,
        MaximalRecover = 2,
        MaximalRecovery = 2
    }
}
