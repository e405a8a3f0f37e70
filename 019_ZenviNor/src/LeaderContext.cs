/// <summary>
/// Mutable holder for a context payload, an owner and an integer id, exposed through plain getters
/// and setters.
/// </summary>
internal sealed class LeaderContext {
    private object contextData;
    private OwnerObject owner;
    /// <summary>
    /// The id starts at int.MinValue, not zero, until SetContextId is called.
    /// </summary>
    private int contextId = -2147483648;
    public LeaderContext() {
    }
    public object GetContextData() {
        return contextData;
    }
    public void SetContextData(object value) {
        contextData = value;
    }
    public int GetContextId() {
        return contextId;
    }
    public void SetContextId(int value) {
        contextId = value;
    }
    public OwnerObject GetOwner() {
        return owner;
    }
    public void SetOwner(OwnerObject value) {
        owner = value;
    }
}
