/// <summary>
/// Owns two lists of NamedReference3 items that callers fill through the returned list objects. The
/// setters are private, so each instance keeps the same two lists for its whole life.
/// </summary>
internal sealed class ItemListPair
{
    private System.Collections.Generic.List<NamedReference3> primaryItems;
    
    private System.Collections.Generic.List<NamedReference3> secondaryItems;
    
    public ItemListPair() {
        // The primary list starts with capacity 1 and the secondary with the default capacity;
        // both start empty.
        this.SetPrimaryItems(new System.Collections.Generic.List<NamedReference3>(1));
        this.SetSecondaryItems(new System.Collections.Generic.List<NamedReference3>());
    }
    
    public System.Collections.Generic.List<NamedReference3> GetPrimaryItems() {
        return this.primaryItems;
    }
    
    private void SetPrimaryItems(System.Collections.Generic.List<NamedReference3> value) {
        this.primaryItems = value;
    }
    
    public System.Collections.Generic.List<NamedReference3> GetSecondaryItems() {
        return this.secondaryItems;
    }
    
    private void SetSecondaryItems(System.Collections.Generic.List<NamedReference3> value) {
        this.secondaryItems = value;
    }
}
