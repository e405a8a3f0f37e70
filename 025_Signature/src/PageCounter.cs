/// <summary>
/// Holds a private count field that nothing shown reads or writes.
/// </summary>
internal sealed class PageCounter {
    private int count;
    public PageCounter() {
    }
}
