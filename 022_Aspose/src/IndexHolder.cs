/// <summary>
/// Mutable holder for a single integer index, read and written through accessor methods.
/// </summary>
internal sealed class IndexHolder {
    private int index;
    public IndexHolder() {
    }
    public int GetIndex() {
        return index;
    }
    public void SetIndex(int value) {
        index = value;
    }
}
