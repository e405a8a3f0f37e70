/// <summary>
/// Holds ARGB palette entries and two Vector33 tables; the getters return the stored arrays
/// themselves, not copies.
/// </summary>
internal sealed class PaletteTables : NodeGroup2 {
    private int[] argbEntries;
    private Vector33[] firstTable;
    private Vector33[] secondTable;
    public int[] GetArgbEntries() {
        return argbEntries;
    }
    public Vector33[] GetFirstTable() {
        return firstTable;
    }
    public Vector33[] GetSecondTable() {
        return secondTable;
    }
}
