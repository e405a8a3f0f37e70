/// <summary>
/// Returns byte tables by index, either directly or, when an index map is set, through
/// indexMap[index + offset]. For example, offset 2 and index 1 read tables[indexMap[3]]. SetSource
/// replaces all three at once.
/// </summary>
internal sealed class ByteTableView {
    private byte[][] tables;
    private int[] indexMap;
    private int offset;
    public byte[] this[int index] {
        get {
            if (indexMap == null) {
                return tables[index];
            }
            return tables[indexMap[index + offset]];
        }
    }
    public void SetSource(byte[][] tables, int[] indexMap, int offset) {
        this.tables = tables;
        this.indexMap = indexMap;
        this.offset = offset;
    }
}
