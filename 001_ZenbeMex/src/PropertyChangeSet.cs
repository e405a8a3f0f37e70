/// <summary>
/// Holds one node collection, returned unchanged by GetSnapshot and replaced by SetItem; Clone
/// copies the holder and deep-clones any collection set.
/// </summary>
internal sealed class PropertyChangeSet : ISnapshotable {
    private INodeCollection nodes;
    internal PropertyChangeSet(INodeCollection nodes) {
        this.nodes = nodes;
    }
    internal PropertyChangeSet() {
    }
    public INodeCollection GetSnapshot() {
        return nodes;
    }
    public void SetItem(INodeCollection nodes) {
        this.nodes = nodes;
    }
    public ISnapshotable Clone() {
        PropertyChangeSet copy = (PropertyChangeSet)MemberwiseClone();
        // Without this step the copy would share this instance's collection reference; a null
        // collection stays null in the copy.
        if (nodes != null) {
            copy.nodes = nodes.DeepClone();
        }
        return copy;
    }
}
