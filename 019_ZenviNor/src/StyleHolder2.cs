/// <summary>
/// Holds a cache node and reads as CacheNode.Root whenever no node is stored, including after a
/// null is set.
/// </summary>
internal class StyleHolder2 : IDataHolder {
    private CacheNode data;
    [System.Runtime.CompilerServices.SpecialName]
    public CacheNode GetData() {
        CacheNode a = this.data;
        return a == null ? CacheNode.Root : a;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetData(CacheNode a) {
        this.data = a;
    }
}
