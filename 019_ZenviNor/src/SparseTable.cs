/// <summary>
/// Reads entryCount indexed offsets, then totalCount minus entryCount signed 16-bit deltas.
/// GetEntry returns stored entries directly. Past them, it pairs the last entry's index with the
/// delta at that position, or with 0 beyond the deltas. With 3 entries and 2 deltas, index 4 uses
/// deltas[1] and index 6 gets 0.
/// </summary>
internal sealed class SparseTable
{
    internal IndexedOffset2[] entries;
    internal short[] deltas;

    internal SparseTable(EndianBinaryReader dr, int entryCount, int totalCount)
    {
        this.entries = new IndexedOffset2[entryCount];
        for (int i = 0; i < this.entries.Length; i++)
            this.entries[i] = new IndexedOffset2(dr);

        int remaining = totalCount - entryCount;
        this.deltas = new short[remaining];
        for (int j = 0; j < this.deltas.Length; j++)
            this.deltas[j] = dr.ReadInt16();
    }

    internal IndexedOffset2 GetEntry(int i)
    {
        if (i < this.entries.Length)
            return this.entries[i];

        IndexedOffset2 last = this.entries[this.entries.Length - 1];
        short code = 0;
        if (i - this.entries.Length < this.deltas.Length)
            code = this.deltas[i - this.entries.Length];
        return new IndexedOffset2(last.index, code);
    }
}
