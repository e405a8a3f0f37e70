/// <summary>
/// Stores a size and a flag passed to the constructor; nothing here reads them.
/// </summary>
internal sealed class SizedFlag {
    private int size;
    private bool flag;

    public SizedFlag(int a, bool b) {
        this.size = a;
        this.flag = b;
    }
}
